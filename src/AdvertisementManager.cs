/*
 * Turns off ads through Banner, Intersitial and ChartboostPRINOTRA when a JSON config flag is
 * present and not 1, and returns fixed ad unit key strings.
 */
using UnityEngine;
using SimpleJSON;

public static class AdvertisementManager {

	public static void ConfigAdvertisement (JSONNode data)
    {
		if (data ["config_advertisement_active"] == null) {
			return;
		}

		// A value of 0 falls through to disabling; non-numeric text makes int.Parse throw.
		if (int.Parse (data ["config_advertisement_active"].Value) == 1) {
			return;
		}

		DisableAdvertisements ();
	}

    public static string GetAdmobKeyInterstitial ()
    {
        return "ADMOB_INTERSTITIAL_UNIT_ID";
    }

    public static string GetAdmobKeyBanner()
    {
        return "ADMOB_BANNER_UNIT_ID";
    }
	
    public static string GetAdmobKeyVideo ()
    {
		return "ADMOB_VIDEO_UNIT_ID";
    }

	public static void DisableAdvertisements ()
    {
        Banner.DisableAdvertisement ();
        Intersitial.DisableAdvertisement ();
        ChartboostPRINOTRA.DisableAdvertisement ();
	}
}
