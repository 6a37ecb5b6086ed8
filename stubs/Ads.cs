// Plain stand-ins for the ad plug-ins (Google Mobile Ads with the AdmobSetting script, Vungle and
// the maker's VGAdsController): no ad network is reached and no ad is ever shown here; each
// request writes a log line saying what was asked.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only so the namespace the scripts use has a type.
    /// </summary>
    public class AdRequest
    {
    }
}

public class AdmobSetting
{
    public static AdmobSetting instance = new AdmobSetting();

    public void showBanner()
    {
        Debug.Log("Admob: show banner asked (no ad here)");
    }

    public void showinterstitial()
    {
        Debug.Log("Admob: show interstitial asked (no ad here)");
    }

    public void reqestInterstitial()
    {
        Debug.Log("Admob: load interstitial asked (no ad here)");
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
