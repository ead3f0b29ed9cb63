/*
 * Inspector-set singleton holding per-platform ad IDs and game-count settings; the ad providers
 * read the Android fields through Singleton<Ad_Constants>.GetInstance().
 */
using UnityEngine;

public class Ad_Constants : Singleton<Ad_Constants> {

	[Header("AdColonyAppIds")]
	public string AdColonyAppId_IOS;
	public string AdColonyAppId_Android;

	[Header("AdColonyZoneIds")]
	public string[] AdColonyZoneIds_IOS;
	public string[] AdColonyZoneIds_Android;

	[Header("UnityAdsIds")]
	public string UnityAdsGameId_IOS;
	public string UnityAdsGameId_Android;


	[Header("AutomaticAdsDisplaySetting")]
	public int ShowVideoEachXGames;
	public int ShowInterstitialEachYGames;
}
