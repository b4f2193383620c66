using UnityEngine;

public class SOLRATIASplashController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The first Instance access runs the native plugin setup, so that setup happens here.
        SOLRATIANativeAPIController.Instance.SendAnalyticsEvent("start", string.Empty, string.Empty);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
