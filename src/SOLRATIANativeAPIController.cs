/*
 * Wraps a Java plugin object for ads, in-app purchases, cross-promotion and analytics on Android.
 * The Instance getter creates the shared Java object and reads the ad and account ids through
 * SOLRATIASettingReader. It then registers them with the plugin in a fixed order: init, then the
 * banner and interstitial ids, then rewarded ads. Every other method forwards one call to that
 * Java object, so Instance must have been read before any of them is used.
 */
using UnityEngine;


public class SOLRATIANativeAPIController
{
	/// <summary>
	/// This shared Java object is set only inside the Instance getter, so any method called before
	/// that finds it null.
	/// </summary>
	static AndroidJavaObject jo = null;

	static SOLRATIANativeAPIController _instance = null;

	public SOLRATIANativeAPIController()
	{
	}

	public static SOLRATIANativeAPIController Instance
	{
		get{
			if(_instance == null)
			{
				// The instance is stored before the setup below runs. If a setting lookup or a
				// parse throws, later reads return it without running the setup again.
				_instance = new SOLRATIANativeAPIController();

                Debug.Log("com.its.games.unityandroidplugin.UnityAndroidPlugin");
				if(jo == null)
					jo = new AndroidJavaObject("com.its.games.unityandroidplugin.SOLRATIAUnityNativeAPIPlugin");

				string TRACKER_ID = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Account.AnalyticsTrackerId);
				string ADMOB_APP_ID = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.AdMobAppId);
				string GOOGLE_PLAY_ADMOB_REWARDED = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayAdMobRewardedId);
				
				string GOOGLE_PLAY_DEV_ID =  SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Account.DeveloperIdGooglePlay);
				string GOOGLE_PLAY_ADMOB_BANNER_ID = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayAdMobBannerId);
				string GOOGLE_PLAY_ADMOB_INTERSTITIAL_ID = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayAdMobInterstitialId);
					
				// Each list holds entries separated by '|', and each entry is written as
				// location:id:tries.
				string[] banners = GOOGLE_PLAY_ADMOB_BANNER_ID.Split(new char[]{'|'});
				string[] interstitials = GOOGLE_PLAY_ADMOB_INTERSTITIAL_ID.Split(new char[]{'|'});
				

                jo.Call("init", TRACKER_ID, GOOGLE_PLAY_DEV_ID, ADMOB_APP_ID); //initialize the ads

				foreach(string banner in banners)
				{
					// For example, "menu:xyz:3" gives location "menu", id "xyz" and 3 tries. An
					// entry with fewer than three parts throws IndexOutOfRangeException, and tries
					// must parse as a 16-bit integer, so anything outside -32768 to 32767 throws.
					string[] parts = banner.Split (new char[]{':'});
					string location = parts[0];
					string id = parts[1];
					int intTries = System.Int16.Parse(parts[2]);

                    jo.Call("addBannerId", location, id, intTries); //add banner ids, you can add all the ids you have
				}

				foreach(string interstitial in interstitials)
				{
					string[] parts = interstitial.Split (new char[]{':'});
					string location = parts[0];
					string id = parts[1];
					int intTries = System.Int16.Parse(parts[2]);

                    jo.Call("addInterstitialId", location, id, intTries); //add interstitial ids, you can add all the ids you have
				}

                jo.Call("initRewarded", GOOGLE_PLAY_ADMOB_REWARDED, "SOLRATIAAds"); //initialize rewarded ads
				

                Debug.Log("OK -> com.its.games.unityandroidplugin.UnityAndroidPlugin");
				
			}
			return _instance;
		}
	}

    public void internalShowRewardedVideo()
    {
        jo.Call("showRewardedVideo");
    }

    public bool internalIsRewardedVideoLoaded()
    {
        // AndroidJavaObject.Call is synchronous, so this returns the plugin's answer directly.
        return jo.Call<bool>("isRewardedVideoLoaded");
    }

	public void OpenAppOrStore(string appId)
	{
		jo.Call("openAppOrStore", appId);
	}

    public void ConfigIap(string base64EncodedPublicKey, string purchaseItemsPipeDivider){
		jo.Call ("configIap", base64EncodedPublicKey, purchaseItemsPipeDivider);
	}

    public bool IsItemPurchased(string sku, bool returnValueIfNotReadyYet){
        return jo.Call<bool> ("isItemPurchased", sku, returnValueIfNotReadyYet);
	}

	public void BuyItem(string itemId, string payloadData){
		jo.Call("buyItem", itemId, payloadData);
	}
	
	public string GetItemPrice(string sku){
		return jo.Call<string> ("getItemPrice", sku);
	}
	
	public string GetItemDescription(string sku){
		return jo.Call<string> ("getItemDescription", sku);
	}
	
	public string GetItemTitle(string sku){
		return jo.Call<string> ("getItemTitle", sku);
	}

    public void internalLoadAndShowBanner(string location)
	{
        // Both banner methods pass the same six fixed flag strings, so only the location differs
        // between calls.
        jo.Call("loadAndShowBanner", location, "false", "true", "false", "false", "true", "false");
	}
	
    public void internalLoadBanner(string location)
	{
        jo.Call("loadBanner", location, "false", "true", "false", "false", "true", "false");
	}
	
    public void internalShowBanner()
	{
		jo.Call("showBanner");
	}

	public void internalHideBanner()
	{
		jo.Call("hideBanner");
	}

    public void internalLoadInterstitial(string location)
	{
        jo.Call("loadInterstitial", location);
	}
	
    public void internalShowInterstitial()
	{
		jo.Call("showInterstitial");
	}
	
    public void internalLoadAndShowInterstitial(string location)
	{
        jo.Call("loadAndShowInterstitial", location);
	}

    public void internalShowExitAdOrFinish()
    {
        jo.Call("showExitAdOrFinish");
    }

	public void ShowMoreApps()
	{
		jo.Call("showMoreApps");
	}

	public void ShowRateMe()
	{
		jo.Call("showRateMe");
	}

	public void ShowAppOfTheDay()
	{
		jo.Call("showAppOfTheDay");
	}

	public string GetAppOfTheDayUrl()
	{
		return jo.Call<string>("getAppOfTheDayUrl");
	}
	
	public string GetAppOfTheDayImg()
	{
		return jo.Call<string>("getAppOfTheDayImg");
	}
	
	public string GetAppOfTheDayTitle()
	{
		return jo.Call<string>("getAppOfTheDayTitle");
	}
	
	public string GetMoreAppsUrl()
	{
		return jo.Call<string>("getMoreAppsUrl");
	}
	
	public bool IsAppOfTheDayAvailable()
	{
        return jo.Call<bool>("isAppOfTheDayAvailable");
	}

    public void SendAnalyticsEvent(string category, string action, string label)
    {
        jo.Call("sendAnalyticsEvent", category, action, label);
    }
}
