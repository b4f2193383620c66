/*
 * Handles the ask-rate buttons. RateApp logs yes, opens the rating page and quits; any other
 * button logs no and shows the exit ad or finishes, and the back button does the same.
 */
using UnityEngine;

public class SOLRATIAAskRateButton : MonoBehaviour
{
	public AudioClip buttonSound;
	
	void Start()
	{
	}
    
    void Update()
    {
        if (SOLRATIAInputManager.whichDirection() == SOLRATIAInputManager.Swipe.BACK_BUTTOM)
        {
            SOLRATIAAds.Instance.ShowExitAdOrFinish();
        }
    }
	
	void OnMouseDown()
	{	
		AudioSource.PlayClipAtPoint(buttonSound, Camera.main.transform.position); 
		
		if (this.gameObject.name == "RateApp")
		{
			// Analytics
			SOLRATIANativeAPIController.Instance.SendAnalyticsEvent ("rating", "ask_rate_screen", "yes");
			SOLRATIANativeAPIController.Instance.ShowRateMe ();
			Application.Quit ();
		} else
		{
			// Analytics
			SOLRATIANativeAPIController.Instance.SendAnalyticsEvent ("rating", "ask_rate_screen", "no");
			SOLRATIAAds.Instance.ShowExitAdOrFinish ();
		}
	}
}
