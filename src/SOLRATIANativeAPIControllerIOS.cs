/*
 * Declares native functions for iOS that mirror the ads, purchase, cross-promotion and analytics
 * calls of the Android wrapper. "__Internal" binds each function to a symbol that is linked
 * statically into the app binary, so these resolve only in an iOS build and throw when they are
 * called anywhere else. There is no object or lazy setup here, and callers invoke the static
 * functions directly.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SOLRATIANativeAPIControllerIOS {
	 
	[DllImport("__Internal")]
	public static extern void Init(string analyticsTrackerId, string developerId, string appId);
	
	/// <summary>
	/// Takes the same location, id and tries triple that the Android setup parses out of the
	/// settings.
	/// </summary>
	[DllImport("__Internal")]
	public static extern void AddInterstitialId(string location, string strId, int intTries);
	
	[DllImport("__Internal")]
	public static extern void AddBannerId(string location, string strId, int intTries);
	
	[DllImport("__Internal")]
	public static extern void OpenAppOrStore(string appId);
	
	[DllImport("__Internal")]
	public static extern void ConfigIap(string base64EncodedPublicKey, string purchaseItemsPipeDivider);
	
	[DllImport("__Internal")]
	public static extern bool IsItemPurchased(string sku, bool returnValueIfNotReadyYet);
	
	[DllImport("__Internal")]
	public static extern void BuyItem(string itemId, string payloadData);
	
	[DllImport("__Internal")]
	public static extern string GetItemPrice(string sku);
	
	[DllImport("__Internal")]
	public static extern string GetItemDescription(string sku);
	
	[DllImport("__Internal")]
	public static extern string GetItemTitle(string sku);
	
	/// <summary>
	/// Unlike the Android wrapper, the banner functions take only a location and no fixed flag
	/// strings.
	/// </summary>
	[DllImport("__Internal")]
	public static extern void LoadAndShowBanner(string location);
	
	[DllImport("__Internal")]
	public static extern void LoadBanner(string location);
	
	[DllImport("__Internal")]
	public static extern void ShowBanner();

	[DllImport("__Internal")]
	public static extern void HideBanner();
	
	[DllImport("__Internal")]
	public static extern void LoadInterstitial(string location);
	
	[DllImport("__Internal")]
	public static extern void ShowInterstitial();
	
	[DllImport("__Internal")]
	public static extern void LoadAndShowInterstitial(string location);

	[DllImport("__Internal")]
	public static extern void ShowExitAdOrFinish();
	
	[DllImport("__Internal")]
	public static extern void ShowMoreApps();

	[DllImport("__Internal")]
	public static extern void ShowRateMe();

	[DllImport("__Internal")]
	public static extern void ShowAppOfTheDay();

	[DllImport("__Internal")]
	public static extern string GetAppOfTheDayUrl();

	[DllImport("__Internal")]
	public static extern string GetAppOfTheDayImg();

	[DllImport("__Internal")]
	public static extern string GetAppOfTheDayTitle();

	[DllImport("__Internal")]
	public static extern string GetMoreAppsUrl();

	[DllImport("__Internal")]
    public static extern bool IsAppOfTheDayAvailable();

    [DllImport("__Internal")]
    public static extern void SendAnalyticsEvent(string category, string action, string label);
}
