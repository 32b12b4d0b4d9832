// Stand-ins for the outside services: Google's ad SDK (ads show at once; a rewarded one then reports its
// reward), iTween (a move lands at once) and the platform's billing store (every purchase answers unpaid;
// only a test's own call can make it pay). No ad, tween or payment is real.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class Reward { }

    public class InterstitialAd
    {
        public static int ShownCount;

        public void Show()
        {
            ShownCount++;
            Debug.Log("Interstitial ad shown");
        }
    }

    public class RewardedAd
    {
        public void Show(Action<Reward> userRewardEarnedCallback)
        {
            Debug.Log("Rewarded ad shown");
            userRewardEarnedCallback(new Reward());
        }
    }
}

namespace Billing
{
    public static class Store
    {
        internal static bool PaysForTest;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("Billing: " + productId + (PaysForTest ? " paid" : " not paid"));
            onResult(PaysForTest);
        }
    }
}

public class iTween
{
    public enum EaseType { easeOutExpo }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.position;
        if (args["x"] is float x) position.x = x;
        if (args["y"] is float y) position.y = y;
        target.transform.position = position;
    }
}
