/*
 * Lazy singleton holding the current language. It reads the language once from PlayerPrefs,
 * falling back to the system language, and writes it back on every change.
 */
using UnityEngine;

public class ITSGI8NLanguageConfig {
	private static ITSGI8NLanguageConfig _instance;
	private string Language = ITSGI8NConstants.DEFAULT_LANGUAGE;

	public static ITSGI8NLanguageConfig Instance {
		get {
			if (_instance == null) {
				_instance = new ITSGI8NLanguageConfig ();
				_instance.Language = PlayerPrefs.GetString (ITSGI8NConstants.KEY_LANGUAGE_PLAYER_PREF, Application.systemLanguage.ToString ());
			}
			return _instance;
		}
	}

	public string GetCurrentLanguage() {
		return Language;
	}

	public void SetCurrentLanguage (string lang) {
		Language = lang;
		PlayerPrefs.SetString (ITSGI8NConstants.KEY_LANGUAGE_PLAYER_PREF, Language);
	}
}
