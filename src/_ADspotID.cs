/*
 * Static settings for the ad, attribution and offerwall integrations, kept as mutable public
 * fields that other classes read directly.
 */
using UnityEngine;

public class _ADspotID {
	public static string NORRETRA_TEST_DEVICE = "YOUR_TEST_DEVICE_ID";
	public static bool FIVEtest = false;
	public static bool ADMOBtest = false;
	public static string AdjustAppToken = "YOUR_ADJUST_APP_TOKEN";
	public static com.adjust.sdk.AdjustEnvironment AdjustAppEnvironment = com.adjust.sdk.AdjustEnvironment.Production;
	
	public static bool TAPJOY_DEBUG = false;
	public static string TAPJOY_WALLNAME = "offerwall";
	
	public static string FIVEappId = "YOUR_FIVE_APP_ID";
	public static string FIVEAdUnitId = "YOUR_FIVE_AD_UNIT_ID";
	public static string ADMOBunitID = "YOUR_ADMOB_BANNER_UNIT_ID";
	public static string ADMOBunitIDInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static string AdfurikunInterstitialSpotID = "YOUR_ADFURIKUN_INTERSTITIAL_SPOT_ID";
	public static string AdfurikunMovieRewardUtilitySpotId = "YOUR_ADFURIKUN_MOVIE_REWARD_SPOT_ID";
	/// <summary>
	/// Built once when this class is first initialized, so a later change to localizeText.BUNDLE_ID
	/// does not reach this URL.
	/// </summary>
	public static string storeURL = "https://play.google.com/store/apps/details?id="+ localizeText.BUNDLE_ID;
}
