using UnityEngine;
using System;
using System.Collections.Generic;


public class AdManagementSystem : Singleton<AdManagementSystem> {

	#region Fields
	//Callbacks

	//listener to add to AdProviders
	/// <summary>
	/// Video Reward is a void whitch you can assing to call after the video plays right
	/// </summary>
	public Action VideoRewardCallback;
	public Action InterstitialRewardCallback;

	public VideoProvider[] desiredVideoProviders;
	public InterstitialProvider[] desiredInterstitialProviders;

	private VideoProvider? videoProvider;
	private InterstitialProvider? interstitialProvider;

	//To work with
	private Dictionary<VideoProvider,IVideoAdProvider> videoProvidersDict = new Dictionary<VideoProvider,IVideoAdProvider>();
	private Dictionary<InterstitialProvider,IInterstitialAdProvider> interstitialProvidersDict = new Dictionary<InterstitialProvider,IInterstitialAdProvider>();

	#endregion

	#region Implementation of MonoBehaviour
	/// <summary>
	/// Providers must exist before callbacks are wired, so CreateProviders runs first.
	/// </summary>
	void Awake()
	{
		CreateProviders();
		AssignCallbacks();
	}
	#endregion

	#region Public Methods 

	/// <summary>
	/// If the video ads are active it will return if there is ADS available.
	/// </summary>
	public bool VideoAvailable()
	{
		// True when at least one created provider reports a ready video.
		return (FirstProviderWithVideo() != null);
	}

	/// <summary>
	/// Calls for interstitial cache in all the interstitial providers.
	/// </summary>
	public void CacheInterstitial()
	{
		// Every entry was added to the dictionary during Awake, so this lookup cannot miss
		// afterwards.
		foreach (InterstitialProvider provider in desiredInterstitialProviders) {
			
			interstitialProvidersDict[provider].CacheInterstitial();
					
						
		}				
	}

	/// <summary>
	/// If the interstitial ads are active it will return if there is ADS available.
	/// </summary>
	public bool InterstitialAvailable()
	{
		return (FirstProviderWithInterstitial() != null);
	}

	/// <summary>
	/// First selects the first created provider that has a video available, then it displays a video
	/// </summary>
	public void PlayVideoFromFirstProvider()
	{
		// Picks the first provider in dictionary key order that has a video.
		videoProvider = FirstProviderWithVideo();

		if(videoProvider != null)
			videoProvidersDict[(VideoProvider)videoProvider].PlayVideo();
	}

	/// <summary>
	/// First selects the first created provider that has an interstitial available, then it displays an interstitial.
	/// </summary>
	public void PlayInterstitialFromFirstProvider()
	{
		interstitialProvider = FirstProviderWithInterstitial();
		
		if(interstitialProvider != null)
			interstitialProvidersDict[(InterstitialProvider)interstitialProvider].ShowInterstitial();
	}

	#endregion

	#region Private Methods..
	private void CreateProviders()
	{
		// Video providers are created first so that a type in both lists can reuse its video
		// component for interstitials.
		CreateVideoProviders();
		CreateInterstitialProviders();
	}

	private void CreateVideoProviders()
	{
		foreach (VideoProvider provider in desiredVideoProviders) {
		    // Duplicate entries in desiredVideoProviders are skipped rather than created twice.
		    if (!videoProvidersDict.ContainsKey (provider)) {			       
					
					GameObject currentAdProviderGO = new GameObject("AdProvider_" + provider);
                    IVideoAdProvider currentProvider = null;

					currentAdProviderGO.transform.parent = transform;

					// The component type is found by its name, "AdProvider_" plus the enum name,
					// so each enum member must match a class name exactly; on a mismatch
					// Type.GetType returns null.
					currentProvider = (IVideoAdProvider)currentAdProviderGO.AddComponent(Type.GetType(currentAdProviderGO.name));
					
					// InitVideo resets CallbackVideo to a no-op delegate, so the assignment below
					// must come after it or it is overwritten.
					currentProvider.InitVideo();

					videoProvidersDict.Add (provider, currentProvider);
					
					currentProvider.CallbackVideo = VideoCallback; //this is a initialized function wich will be called after the delegate is done
				}							
		}
	}

	private void CreateInterstitialProviders()
	{
		foreach (InterstitialProvider provider in desiredInterstitialProviders) {
			
			IInterstitialAdProvider currentProvider = null;
			// Every InterstitialProvider name must also exist in VideoProvider, or Enum.Parse
			// throws ArgumentException.
			VideoProvider selectedType = (VideoProvider)Enum.Parse(typeof(VideoProvider), provider.ToString() );
			
			if( !videoProvidersDict.ContainsKey(selectedType) ){
				GameObject currentAdProviderGO = new GameObject("AdProvider_" + provider);				
				currentAdProviderGO.transform.parent = transform;
				
				currentProvider = (IInterstitialAdProvider)currentAdProviderGO.AddComponent(Type.GetType(currentAdProviderGO.name)); 
				
				currentProvider.InitInterstitial();
			}else{
				// A reused video component must also implement IInterstitialAdProvider, or this
				// cast throws.
				currentProvider = (IInterstitialAdProvider)videoProvidersDict[selectedType];
			}

			// A duplicate in desiredInterstitialProviders makes Add throw.
			interstitialProvidersDict.Add(provider, currentProvider);
			
			currentProvider.CallbackInterstitial = InterstitialCallback;
		}
	}

	private void AssignCallbacks()
	{
		// Fires InterstitialRewardCallback right away if one is already set; it assigns nothing.
		InterstitialCallback();
	}

	//true if the ad was completed and the reward shoul be given
	private void VideoCallback(bool success)
	{
		// The reward is given only when the provider reports success.
		if(success && VideoRewardCallback != null) //if the user get to see the video
			VideoRewardCallback();		
	}

	private void InterstitialCallback()
	{
		//Goes to reward
		if(InterstitialRewardCallback != null)
			InterstitialRewardCallback();
	}

	private VideoProvider? FirstProviderWithVideo()
	{
		// Keys are copied to an array in dictionary enumeration order, which fixes the order in
		// which providers are tried.
		VideoProvider[] keys = new VideoProvider[videoProvidersDict.Count];		
		videoProvidersDict.Keys.CopyTo(keys,0);
		
		for (int i = 0; i < keys.Length; i++)
		{
			if( videoProvidersDict[keys[i]].HasVideo())
				return keys[i];
		}

		return null;
	}

	private InterstitialProvider? FirstProviderWithInterstitial()
	{
		InterstitialProvider[] keys = new InterstitialProvider[interstitialProvidersDict.Count];		
		interstitialProvidersDict.Keys.CopyTo(keys,0);
		
		for (int i = 0; i < keys.Length; i++)
		{
			if( interstitialProvidersDict[keys[i]].HasInterstitial())
				return keys[i];
		}
		
		return null;
			
	}
	#endregion
}
