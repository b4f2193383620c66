/*
 * Handles the Escape (Android back) key. A non-root scene loads its configured scene, and the root
 * scene either shows an exit ad or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SOLRATIANavigationBehavior : MonoBehaviour {

    public string LevelToLoadOnBackPressed = string.Empty;

    public bool IsRootLevel = false;
    public bool IsShowExitAds = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsRootLevel)
            {
                // The native purchase check runs only when IsShowExitAds is set. The exit ad is
                // shown only when the remove-ads item is reported as not purchased.
                if(IsShowExitAds && !SOLRATIANativeAPIController.Instance.IsItemPurchased(SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Account.GooglePlayRemoveAdsSku), true))
                    SOLRATIAAds.Instance.ShowExitAdOrFinish();
                else
                    Application.Quit();
            }
            else
            {
                SceneManager.LoadScene(this.LevelToLoadOnBackPressed);
            }
        }
	}
}
