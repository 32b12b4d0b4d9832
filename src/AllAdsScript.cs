using UnityEngine;
using GoogleMobileAds.Api;

public class AllAdsScript : Singleton<AllAdsScript>
{
    public bool IsInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Of the six flags, the third shows an interstitial and the fourth a rewarded video.
    /// </summary>
    public void ShowAllAdsFunc(AdPosition position, bool flag1, bool flag2, bool interstitial, bool rewardedVideo, bool flag5, bool flag6)
    {
        if (interstitial)
        {
            new InterstitialAd().Show();
        }
        if (rewardedVideo)
        {
            new RewardedAd().Show(OnRewardEarned);
        }
    }

    /// <summary>
    /// Pays the free coins or fuel that GlobalData's flags ask for, and clears them.
    /// </summary>
    void OnRewardEarned(Reward reward)
    {
        if (GlobalData.CoinV_Add)
        {
            GlobalData.CoinV_Add = false;
            PlayerDataPersistant.Instance.Coins += GameSetup.Instance.freeCoinCount;
        }
        if (GlobalData.FuelV_Add)
        {
            GlobalData.FuelV_Add = false;
            FuelMan.Instance.Fuel += GameSetup.Instance.freeFuelCount;
        }
        Singleton<UIManager>.Instance.topBar.UpdateData();
    }
}
