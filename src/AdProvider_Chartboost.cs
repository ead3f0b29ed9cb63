/*
 * Serves Chartboost as both a video and an interstitial provider, so AdManagementSystem can reuse
 * one instance for both kinds. Each Init method calls Chartboost.Create, enables auto-caching and
 * subscribes its own close handler. The handlers forward to callbacks that AdManagementSystem
 * assigns after init. Availability checks and shows all use CBLocation.Default.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class AdProvider_Chartboost : MonoBehaviour, IInterstitialAdProvider, IVideoAdProvider {
	
	private bool initialized = false;
	
	#region IInterstitialAdProvider implementation
	/// <summary>
	/// Backing store for CallbackInterstitial; null until assigned, which the close handler checks
	/// before calling it.
	/// </summary>
	private Action interstitialCallback;
	
	public Action<bool> CallbackVideo {get;set;}

	public bool Initialized
	{
		get { return initialized;}
		set { initialized = value; }
	}

	public void InitVideo ()
	{
		Debug.Log("Chartboost Video Initialized");
		Chartboost.Create();
		Chartboost.setAutoCacheAds(true);
		initialized = true;
		// Placeholder so CallbackVideo is not null before AdManagementSystem sets its own handler
		// after InitVideo returns.
		CallbackVideo = delegate(bool success) {};	
		Chartboost.didCloseRewardedVideo +=  ChartboostAds_DidCloseRewardedVideo;
	}
	
	public bool HasVideo ()
	{
		return Chartboost.hasRewardedVideo(CBLocation.Default);
	}
	
	public bool PlayVideo ()
	{
		if(HasVideo() )
		{
			Chartboost.showRewardedVideo(CBLocation.Default);
			
			return true;
		}	
		return false;
	}
	
	void ChartboostAds_DidCloseRewardedVideo(CBLocation location)
	{
		
		if(CallbackVideo != null)
		{
			// Every close of a rewarded video is reported as true.
			CallbackVideo(true);
		}
		
		
	}		
	public void InitInterstitial()
	{
		Chartboost.Create();
		Chartboost.setAutoCacheAds(true);
		initialized = true;
		Chartboost.didCloseInterstitial += ChartboostAds_DidCloseInterstitial;
	}
	
	public Action CallbackInterstitial
	{
		get
		{
			return interstitialCallback;
		}
		set
		{
			interstitialCallback = value;
		}
	}
	
	public void CacheInterstitial()
	{
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	
	public bool HasInterstitial()
	{
		return Chartboost.hasInterstitial(CBLocation.Default);
	}
	
	public bool ShowInterstitial()
	{
		if(HasInterstitial()){
			
			Chartboost.showInterstitial(CBLocation.Default);
			
			return true;
		}
		
		return false;
	}
	
	public void ChartboostAds_DidCloseInterstitial(CBLocation location)
	{
		
		if(interstitialCallback != null)
		{
			interstitialCallback();
		}
	}
	#endregion
	
}
