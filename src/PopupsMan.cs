/*
 * Builds the fuel and coin shop popups in Start. Fuel entries get fixed quantities and coin
 * prices, while coin entries take their counts, prices and icons from GameSetup's IAP list. Entry
 * 5 of each shop becomes a free item: clicking it sets a GlobalData flag and shows an ad when
 * online. Fuel bought with coins is added to FuelMan and charged through PlayerDataPersistant, and
 * the top bar is refreshed afterwards; paid coin packs are credited by AddIAPCoins. SetPanelActive
 * shows this object and at most one popup, chosen by index.
 */
using UnityEngine;

public class PopupsMan : MonoBehaviour
{
    public static PopupsMan Instance;
    public GameObject[] popups;
    public Sprite[] fuelSp;
    
    //For freeMoney tab
    public GameObject[] freeMoneyIcons;
    public Sprite freeCoinSp;
    public Sprite freeFuelSp;

    [HideInInspector]
    public static bool isFromNotEnoughCoins = false;

    public enum PurchaseItemType
    {
        None = -1,
        Money = 0,
        Fuel = 1,
    }

    /// <summary>
    /// These are parallel arrays, so entry i gives fuelQuant[i] fuel for fuelPrice[i] coins; entry
    /// 1, for example, gives 30 fuel for 5000.
    /// </summary>
    int[] fuelQuant = new int[] { 120, 30,  16,  9,  3, 1};
    int[] fuelPrice = new int[] { 11000,5000, 4000, 2500, 1000, 0};
    
    /// <summary>
    /// Start replaces these arrays with the InAppItem children of popups[1] and popups[2]; Start
    /// indexes 0 to 5, so each popup needs at least six entries.
    /// </summary>
    InAppItem[] coinItems = new InAppItem[6], fuelItems = new InAppItem[6];

    void Start()
    {
        Instance = this;

        fuelItems = popups[1].GetComponentsInChildren<InAppItem>();
        coinItems = popups[2].GetComponentsInChildren<InAppItem>();

        for (int i = 0; i <= 5; i++)
        {

            fuelItems[i].SetValues(fuelQuant[i].ToString(), fuelPrice[i].ToString(), fuelSp[i]);
            coinItems[i].SetValues(GameSetup.Instance.iapItems[i].coinsCount.ToString(), "$" + GameSetup.Instance.iapItems[i].priceUSD, GameSetup.Instance.iapItems[i].iapSprite);
            // Copied on each iteration so that each lambda captures its own index rather than the
            // shared loop variable.
            int ind = i;
            fuelItems[i].purchaseButton.onClick.AddListener(() => { FuelPurchaseClick(ind); });
            
        }
        // Runs after the loop, so the free values replace what the loop wrote into entry 5.
        SetFreeItems();
    }

    void SetFreeItems()
    {
        coinItems[5].SetValues(GameSetup.Instance.freeCoinCount.ToString(), "Free", freeCoinSp);
        coinItems[5].purchaseButton.onClick.AddListener(() => { GetFreeItemWithVideo(true); });

        fuelItems[5].SetValues(GameSetup.Instance.freeFuelCount.ToString(), "Free", freeFuelSp);
        fuelItems[5].purchaseButton.onClick.AddListener(() => { GetFreeItemWithVideo(false); });
    }


    public void SetPanelActive(int id)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < popups.Length; i++)
        {
            // An id outside the array hides every popup while this object stays shown.
            popups[i].SetActive(id == i);
        }
    }

    void FuelPurchaseClick(int index)
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
        // Fuel is added before BuyItem charges the price; when the player cannot afford it, the
        // screen at index 2 opens instead.
        bool enough = PlayerDataPersistant.Instance.CanAfford(fuelPrice[index]);
        if (enough)
        {
            FuelMan.Instance.Fuel += fuelQuant[index];
            PlayerDataPersistant.Instance.BuyItem(fuelPrice[index]);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowPurchaseScreen(2, true);
        }
        // Refreshed on both branches so the shown coins and fuel stay current.
        Singleton<UIManager>.Instance.topBar.UpdateData();
    }

    public void GetFreeItemWithVideo(bool isCoin)
    {
        if (isCoin)
        {
            ADDCoin();
        }
        else
        {
            ADDFuel();
        }
    }

    public void AddIAPCoins(int i)
    {
        // i indexes GameSetup's iapItems, the same index IAPManager passes to the store purchase.
        PlayerDataPersistant.Instance.Coins += GameSetup.Instance.iapItems[i].coinsCount;
        Singleton<UIManager>.Instance.topBar.UpdateData();
    }

    public void ADDCoin() {
        // The flag is set even when offline, in which case no ad is shown.
        GlobalData.CoinV_Add = true;
        if (AllAdsScript.Instance.IsInternetConnection())
        {
            AllAdsScript.Instance.ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition.Bottom, false, false, false, true, false, false);
            print("asdasdasda");
        }
    }
    public void ADDFuel() {
        GlobalData.FuelV_Add = true;
        if (AllAdsScript.Instance.IsInternetConnection())
        {
            AllAdsScript.Instance.ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition.Bottom, false, false, false, true, false, false);

            print("asdasdasda");
        }
    }
}
