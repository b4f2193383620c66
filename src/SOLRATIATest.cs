/*
 * Logs two account settings and one ad setting at start. The first lookup of each enum type loads
 * and decrypts that type's resource, and later lookups of the same type use the cache.
 */
using UnityEngine;

public class SOLRATIATest : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Debug.Log (SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Account.DeveloperIdGooglePlay));
		Debug.Log (SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Account.DeveloperIdAppleStore));
		Debug.Log (SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayAdMobBannerId));
	}
	
}
