/*
 * Starts a store purchase for the coin pack at an index into GameSetup's IAP list and credits that
 * pack's coins through the popups manager only when the store reports payment.
 */
using UnityEngine;
using UnityEngine.Events;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// This is for the buy button.
    /// </summary>
    public void BuyCoins(int iapID)
    {
        Billing.Store.Purchase(GameSetup.Instance.iapItems[iapID].iapItemId, paid =>
        {
            if (paid)
            {
                Singleton<UIManager>.Instance.popupsMan.AddIAPCoins(iapID);
            }
        });
    }

}
