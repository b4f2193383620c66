/*
 * Exercises the services around the game through a Host that runs commands such as "back" or
 * "click NoThanks" and returns a scene summary. Plugin traffic is checked either as the ordered
 * strings GameTests.PluginCalls collects during an action or as the recorded AndroidJavaObject
 * calls. Quitting is detected by listening to Application.quitting. The sound choice persists
 * through PlayerPrefs, and ChooseLanguage sets the language before a Host is built.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs beside the game: rating, back navigation, sound, labels, settings and the native plugin.
public class ServiceTests {
	const string EnglishHint = "Tap to jump, tap again in the air = double jump";

	/// <summary>
	/// Reports whether Application.quitting fired while the action ran, and removes the handler
	/// afterwards so later tests are not affected.
	/// </summary>
	static bool Quits (Action action) {
		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		action ();
		Application.quitting -= onQuit;
		return quit;
	}

	/// <summary>
	/// Reload follows the language change so the text table is read again for the new language.
	/// </summary>
	static void ChooseLanguage (string language) {
		ITSGI8NLanguageConfig.Instance.SetCurrentLanguage (language);
		ITSGI8NProperties.Reload ();
	}

	[Fact]
	public void BackInTheGameOpensTheRatingScreenWhereRateAppRatesAndQuits () {
		Host host = new Host ();
		// The "timeScale=1 " part shows the rating screen runs unpaused.
		Assert.StartsWith ("scene=SOLRATIAAskRate timeScale=1 ", host.Run ("back"));

		Assert.True (Quits (() => Assert.Equal (new[] { "sendAnalyticsEvent(\"rating\", \"ask_rate_screen\", \"yes\")", "showRateMe()" },
			GameTests.PluginCalls (() => host.Run ("click RateApp")))));
	}

	[Fact]
	public void OnTheRatingScreenNoThanksAndBackShowTheExitAd () {
		Host host = new Host ();
		host.Run ("back");

		Assert.Equal (new[] { "sendAnalyticsEvent(\"rating\", \"ask_rate_screen\", \"no\")", "showExitAdOrFinish()" },
			GameTests.PluginCalls (() => host.Run ("click NoThanks")));
		// Back on the rating screen is expected to produce these four calls in this order, with
		// the remove_ads purchase check before the last exit ad.
		Assert.Equal (new[] { "showExitAdOrFinish()", "showExitAdOrFinish()", "isItemPurchased(\"remove_ads\", True)", "showExitAdOrFinish()" },
			GameTests.PluginCalls (() => host.Run ("back")));
	}

	[Fact]
	public void BackQuitsARootLevelWithoutExitAdsAndElsewhereLoadsTheLevelNamed () {
		Host host = new Host ();
		host.Run ("back");
		SOLRATIANavigationBehavior navigation = GameObject.Find ("Navigation").GetComponent<SOLRATIANavigationBehavior> ();
		navigation.IsShowExitAds = false;
		Assert.True (Quits (() => host.Run ("back")));

		// A non-root level loads the scene named in LevelToLoadOnBackPressed and does not quit.
		navigation.IsRootLevel = false;
		navigation.LevelToLoadOnBackPressed = "StartScene";
		Assert.False (Quits (() => Assert.StartsWith ("scene=StartScene ", host.Run ("back"))));
	}

	[Fact]
	public void SoundTogglesAndANewSceneStartsWithTheSavedChoice () {
		Host host = new Host ();
		host.Run ("click sound");
		Assert.True (AudioListener.pause);
		Assert.Null (GameObject.Find ("sound"));
		Assert.Equal ("False", PlayerPrefs.GetString ("sound", null));

		// The fresh Host reads the saved "False", so it starts muted with the sound button already
		// hidden.
		host = new Host ();
		Assert.Null (GameObject.Find ("sound"));
		host.Run ("click mute");
		Assert.False (AudioListener.pause);
		Assert.Null (GameObject.Find ("mute"));
		Assert.Equal ("True", PlayerPrefs.GetString ("sound", null));
	}

	[Fact]
	public void LabelsShowTheSavedLanguageAndFollowAChange () {
		ChooseLanguage ("Spanish");
		new Host ();
		Text hint = GameObject.Find ("Hint").GetComponent<Text> ();
		Assert.Equal ("Toca para saltar, toca otra vez en el aire = doble salto", hint.text);

		// The line starting with # is skipped, so the file yields only hint=Tap, and the existing
		// Hint label updates without a new Host.
		File.WriteAllText (Path.Combine (Application.dataPath, "Resources", "SOLRATIA", "i8n", "Commented_dictionary.txt"), "# a comment\nhint=Tap\n");
		ChooseLanguage ("Commented");
		Assert.Equal ("Tap", hint.text);

		ChooseLanguage ("English");
		Assert.Equal (EnglishHint, hint.text);
	}

	[Fact]
	public void ALanguageWithoutAFileFallsBackToEnglish () {
		// No Klingon file exists, so both the text and the current language fall back to English.
		ChooseLanguage ("Klingon");

		Assert.Equal (EnglishHint, ITSGI8NProperties.Instance.GetText ("hint"));
		Assert.Equal ("English", ITSGI8NLanguageConfig.Instance.GetCurrentLanguage ());
	}

	[Fact]
	public void SettingsAreReadByKeyFromTheFileOfTheirEnum () {
		Assert.Equal ("remove_ads", SOLRATIASettingReader.Instance.GetSOLRATIASetting (SOLRATIASettingReader.SOLRATIASettings_Account.GooglePlayRemoveAdsSku));
		Assert.Equal ("app1:com.example.app1|app2:com.example.app2", SOLRATIASettingReader.Instance.GetSOLRATIASetting (SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayCrossPromotion));
	}

	[Fact]
	public void ThePluginIsSetUpFromTheSettingsOnFirstUse () {
		Assert.NotNull (SOLRATIANativeAPIController.Instance);
		// Only the first six recorded calls are checked: init first, then the banner and
		// interstitial ids, then the rewarded setup.
		Assert.Equal (new[] { "init(\"UA-00000000-1\", \"developer-google-play\", \"admob-app\")",
			"addBannerId(\"ingame\", \"banner-ingame\", 3)", "addBannerId(\"menu\", \"banner-menu\", 2)",
			"addInterstitialId(\"ingame\", \"interstitial-ingame\", 3)", "addInterstitialId(\"menu\", \"interstitial-menu\", 2)",
			"initRewarded(\"rewarded\", \"SOLRATIAAds\")" }, AndroidJavaObject.Calls.GetRange (0, 6));
	}

	[Fact]
	public void HtmlDecodingReadsEachReferenceOnce () {
		// Each reference is decoded once, so &amp;#65; becomes &#65; rather than A. The hex form
		// and the reference without its semicolon stay as written.
		Assert.Equal ("<A & &#65; &#x41; &#7", SOLRATIAStringHelper.DecodeHtmlChars ("&lt;&#65; &amp; &amp;#65; &#x41; &#7"));
	}
}
