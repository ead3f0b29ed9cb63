/*
 * Interstitial ad source: callback, init, cache, availability check and show.
 */
using System;

public interface IInterstitialAdProvider
{
	Action CallbackInterstitial { get; set; }
	void InitInterstitial();
	void CacheInterstitial();
	bool HasInterstitial();
	bool ShowInterstitial();
}
