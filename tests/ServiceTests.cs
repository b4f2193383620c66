using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The services beside the game: labels, settings, the native plugin, rating, navigation and sound.
public class ServiceTests {
	const string EnglishHint = "Tap to jump, tap again in the air = double jump";

	static void ChooseLanguage (string language) {
		ITSGI8NLanguageConfig.Instance.SetCurrentLanguage (language);
		ITSGI8NProperties.Reload ();
	}

	[Fact]
	public void LabelsShowTheSavedLanguageAndFollowAChange () {
		ChooseLanguage ("Spanish");
		new Host ();
		Text hint = GameObject.Find ("Hint").GetComponent<Text> ();
		Assert.Equal ("Toca para saltar, toca otra vez en el aire = doble salto", hint.text);

		ChooseLanguage ("English");
		Assert.Equal (EnglishHint, hint.text);
	}

	[Fact]
	public void ALanguageWithoutAFileFallsBackToEnglish () {
		ChooseLanguage ("Klingon");

		Assert.Equal (EnglishHint, ITSGI8NProperties.Instance.GetText ("hint"));
		Assert.Equal ("English", ITSGI8NLanguageConfig.Instance.GetCurrentLanguage ());
	}

	[Fact]
	public void HtmlDecodingReadsEachReferenceOnce () {
		Assert.Equal ("<A & &#65; &#x41; &#7", SOLRATIAStringHelper.DecodeHtmlChars ("&lt;&#65; &amp; &amp;#65; &#x41; &#7"));
	}
}
