// Stand-in for the ad services (Unity Ads and the Google Mobile Ads demo script): no ads are served;
// an ad is always ready, and showing one writes a line to the log.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Debug.Log("ad: video shown");
    }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() => Debug.Log("ad: interstitial shown");
}
