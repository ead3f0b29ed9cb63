/*
 * Turns ad completions into game rewards: Start subscribes to both AdManagementSystem reward
 * callbacks, and static setters pick which reward the next handler call grants.
 */
using UnityEngine;

public class AdProvidersEditor : MonoBehaviour {
	private static VideoRewardType? videoGift;
	private static InterstitialRewardType? interstitialGift;
	private static bool NoRewards = false;
	
	void Start()
	{
		Singleton<AdManagementSystem>.GetInstance().VideoRewardCallback += OfferRewardsForVideo;
		Singleton<AdManagementSystem>.GetInstance().InterstitialRewardCallback += OfferRewardsForInterstitial;
	}
	
	/// <summary>
	/// Passing null skips exactly one video reward: OfferRewardsForVideo clears NoRewards on that
	/// call, and an earlier videoGift stays for later videos.
	/// </summary>
	public static void SetRewardForVideo(VideoRewardType? type = null)
	{
		if(type == null){
			NoRewards = true;
			return;
		}
		videoGift = type.Value;
	}
	
	public static void SetRewardForInterstitial(InterstitialRewardType? type = null)
	{
		// Null here just clears the interstitial reward; no skip flag is involved.
		interstitialGift = type;
	}

	#region Callbacks
	private void OfferRewardsForVideo()
	{
		if(NoRewards)
		{
			NoRewards = false;
			return;
		}
		// videoGift is never reset, so it applies to every later completed video.
		if(videoGift != null)
		{
			switch(videoGift.Value)
			{
			case VideoRewardType.Coins:
				GameOverWindow.Instance.RewardVideo(50, 250);
				break;
			case VideoRewardType.Life:
				GameOverWindow.Instance.Continue();
				break;
			}
		}
		
		Debug.Log ("### Rewarding user for watching video! ###");
	}
	
	private void OfferRewardsForInterstitial()
	{
		if(interstitialGift != null)
		{
			switch(interstitialGift.Value)
			{
			case InterstitialRewardType.Coins:
				break;
			case InterstitialRewardType.Life:
				break;
			}
		}
		
		Debug.Log ("### Rewarding user for displaying interstitials! ###");
	}
	#endregion
}
