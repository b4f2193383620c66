/*
 * Holds the default language, the PlayerPrefs key and the dictionary resource path format.
 */
using UnityEngine;

public static class ITSGI8NConstants {
	public static string DEFAULT_LANGUAGE = "English";
	public static string KEY_LANGUAGE_PLAYER_PREF = "ITSGI8NLanguage";
	public static string LANGUAGE_RESOURCE_FILE_FORMAT = "SOLRATIA/i8n/{0}_dictionary";
}
