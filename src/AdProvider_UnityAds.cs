/*
 * Wraps Unity Ads as a video provider: InitVideo initializes with the Android game ID from
 * Ad_Constants, PlayVideo shows the rewarded zone when an ad is ready, and the result handler
 * reports success only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class AdProvider_UnityAds : MonoBehaviour, IVideoAdProvider {

	private bool initialized = false;

	public Action<bool> CallbackVideo {get;set;}
	public bool Initialized
	{
		get { return initialized;}
		set { initialized = value; }
	}

	private string unityAdsGameID  { get { return Singleton<Ad_Constants>.GetInstance().UnityAdsGameId_Android; } }

	public void InitVideo ()
	{
		Debug.Log("UnityAds Video Initialized");
		Advertisement.Initialize(unityAdsGameID, true);
		// Placeholder until AdManagementSystem replaces it with its own handler after InitVideo.
		CallbackVideo = delegate(bool success) {};		
		initialized = true;
	}

	public bool HasVideo ()
	{
		return Advertisement.IsReady();
	}

	public bool PlayVideo ()
	{
		if (Advertisement.IsReady())
		{
			var options = new ShowOptions();
			options.resultCallback = UnityAds_OnVideoFinished;
			
			Advertisement.Show ("rewardedVideoZone", options);
			
			return true;
		}
		return false;
	}

	void UnityAds_OnVideoFinished(ShowResult result) {

		if(CallbackVideo!= null)
		{
			Debug.Log("calling callbackvideo on unityads");
			// Skipped or failed views pass false, so no reward is given.
			CallbackVideo(result == ShowResult.Finished);
		}

	}

}
