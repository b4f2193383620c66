using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ITSGI8NProperties {

	public interface IITSGI8NNotifier {
		void Notify ();
	}

	private static ITSGI8NProperties _instance;
	private List<IITSGI8NNotifier> itemsToNotifyChanges = new List<IITSGI8NNotifier> ();

	private string Language = ITSGI8NConstants.DEFAULT_LANGUAGE;
	private Dictionary<string,string> dic = new Dictionary<string,string> ();

	public static ITSGI8NProperties Instance {
		get {
			if (_instance == null) {
				_instance = new ITSGI8NProperties ();
				lock (_instance) {
					_instance.Init ();
				}				
			}
			return _instance;
		}
	}

	public void Register (IITSGI8NNotifier item) {
		itemsToNotifyChanges.Add (item);
	}

	/// <summary>
	/// Reloads the dictionary in place for the current language, so the registered labels are
	/// notified when it changed.
	/// </summary>
	public static void Reload () {
		Instance.Init ();
	}

	public string GetText (string key) {
		// A missing key throws KeyNotFoundException.
		return dic [key];
	}

	private void Init () {

		string currentLanguage = ITSGI8NLanguageConfig.Instance.GetCurrentLanguage ();
		
		if (dic.Count () == 0 || !currentLanguage.Equals (Language)) {
			Language = currentLanguage;

			if (string.IsNullOrEmpty (Language)) {
				Language = ITSGI8NConstants.DEFAULT_LANGUAGE;
			}

			String resourceFileName = String.Format (ITSGI8NConstants.LANGUAGE_RESOURCE_FILE_FORMAT, Language);

			TextAsset res = Resources.Load (resourceFileName) as TextAsset;

			// A missing or empty language file falls back to the default language's file.
			if (res == null || String.IsNullOrEmpty (res.text)) {
				Language = ITSGI8NConstants.DEFAULT_LANGUAGE;
				resourceFileName = String.Format (ITSGI8NConstants.LANGUAGE_RESOURCE_FILE_FORMAT, ITSGI8NConstants.DEFAULT_LANGUAGE);
				res = Resources.Load (resourceFileName) as TextAsset;
			}

			String text = res.text + String.Empty;

			string[] lines = text.Replace ("\r", string.Empty).Split (new char[] {'\n'});

			dic.Clear ();
			foreach (string line in lines) {
				// Lines have the form key=value, and a literal \n in a value becomes a newline.
				// Only the first '=' separates, a line without one is skipped, and a repeated key
				// throws in Add.
				if (line.Contains ("=")) {
					String [] keyAndValue = line.Split (new char[] {'='}, 2);
					if (!String.IsNullOrEmpty (keyAndValue [0]) && !keyAndValue [0].Trim ().Equals (string.Empty)) {
						dic.Add (keyAndValue [0], keyAndValue [1].Replace ("\\n", "\n"));
					}
					Debug.Log ("Using language: " + keyAndValue[0] + keyAndValue[1]);
				}
			}

			// The language actually loaded is saved, so any fallback choice persists.
			ITSGI8NLanguageConfig.Instance.SetCurrentLanguage (Language);

			Debug.Log ("Using language: " + Language);

			foreach (IITSGI8NNotifier item in itemsToNotifyChanges) {
				if (item != null) {
					item.Notify ();
				}
			}
		}
	}
}
