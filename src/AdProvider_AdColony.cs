using UnityEngine;
using System;
#if UNITY_ANDROID
public class AdProvider_AdColony : MonoBehaviour, IVideoAdProvider{

	private bool initialized = false;
	public Action<bool> CallbackVideo {get;set;}
	public bool Initialized
	{
		get { return initialized;}
		set { initialized = value; }
	}

	string adColonyVersion { get { return "version:1.0,store:google"; } }
	string adColonyAppId   { get { return Singleton<Ad_Constants>.GetInstance().AdColonyAppId_Android; } }
	string[] adColonyZoneIds  { get { return Singleton<Ad_Constants>.GetInstance().AdColonyZoneIds_Android; } }
	string zone = "YOUR_ADCOLONY_ZONE_ID";

	public void InitVideo ()
	{
		Debug.Log("AdColony Video Initialized");
		AdColony.Configure(adColonyVersion, adColonyAppId, adColonyZoneIds);
		AdColony.OnV4VCResult += AdColony_OnV4VCResult;
		CallbackVideo = delegate(bool success) {};		
		initialized = true;
	}

	public bool HasVideo ()
	{
		foreach (string id in adColonyZoneIds) {
			if(AdColony.IsV4VCAvailable(id))
			{
				zone=id;
				return true;
			}
		}
		
		return false;
	}
	
	public bool PlayVideo ()
	{
		if(HasVideo())
		{		
			AdColony.ShowV4VC(true, zone);
			return true;
		}
		return false;
	}
	
	void AdColony_OnV4VCResult(bool success, string name, int amount) {

		if(CallbackVideo!= null)
			CallbackVideo(success);
	}
}
#endif
