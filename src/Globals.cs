/*
 * Holds static settings and helpers shared by the menus. It provides a screen scale factor
 * measured against a 960x640 layout, tutorial alerts that are shown only once per key through a
 * PlayerPrefs flag, and Mobclix banner creation and removal, which is skipped whenever
 * ACPrefsManager reports that ads are removed.
 */
using UnityEngine;

public class Globals
{
    public static bool useAdMob = true;
    public static string androidDeveloperPortalPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    public static bool debug = false;
    public static bool initialisedAdMob = false;
    public static string interstitialUnitId = "YOUR_INTERSTITIAL_UNIT_ID";

    // Calculates the pixels to NGUI pixels ratio for the purposes of the anchor alignment constants
    public static float getResolutionMultiplier()
    {
        float xRatio = ((float)Screen.width) / 960;
        float yRatio = ((float)Screen.height) / 640;
        // The smaller ratio wins, so a 960x640 layout fits both dimensions; for example, a
        // 1920x1080 screen gives 2 and 1.6875 and returns 1.6875.
        if (xRatio < yRatio)
        {
            return xRatio;
        }
        else
        {
            return yRatio;
        }
    }

    public static void ShowTutorial(string key, string title, string message)
    {
        // A key that is unset reads as 0, so the alert shows and the flag is saved as 1, which
        // blocks it on later calls.
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            EtceteraAndroid.showAlert(title, message, "Okay");
            PlayerPrefs.SetInt(key, 1);
        }
    }

    public static void initialiseMobclix()
    {
        if (! ACPrefsManager.GetRemoveAds())
        {
            MobclixAndroid.createBanner(MobclixAndroidAd.TABLET_50, MobclixAdPlacement.CENTERED);
        }
    }

    public static void showAds()
    {
        showAds(true);
    }
    public static void showAds(bool isBottom)
    {
        if (! ACPrefsManager.GetRemoveAds())
        {
            MobclixAndroid.createBanner(MobclixAndroidAd.STANDARD_320_50, MobclixAdPlacement.CENTERED);
        }
    }
    public static void hideAds()
    {
        if (! ACPrefsManager.GetRemoveAds())
        {
            MobclixAndroid.destroyBanner();
        }
    }
}
