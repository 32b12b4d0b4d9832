/// <summary>
/// Set by PopupsMan.ADDCoin and ADDFuel before a rewarded video; AllAdsScript pays and clears them.
/// </summary>
public static class GlobalData
{
    public static bool CoinV_Add;
    public static bool FuelV_Add;
}
