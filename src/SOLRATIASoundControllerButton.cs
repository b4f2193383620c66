using UnityEngine;

public class SOLRATIASoundControllerButton : MonoBehaviour {
	
	void OnMouseDown () 
	{
		// Passes this object's name, which must be "mute" or "sound" to change anything.
		SOLRATIASoundController.GetInstance().ButtonClicked(name);
	}
}
