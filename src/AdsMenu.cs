/*
 * Component holding only a static flag named RewardAds, with no other behavior.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdsMenu : MonoBehaviour
{
    public static bool RewardAds;
}
