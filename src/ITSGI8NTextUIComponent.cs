/*
 * Fills its object's Text with the dictionary value for TextPropertyKey on every enable and
 * whenever the dictionary notifies, having registered for notifications in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ITSGI8NTextUIComponent : MonoBehaviour, ITSGI8NProperties.IITSGI8NNotifier {
	public string TextPropertyKey = string.Empty;

	void Awake () {
		RegisterSelf ();
	}

	public void Notify () {
		Refresh ();
	}

	private void RegisterSelf () {
		ITSGI8NProperties.Instance.Register (this);
	}

	public void Refresh () {
		OnEnable ();
	}

	private void OnEnable () {
		gameObject.GetComponent<Text> ().text = ITSGI8NProperties.Instance.GetText (TextPropertyKey);
	}
}
