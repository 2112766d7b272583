/*
 * Holds a static RewardAds flag and three static ad methods whose bodies do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ads2Menu : MonoBehaviour
{
    public static bool RewardAds;

    public static void PrefetchInterstitial()
    {
    }

    public static void PrefetchRewardedAd()
    {
    }

    public static void ReleaseInterstitial()
    {
    }
}
