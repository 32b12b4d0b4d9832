using UnityEngine;
using UnityEngine.Events;

public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// This is for the buy button.
    /// </summary>
    public void BuyCoins(int iapID)
    {
    }

}
