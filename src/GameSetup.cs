using UnityEngine;

public class GameSetup : Singleton<GameSetup>
{
    [System.Serializable]
    public class CarData
    {
        public GameObject car;
        public GameObject garagePreview;
    }

    /// <summary>
    /// Scene objects, filled by the scene.
    /// </summary>
    public CarData[] GameCars;

    /// <summary>
    /// Six coin packs; PopupsMan shows slot 5 as the free video offer.
    /// </summary>
    public IAPItem[] iapItems = new IAPItem[]
    {
        new IAPItem { iapItemName = "Coins 1000", iapItemId = "coins_1000", coinsCount = 1000, priceUSD = 0.99f },
        new IAPItem { iapItemName = "Coins 6000", iapItemId = "coins_6000", coinsCount = 6000, priceUSD = 4.99f },
        new IAPItem { iapItemName = "Coins 15000", iapItemId = "coins_15000", coinsCount = 15000, priceUSD = 9.99f },
        new IAPItem { iapItemName = "Coins 40000", iapItemId = "coins_40000", coinsCount = 40000, priceUSD = 19.99f },
        new IAPItem { iapItemName = "Coins 120000", iapItemId = "coins_120000", coinsCount = 120000, priceUSD = 49.99f },
        new IAPItem { iapItemName = "Free coins", iapItemId = "coins_free", coinsCount = 0, priceUSD = 0f },
    };

    /// <summary>
    /// One entry a save-me: its length is how many save-mes a run allows.
    /// </summary>
    public int[] saveMeFuelPrices = new int[] { 5, 5, 5 };

    public int freeCoinCount = 500;
    public int freeFuelCount = 3;
}
