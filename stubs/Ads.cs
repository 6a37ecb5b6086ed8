// Plain stand-ins for the ad plug-ins (Google Mobile Ads with the AdmobSetting script, Vungle and
// the maker's VGAdsController): no ad network is reached and no ad is ever shown here; each
// request writes a log line saying what was asked.
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An ad request of one format; nothing sends it.
    /// </summary>
    public class AdRequest
    {
        public readonly string format;

        public AdRequest(string format)
        {
            this.format = format;
        }
    }
}

public class AdmobSetting
{
    public static AdmobSetting instance = new AdmobSetting();

    public void showBanner()
    {
        Ask(new AdRequest("banner"), "show");
    }

    public void showinterstitial()
    {
        Ask(new AdRequest("interstitial"), "show");
    }

    public void reqestInterstitial()
    {
        Ask(new AdRequest("interstitial"), "load");
    }

    private void Ask(AdRequest request, string what)
    {
        Debug.Log("Admob: " + what + " " + request.format + " asked (no ad here)");
    }
}

public class Vungle
{
    private static bool advertAvailable;

    /// <summary>
    /// No ad network here, so no video is ever ready.
    /// </summary>
    public static bool isAdvertAvailable()
    {
        return advertAvailable;
    }

    /// <summary>
    /// Only for a test's own call.
    /// </summary>
    internal static void SetAdvertAvailableForTest(bool available)
    {
        advertAvailable = available;
    }
}

public class VGAdsController : MonoBehaviour
{
    public void MoreAppShow()
    {
        Debug.Log("VGAds: more apps asked (no ad here)");
    }

    public void ShowSmartMoreApps()
    {
        Debug.Log("VGAds: smart more apps asked (no ad here)");
    }
}
