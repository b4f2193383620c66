/*
 * Keeps the sound on/off choice in PlayerPrefs as the string "True" or "False". It applies that
 * choice by pausing the AudioListener and by swapping between the sound and mute images.
 */
using UnityEngine;
using System;

public class SOLRATIASoundController : MonoBehaviour {

	public GameObject SoundImage;
	public GameObject MuteImage;
	private bool soundOn = true;
	public AudioClip buttonSound;

	private string soundControlKey = "sound";

	private static SOLRATIASoundController _this;
	
	void Awake () 
	{
		_this = this;
	}

	public static SOLRATIASoundController GetInstance()
	{
		return _this;
	}

	void Start () 
	{
		soundOn = System.Convert.ToBoolean(PlayerPrefs.GetString(soundControlKey,System.Convert.ToString(soundOn)));
		Draw();
	}
	
	void Save () 
	{
		PlayerPrefs.SetString(soundControlKey,System.Convert.ToString(soundOn));
		PlayerPrefs.Save();
	}
	
	public void ButtonClicked (string buttonName) 
	{
		
		if(buttonName.ToLower().Equals("mute"))
		{
			// Clicking the object named mute turns sound back on, and clicking sound turns it off.
			// The names are compared case-insensitively.
			soundOn = true;
			Save();
		}
		
		if(buttonName.ToLower().Equals("sound"))
		{
			soundOn = false;
			Save();
		}
		
		Draw();
		// This plays after Draw, so the click sound is subject to the new pause state.
		AudioSource.PlayClipAtPoint(buttonSound, Camera.main.transform.position);
	}
	
	private void Draw()
	{
		SoundImage.SetActive(soundOn);
		MuteImage.SetActive(!soundOn);
		AudioListener.pause = !soundOn;
	}
	
	void FixedUpdate () 
	{
		// Applied again on every physics step, which overrides any other change to
		// AudioListener.pause.
		AudioListener.pause = !soundOn;
	}
}
