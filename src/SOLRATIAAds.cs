/*
 * Forwards ad calls to the native API controller through a scene singleton and receives the
 * callbacks from native. Rewarded-video availability has two sources: the loaded and
 * failed-to-load callbacks set it at once, and Update re-polls the controller about every 600
 * frames. ShowRewardedVideo stores the caller's action, which onRewarded runs later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SOLRATIAAds : MonoBehaviour {

    /// <summary>
    /// Frames since the last availability poll, reset to 0 after each poll.
    /// </summary>
    int frameCount;

    // Rewarded video availability
    private bool isRewardedVideoLoaded;
	private static SOLRATIAAds _instance;
    private Action processActionIfRewardedWatched;

    void Awake()
    {
        // Each Awake overwrites the instance, so the getter returns the last component to wake.
        SOLRATIAAds._instance = this;
    }

    public static SOLRATIAAds Instance
    {
        get
        {

            // If no scene instance woke up, one is added to a new object named as the plugin's
            // callbacks expect, so this getter never returns null.
            if (SOLRATIAAds._instance == null)
            {
                SOLRATIAAds._instance = new GameObject("SOLRATIAAds").AddComponent<SOLRATIAAds>();
            }

            return SOLRATIAAds._instance;
        }
    }

    void Update()
    {
        this.frameCount++;

        // The poll runs on the 601st frame and overwrites whatever value a callback set since the
        // last poll.
        if (this.frameCount > 600)
        {
            this.isRewardedVideoLoaded = SOLRATIANativeAPIController.Instance.internalIsRewardedVideoLoaded();
            this.frameCount = 0;
        }
    }

    // Ad Methods

    public void ShowExitAdOrFinish()
    {
        SOLRATIANativeAPIController.Instance.internalShowExitAdOrFinish();
    }

    public void LoadBanner(string location)
    {
        SOLRATIANativeAPIController.Instance.internalLoadBanner(location);
    }

    public void LoadAndShowBanner(string location)
    {
        SOLRATIANativeAPIController.Instance.internalLoadAndShowBanner(location);
    }
    public void ShowBanner()
    {
        SOLRATIANativeAPIController.Instance.internalShowBanner();
    }

    public void HideBanner()
    {
        SOLRATIANativeAPIController.Instance.internalHideBanner();
    }

    public void LoadInterstitial(string location)
    {
        SOLRATIANativeAPIController.Instance.internalLoadInterstitial(location);
    }

    public void ShowInterstitial()
    {
        SOLRATIANativeAPIController.Instance.internalShowInterstitial();
    }

    public void LoadAndShowInterstitial(string location)
    {
        SOLRATIANativeAPIController.Instance.internalLoadAndShowInterstitial(location);
    }
    
    // Rewarded ADS

    public bool IsRewardedAdReady()
    {
        return this.isRewardedVideoLoaded;
    }

    public void ShowRewardedVideo(Action processActionIfWatched)
    {        
        // When no video is loaded, the call does nothing and the action is neither stored nor run.
        if (this.isRewardedVideoLoaded)
        {
            this.processActionIfRewardedWatched = processActionIfWatched;
            SOLRATIANativeAPIController.Instance.internalShowRewardedVideo();
        }        
    }

    private static string LOG_TAG = "SOLRATIAAds: ";

    // Callbacks from native.

    public void onRewardedVideoAdLeftApplication()
    {
        Debug.Log(LOG_TAG + " onRewardedVideoAdLeftApplication");
    }

    public void onRewardedVideoAdClosed()
    {
        Debug.Log(LOG_TAG + " onRewardedVideoAdClosed");

    }
    public void onRewardedVideoAdFailedToLoad(string errorCode)
    {
        // Availability stays false until the loaded callback or the next poll sets it.
        this.isRewardedVideoLoaded = false;
        Debug.Log(LOG_TAG + " onRewardedVideoAdFailedToLoad :" + errorCode);
    }

    public void onRewardedVideoAdLoaded()
    {
        Debug.Log(LOG_TAG + " onRewardedVideoAdLoaded");
        this.isRewardedVideoLoaded = true;
    }

    public void onRewardedVideoAdOpened()
    {
        Debug.Log(LOG_TAG + " onRewardedVideoAdOpened");
    }

    /// <summary>
    /// Runs the action stored by the last ShowRewardedVideo call; the action stays stored
    /// afterwards.
    /// </summary>
    public void onRewarded(string rewardAmount)
    {
        Debug.Log(LOG_TAG + " onRewarded :" + rewardAmount);
        if (this.processActionIfRewardedWatched != null)
        {
            this.processActionIfRewardedWatched();
        }
    }

    public void onRewardedVideoStarted()
    {
        Debug.Log(LOG_TAG + " onRewardedVideoStarted");
    }
}
