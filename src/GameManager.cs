/*
 * Keeps one persistent game-wide object that starts the store and ad plugins, restores saved
 * character and player state from PlayerPrefs, and applies purchase and ad callbacks to that
 * state. Start scales the splash sprite to the camera and calls Initialize. Initialize registers
 * the store and ad handlers, sets audio, loads characters and then player info, and finally runs
 * the menu setup branch of OnLevelWasLoaded. Character unlock flags live in mD_Characters and are
 * saved as JSON under "Characters". Scores, coins, power-ups and settings are saved as JSON under
 * "Playerinfo" by SavePlayerInfo, which most mutators call right after changing a field.
 * Rewarded-video callbacks set mB_Reward and then run the delegate stored by SetDelegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

using Soomla;
using Soomla.Store;
using SantaAssets;
using ChartboostSDK;

public class GameManager : Singleton<GameManager> {


	#region ADs ids
	public string Android_AppIdAD;
	public string IOS_AppIdAD;

	/// <summary>
	/// InitializePlugins copies these ids into mL_ZoneIds, and the last one (when there are two or
	/// more) becomes the second zone passed to AdColony.Configure.
	/// </summary>
	public string[] AndoridZoneIds;
	public string[] IosZoneIds;
	#endregion

	#region Flurry ids
	public string FlurryAPI_androidID;
	public string FlurryAPI_iosID;
	#endregion


	public string mS_ZoneId = string.Empty;
	public List<string> mL_ZoneIds = new List<string>();
	string FLURRY_API = string.Empty;

	/// <summary>
	/// Zones AdColony reports as ready; ADCStatusChanged adds and removes entries and never stores
	/// a duplicate.
	/// </summary>
	public List<string> mL_AvaibleZones =  new List<string>();

	/// <summary>
	/// Set by SetNotification to UTC now plus the surprise interval, saved with ToString and read
	/// back with DateTime.TryParse.
	/// </summary>
	public DateTime NextGiftDate;
	public DateTime NextVideoDate;

	/// <summary>
	/// Character sprite name to unlocked flag, filled by LoadCharacters; existing keys are never
	/// overwritten on a later load.
	/// </summary>
	private Dictionary<string,bool> mD_Characters =  new Dictionary<string, bool>();
	/// <summary>
	/// Locked characters at load time, name to sprite; UnlockCharacter removes entries from it.
	/// </summary>
	private Dictionary<string,Sprite> mD_AvaibleCharacters = new Dictionary<string, Sprite>();
	/// <summary>
	/// Sprite-array indexes of the characters that were locked at load time.
	/// </summary>
	private List<int> mL_CharsAvaibleIndexes = new List<int>();

	public bool mB_Music;
	public bool mB_Sounds;
	public bool mB_Notifications;
	public bool mB_Rated;

	/// <summary>
	/// Power-up counts keep these defaults of 1 when no "Playerinfo" save exists, because
	/// LoadPlayerInfo returns before reading them.
	/// </summary>
	public int mI_SandClockPowerUps = 1;
	public int mI_ShieldPowerUps = 1;
	public int mI_FreezePowerUps = 1;


	public GameObject LoadingSplashScreen;
	public SpriteRenderer SplashScreen;



	public static bool HasFinishedLoading = false;

	[HideInInspector]
	public bool mB_LoadedFromBeginning;

	public static short FIRST_VIDEO = 0;
	/// <summary>
	/// Position in the three-step rewarded-video cycle driven by VideoIterator and persisted as
	/// "VideoIt".
	/// </summary>
	public short VIDEO_IT = 0;

	public GoogleAnalyticsV3 googleAnalytics;

	public static bool ShowTutorial = true;

	public static Sprite lastUnlockedCharacter;

	protected GameManager() { }
	// Use this for initialization
	void Start () {
		// Stretches the splash sprite to fill the orthographic view: with size 5 the view is 10
		// units high, and on a 1080x1920 screen it is 10/1920*1080 = 5.625 wide, so a 5x10 sprite
		// gets a scale of (1.125, 1).
		int height = Screen.height;
		int width = Screen.width;
		float screenHeight = Camera.main.orthographicSize * 2f;
		float screenWidth = screenHeight / height * width;
		Vector3 scale = new Vector3(screenWidth/SplashScreen.sprite.bounds.size.x, screenHeight / SplashScreen.sprite.bounds.size.y, 1f);
		SplashScreen.transform.localScale = scale;
		// Goes through the singleton accessor, so setup runs on the registered instance.
		GetInstance().Initialize ();
	}

	public void Initialize(){

		// Keeps this manager alive across scene loads so saved state and plugin handlers persist.
		DontDestroyOnLoad (gameObject);
		InitializePlugins ();
		FlurryLog ("Flurry Session Started");
		
		SwapAudio.GetInstance().Initialize ();
		// Full volumes are set first; LoadPlayerInfo only lowers them to zero when the saved
		// settings turn audio off.
		SwapAudio.GetInstance().SetMusicVolume (88f);
		SwapAudio.GetInstance().SetFXVolume (80f);

		mB_LoadedFromBeginning = true;
		LoadCharacters ();
		LoadPlayerInfo ();
		// Called directly so the menu setup runs on first boot. Level 1 re-applies the loaded
		// mB_Music and mB_Sounds to the volumes.
		OnLevelWasLoaded (1);

	}
	#region for Video interstitial stuff

	public int mI_HighScore;
	public int mI_Money;
	public int unlockedChars;

	public static int UNLOCK_MONEY = 0;

	/// <summary>
	/// Indexed by the number of unlocked characters to give the price of the next unlock; counts
	/// past the end use the last price.
	/// </summary>
	public int[] characterPrices = new int[17] { 0, 0, 250, 250, 500, 500, 500, 500, 1000, 1000, 1000, 1000, 1500, 1500, 1500, 1500, 1500 };

	/// <summary>
	/// Games-played counter for ChartboostIntersitial; wraps back to 0 once it reaches 60.
	/// </summary>
	private int chartIt;

	bool videoShowed = false;
	bool chartbost = false;
	#endregion

	public static bool SHOW_ADS = true;

	/// <summary>
	/// Name of the character bought by the ONE_CHAR purchase; it is passed as both arguments to
	/// UnlockCharacter.
	/// </summary>
	public static string charToUnlock = string.Empty;

	/// <summary>
	/// Returns true once every three calls. Starting at 0 it gives true (counter 1), false (2),
	/// false (3, reset to 0), and then true again.
	/// </summary>
	public bool VideoIterator(){
		if (VIDEO_IT == 0) {
			VIDEO_IT++;
			return true;
		} else {
			VIDEO_IT++;
			if(VIDEO_IT >= 3){
				VIDEO_IT = 0;
			}
			return false;
		}
	}

	bool videoStart = false;
	DateTime VideoStart;
	DateTime VideoFinished;

	[HideInInspector]
	public bool mB_Reward = false;

	private EventDelegate currDelegate;



	#region Scene Loading
	/// <summary>
	/// Both branches rebuild the managers and open the main menu. Only level 1 also sets up the
	/// audio, starts the menu track and hides the loading splash.
	/// </summary>
	void OnLevelWasLoaded(int level){
		if (level == 0) {
			IngameManager.GetInstance().CalculateResolution();
			WindowManager.GetInstance().Initialize();
			EntityManager.GetInstance().Initialize();
			UI_Manager.GetInstance().SetState(false);
			WindowManager.GetInstance().ShowWindow(WINDOWSTYPES.MAIN_MENU);
			HasFinishedLoading = true;
		}

		if (level == 1) {
			SwapAudio.GetInstance().Initialize();

			SwapAudio.GetInstance().SetMusicVolume (mB_Music ? 88f : 0f);
			SwapAudio.GetInstance().SetFXVolume (mB_Sounds ? 80f : 0f);
			
			SwapAudio.GetInstance().Play("Menu",true);

			IngameManager.GetInstance().CalculateResolution();
			WindowManager.GetInstance().Initialize();
			EntityManager.GetInstance().Initialize();
			UI_Manager.GetInstance().SetState(false);
			LoadingSplashScreen.SetActive(false);
			WindowManager.GetInstance().ShowWindow(WINDOWSTYPES.MAIN_MENU);
			HasFinishedLoading = true;
		}

	}

	#endregion
	#region LoadSave
	private void LoadCharacters()
	{
		PickCharacter_Window currWindow = WindowManager.GetInstance().AllCharactersWindow;
		string Chars = PlayerPrefs.GetString ("Characters");
		// Any saved string containing "Pirate" is thrown away, so the defaults below are rebuilt
		// in its place.
		if(Chars.Contains("Pirate"))
		{
			Chars = string.Empty;
		}
		//Setup the default dictionary
		if(string.IsNullOrEmpty(Chars)) {
			Dictionary<string,object> defaultJSON = new Dictionary<string,object>();
			for(int it = 0; it < currWindow.mA_AllCharactersSprites.Length;it++) {
				if(it == 0 || it == 1) {
					defaultJSON.Add(currWindow.mA_AllCharactersSprites[it].name,"True");
				} else {
					defaultJSON.Add(currWindow.mA_AllCharactersSprites[it].name,"False");
				}	
			}
			Chars = Json.Serialize(defaultJSON);
		}

		unlockedChars = 0;

		Dictionary<string,object> deserialized = (Dictionary<string,object>) Json.Deserialize(Chars);

		// Reconciliation runs only when the counts differ. For example, with 15 saved entries and
		// 17 sprites, the two missing names are added as locked. Names that no longer match a
		// sprite are removed.
		if(currWindow.mA_AllCharactersSprites.Count() != deserialized.Count) {
			List<string> currKeys = deserialized.Select(x => x.Key).ToList();

			IEnumerable<string> differenceQuery = currKeys.Except(currWindow.mA_AllCharactersSprites.Select(x => x.name));
			foreach(string delete in differenceQuery) {
				deserialized.Remove(delete);
			}

			IEnumerable<string> addQuery = currWindow.mA_AllCharactersSprites.Select(x => x.name).Except(currKeys);
			foreach(string add in addQuery) {
				// Added as bool false, whose ToString is "False", so the loop below treats these
				// entries as locked.
				deserialized.Add(add,false);
			}
		}

		Debug.Log(Chars);
		foreach (KeyValuePair<string, object> entry in deserialized) {

			string nameToCheck = entry.Key;
			string isUnlocked = entry.Value.ToString();

			// Skips saved names with no matching sprite. This also covers the equal-count case
			// that skipped reconciliation above.
			int sameCount = currWindow.mA_AllCharactersSprites.Where(x=>x.name == nameToCheck).Count();
			if(sameCount == 0)
			{
				continue;
			}

			bool unlocked = false;

			// A string comparison, so both saved "True" strings and a bool true (ToString gives
			// "True") count as unlocked.
			if(isUnlocked == "True")
			{
				unlocked = true;
				unlockedChars++;
			}

			if(mD_Characters.ContainsKey(nameToCheck))
			{
				continue;
			}

			mD_Characters.Add(nameToCheck,unlocked);
			if(!unlocked)
			{
				// The saved order may differ from the sprites', so the entry's own sprite is looked up by name.
				int charIndex = Array.FindIndex(currWindow.mA_AllCharactersSprites, x => x.name == nameToCheck);
				mL_CharsAvaibleIndexes.Add(charIndex);
				mD_AvaibleCharacters.Add(nameToCheck,currWindow.mA_AllCharactersSprites[charIndex]);
			}

		}

		// Example: 2 unlocked characters gives characterPrices[2] = 250, while 17 or more gives
		// the last price, 1500.
		if(unlockedChars >= characterPrices.Length)
		{
			UNLOCK_MONEY = characterPrices[characterPrices.Length - 1];
		}
		else
		{
			UNLOCK_MONEY = characterPrices[unlockedChars];
		}

		// Writes the reconciled set back, so added or removed names are persisted right away.
		SaveCharacters ();

	}

	/// <summary>
	/// Rebuilds the whole JSON from mD_Characters, storing each flag as "True"/"False".
	/// </summary>
	public void SaveCharacters () {
		Dictionary<string,object> Chars = new Dictionary<string,object>();

		foreach (KeyValuePair<string, bool> entry in mD_Characters)
		{
			Chars.Add(entry.Key,entry.Value.ToString());
		}

		string charsSave = Json.Serialize(Chars);
		
		PlayerPrefs.SetString ("Characters",charsSave);
	}

	/// <summary>
	/// Does nothing for an unknown key. The available-map removal is keyed by the index argument,
	/// and the next unlock price advances with the count.
	/// </summary>
	public void UnlockCharacter(string key, string index){
		if (mD_Characters.ContainsKey (key)) {
			mD_Characters[key] = true;
			if(mD_AvaibleCharacters.ContainsKey (index))
			{
				mD_AvaibleCharacters.Remove(index);
			}
			SaveCharacters();
			unlockedChars++;
			if(unlockedChars >= characterPrices.Length)
			{
				UNLOCK_MONEY = characterPrices[characterPrices.Length - 1];
			}
			else
			{
				UNLOCK_MONEY = characterPrices[unlockedChars];
			}

			WindowManager.GetInstance().AllCharactersWindow.UnlockCharacter(key);

		}
	}

	/// <summary>
	/// Unknown names report as locked.
	/// </summary>
	public bool GetUnlockedChar(string character) {
		if (mD_Characters.ContainsKey (character)) {
			return mD_Characters[character];
		}
		return false;
	}

	private void LoadPlayerInfo(){
		string playerinfo = PlayerPrefs.GetString ("Playerinfo");
		Debug.Log(playerinfo);
		// With no save, the high score, money and audio flags are reset. Power-ups, gift date,
		// tutorial and ad flags keep their current values.
		if (string.IsNullOrEmpty(playerinfo)) {
			Debug.Log("No saved data from player");

			mI_HighScore = 0;
			mI_Money = 0;
			mB_Music = true;
			mB_Sounds = true;
			return;
		}
	Dictionary<string, object> Playerinfo;
	
	if(playerinfo != string.Empty)
	{
		Playerinfo = (Dictionary<string,object>) Json.Deserialize(playerinfo);
	}
	else
	{
		return;
	}

	// Temporarily off; both flags are assigned again further down after their keys are checked.
	mB_Music = false;

	mB_Sounds = false;

	string stringPlayerPref = string.Empty;
	string stringMoney = string.Empty;
	string stringValue = string.Empty;
	string stringRate = string.Empty;
		
	if(Playerinfo.ContainsKey("HighScore"))
	{
		stringPlayerPref = Playerinfo["HighScore"].ToString();
		// On a bad format TryParse leaves the field at 0, and an error is logged.
		if(!int.TryParse(stringPlayerPref,out mI_HighScore))
		{
			Debug.LogError("Highscore has an incorrect format");
		}
	}

	if(Playerinfo.ContainsKey("Coins"))
	{
		stringMoney = Playerinfo["Coins"].ToString();
		if(!int.TryParse(stringMoney,out mI_Money))
		{
			Debug.LogError("Money has an incorrect format");
		}
	}

	
	if(Playerinfo.ContainsKey("NextGift"))
	{
		stringValue = Playerinfo["NextGift"].ToString();
		// On failure TryParse sets NextGiftDate to DateTime.MinValue.
		if(!DateTime.TryParse(stringValue,out NextGiftDate))
		{
			Debug.LogError("Next Date has an incorrect format");
		}
	}


	// Restores the character by sprite name, puts its texture on the player's material and
	// restarts Idle. If no sprite matches, the renderer is left unchanged.
	if(Playerinfo.ContainsKey("PlayerAnim"))
	{
		stringValue = Playerinfo["PlayerAnim"].ToString();
		Debug.Log("Spritename " + stringValue);
		Sprite[] currSprites = WindowManager.GetInstance().AllCharactersWindow.mA_AllCharactersSprites;
		foreach(Sprite sp in currSprites)
		{
			Debug.Log(sp.name);
			if(sp.name == stringValue)
			{
				Debug.Log("found fucking sprite " + stringValue);
				IngameManager.GetInstance().mC_CurrentSprite = sp;

				Debug.Log("Renderer name " + IngameManager.GetInstance().playerController.myRenderer.gameObject.name);
				IngameManager.GetInstance().playerController.myRenderer.sprite = sp;
				IngameManager.GetInstance().playerController.myRenderer.material.mainTexture = IngameManager.GetInstance().playerController.myRenderer.sprite.texture;
				IngameManager.GetInstance().playerController.myAnimator.Play("Idle");
				break;
			}
		}
	}

	if(Playerinfo.ContainsKey("Tutorial"))
	{
		// Only a case-insensitive "false" hides the tutorial; any other saved value shows it.
		stringValue = Playerinfo["Tutorial"].ToString().ToLower();
		if(stringValue == "false")
		{
			ShowTutorial = false;
		}
		else
		{
			ShowTutorial = true;
		}
	}

	if(Playerinfo.ContainsKey("ShowAds"))
	{
		stringValue = Playerinfo["ShowAds"].ToString().ToLower();
		if(stringValue == "false")
		{
			SHOW_ADS = false;
		}
		else
		{
			SHOW_ADS = true;
		}
	}

	if(Playerinfo.ContainsKey("FirstVideo"))
	{
		stringValue = Playerinfo["FirstVideo"].ToString();
		// short.Parse throws on malformed text, so none of the later keys would be read.
		FIRST_VIDEO = short.Parse(stringValue);
	}

	if(Playerinfo.ContainsKey("VideoIt"))
	{
		stringValue = Playerinfo["VideoIt"].ToString();
		VIDEO_IT = short.Parse(stringValue);
	}

	if(Playerinfo.ContainsKey("Shield"))
	{
		stringValue = Playerinfo["Shield"].ToString();
		mI_ShieldPowerUps = int.Parse(stringValue);
	}

	if(Playerinfo.ContainsKey("Freeze"))
	{
		stringValue = Playerinfo["Freeze"].ToString();
		mI_FreezePowerUps = int.Parse(stringValue);
	}
	
	if(Playerinfo.ContainsKey("Sand"))
	{
		stringValue = Playerinfo["Sand"].ToString();
		mI_SandClockPowerUps = int.Parse(stringValue);
	}

	// A missing key or any value other than exactly "False" means music on.
	mB_Music = true;
	if(Playerinfo.ContainsKey("Music"))
	{
		stringPlayerPref = Playerinfo["Music"].ToString();
		if(stringPlayerPref == "False")
		{
			mB_Music = false;
		}
	}


	mB_Sounds = true;
	if(Playerinfo.ContainsKey("Sounds"))
	{
		stringPlayerPref = Playerinfo["Sounds"].ToString();
		if(stringPlayerPref == "False")
		{
			mB_Sounds = false;
		}
	}

	// Only lowers volumes here; non-zero levels come from Initialize and OnLevelWasLoaded.
	if(!mB_Music)
	{
		SwapAudio.GetInstance().SetMusicVolume(0f);
	}
	
	if(!mB_Sounds)
	{
		SwapAudio.GetInstance().SetFXVolume(0f);
	}


	mB_Rated = false;
	// Only the exact string "True" marks the game as rated.
	if(Playerinfo.ContainsKey("Rate"))
	{
		stringRate = Playerinfo["Rate"].ToString();
		if(stringRate == "True")
		{
			mB_Rated = true;
		}
	}
	
	}
		
	/// <summary>
	/// Rewrites the entire "Playerinfo" blob each time, so every field must be current when this is
	/// called.
	/// </summary>
	public void SavePlayerInfo(){
	Dictionary<string,object> Playerinfo = new Dictionary<string,object>();

	// HighScore and Coins are stored as numbers while the rest are strings; LoadPlayerInfo calls
	// ToString on each value, so both forms read back.
	Playerinfo.Add("HighScore",mI_HighScore);
	Playerinfo.Add("Coins",mI_Money);
	Playerinfo.Add("NextGift",NextGiftDate.ToString());
	Playerinfo.Add ("FirstVideo", FIRST_VIDEO.ToString ());
	Playerinfo.Add ("VideoIt", VIDEO_IT.ToString ());
	Playerinfo.Add ("ShowAds", SHOW_ADS.ToString ());
	Playerinfo.Add ("Tutorial", ShowTutorial.ToString ());
	Debug.Log("Setting default player anim " + IngameManager.GetInstance().playerController.myRenderer.sprite.name);
	// The current player sprite's name is what LoadPlayerInfo later matches against the character
	// sprites.
	Playerinfo.Add ("PlayerAnim", IngameManager.GetInstance().playerController.myRenderer.sprite.name);

	

	Playerinfo.Add ("Shield", mI_ShieldPowerUps.ToString ());
	Playerinfo.Add ("Sand", mI_SandClockPowerUps.ToString ());
	Playerinfo.Add ("Freeze", mI_FreezePowerUps.ToString ());
	
	Playerinfo.Add("Rate",mB_Rated.ToString());
	
	Playerinfo.Add("Music",mB_Music.ToString());
	
	Playerinfo.Add("Sounds",mB_Sounds.ToString());
	
	string StringJson = Json.Serialize(Playerinfo);
	
	PlayerPrefs.SetString("Playerinfo",StringJson);
	}
	
	public void UpdateHighScore(int amount){
		mI_HighScore = amount;
		SavePlayerInfo();
	}
	
	public void UpdateMoney(int amount){
		mI_Money = amount;
		SavePlayerInfo();
	}
		
	#endregion LoadSave
	#region Local Notifications¿

	/// <summary>
	/// Updates the next date +30 minutes
	/// </summary>
	/// <returns>The Next Date (includind the 30 minutes added)</returns>
	/// <param name="current">Current.</param>
	private DateTime GetDate(DateTime current){
		int year = current.Year;
		int month = current.Month;
		int day = current.Day;
		int hour = current.Hour;
		int min = current.Minute;

		if (current.Minute + CONSTANTS.MINUTES_SURPRISE >= 60) {
			min = (current.Minute + CONSTANTS.MINUTES_SURPRISE) % 60;
			if(hour + 1 >= 24){
				hour = 0;
				switch(month){
				case 1: 
				case 3:
				case 5:
				case 7:
				case 8: 
				case 10:
				case 12:	
					if(day + 1 > 31){
						day = 1;
						month++;
					}else{
						day++;
					}
					break;
				case 2:
					// Only years divisible by 4 are treated as leap years here.
					if(year%4 == 0){
						if(day + 1 > 29){
							day =1;
							month++;
						}else if(day + 1 > 28){
							day =1;
							month++;
						}else {
							day++;
						}
					}
					break;
				default:
					if(day + 1 > 30){
						day =1;
						month++;
					}else{
						day++;
					}
					break;
				}

				if(month > 12){
					month =1;
					year++;
				}
			}else{
				hour++;
			}
		} else {
			min+=CONSTANTS.MINUTES_SURPRISE;
		}
		return new DateTime(year,month,day,hour,min,current.Second);
	}
	
	/// <summary>
	/// Acts only when mB_Notifications is false. AddMinutes on UtcNow handles every calendar
	/// rollover, and the new date is saved at once.
	/// </summary>
	public void SetNotification(string notMSG)
	{
		if(!mB_Notifications)
		{
			NextGiftDate = DateTime.UtcNow.AddMinutes(CONSTANTS.MINUTES_SURPRISE);
			print(NextGiftDate);
			SavePlayerInfo();
		}
	}
	
	#endregion LocalNotifications
	
	#region Options


	/// <summary>
	/// Flips music on or off, applies 88 or 0, saves, and returns the new state.
	/// </summary>
	public bool TurnMusic(){
		mB_Music = !mB_Music;
		float vol = 0f;
		if(mB_Music)
		{	vol = 88f;  }
		SwapAudio.GetInstance().SetMusicVolume (vol);
		SavePlayerInfo();
		return mB_Music;
	}
	
	/// <summary>
	/// Same as TurnMusic for effects, at 80 or 0.
	/// </summary>
	public bool TurnSounds(){
		mB_Sounds = !mB_Sounds;
		float vol = 0f;
		if(mB_Sounds)
		{	vol = 80f;  }
		SwapAudio.GetInstance().SetFXVolume (vol);
		SavePlayerInfo();
		return mB_Sounds;
	}
	
	/// <summary>
	/// Opens the rating page in the browser and marks the game as rated.
	/// </summary>
	public void SendToRate(){
		Application.OpenURL ("https://www.youtube.com/");
		mB_Rated = true;
		SavePlayerInfo();
	}
	#endregion

	#region Setters/Getters

	/// <summary>
	/// Returns the live dictionary, not a copy, so callers' changes affect this manager's state.
	/// </summary>
	public Dictionary<string,Sprite> getAvaibleCharacters()
	{
		return mD_AvaibleCharacters;
	}

	/// <summary>
	/// The count is decremented with no floor; callers decide whether a power-up is available.
	/// </summary>
	public void SpendSandClock(){
		mI_SandClockPowerUps--;
		SavePlayerInfo();
	}

	public void SpendShield(){
		mI_ShieldPowerUps--;
		SavePlayerInfo();
	}

	public void SpendFreeze(){
		mI_FreezePowerUps--;
		SavePlayerInfo();
	}
	#endregion

	#region Localytics methods
	private void Localytics_OnLocalyticsDidDismissInAppMessage() {
		// An In-App Message was dismissed
	}
	
	private void Localytics_OnLocalyticsDidDisplayInAppMessage() {
		// An In-App Message is being displayed
	}
	
	private void Localytics_OnLocalyticsWillDismissInAppMessage() {
		// An In-App Message will be dismissed
	}
	
	private void Localytics_OnLocalyticsWillDisplayInAppMessage() {
		// An In-App Message message will be shown
	}
	#endregion

	#region Flurry, Localytics, SQ methods

	/// <summary>
	/// Registers store and Chartboost handlers before configuring AdColony. The Android ids are
	/// always selected here.
	/// </summary>
	private void InitializePlugins(){

		SoomlaStore.Initialize(new SantaStoreAssets());
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

		//Chartboost events
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.willDisplayVideo += willDisplayVideo;
		Chartboost.didCacheInterstitial += didCacheIntersitial;
		Chartboost.didFailToLoadInterstitial += didFailedtoLoadIntersitial;

		string app_version = string.Empty;
		string app_id = string.Empty;
		string zone_id2 = string.Empty;
		int it = 0;


		app_version  = "version:1.0,store:google";



		app_id = Android_AppIdAD;
		mS_ZoneId = "YOUR_ADCOLONY_ZONE_ID";

		FLURRY_API = FlurryAPI_androidID;
		
		// Example: with ids ["a","b","c"], all three go into mL_ZoneIds and zone_id2 ends as "c".
		foreach(string zone in AndoridZoneIds)
		{
			mL_ZoneIds.Add(zone);
			if(it != 0)
			{
				zone_id2 = zone;
			}
			it++;
		}

		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;// Add this delegate to know when the video has finished (not really needed)
		AdColony.OnAdAvailabilityChange = ADCStatusChanged;
		AdColony.Configure( app_version, app_id, mS_ZoneId, zone_id2);

	}
	
	/// <summary>
	/// The counter is incremented before the checks, and the video check wins. With X=5 and Y=3,
	/// game 3 shows an interstitial, game 5 a video, and game 15 a video.
	/// </summary>
	public void ChartboostIntersitial() {
		Debug.Log("Interstitial index: " + chartIt);
		chartIt++;
		if (chartIt % Singleton<Ad_Constants>.GetInstance().ShowVideoEachXGames == 0) {
			AdProvidersEditor.SetRewardForVideo();
			AdManagementSystem.GetInstance().PlayVideoFromFirstProvider();
		} else if (chartIt % Singleton<Ad_Constants>.GetInstance().ShowInterstitialEachYGames == 0) {
			FlurryLog("Showing Intersitial");
			AdManagementSystem.GetInstance().PlayInterstitialFromFirstProvider();
		}
		if (chartIt >= 60) {
			chartIt = 0;
		}
	}

	/// <summary>
	/// True only at the start of the VideoIterator cycle, without advancing it.
	/// </summary>
	public bool CanSeeVideoReward()	{
		if (VIDEO_IT == 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Reads four entries, so mL_ZoneIds must hold at least four ids or indexing throws.
	/// </summary>
	void CheckADC(){
		CheckStatus(mL_ZoneIds[0]);
		CheckStatus(mL_ZoneIds[1]);
		CheckStatus(mL_ZoneIds[2]);
		CheckStatus(mL_ZoneIds[3]);
	}

	void AdcolonyStuff(){

	}

	void CheckStatus(string zoneID)
	{

	}

	public void ADcolonyVideo(string zoneId = "YOUR_ADCOLONY_ZONE_ID"){
		if (mL_AvaibleZones.Count > 0) {
			zoneId = mL_AvaibleZones [0];
		} else {
			Debug.LogWarning ("No video avaible");
		}
	}

	/// <summary>
	/// Keeps mL_AvaibleZones in sync with availability; reports for zones already present or absent
	/// are only logged.
	/// </summary>
	void ADCStatusChanged(bool status, string zone){
		if(status){
			Debug.Log("Zone (" + zone + ") can now be showed");
			if(mL_AvaibleZones.Contains(zone)){
				Debug.Log("Video Zone (" + zone + ") is already added");
			}else{
				mL_AvaibleZones.Add(zone);
			}
			
			
		}else{
			Debug.Log("Zone (" + zone + ") isnt avaible");
			if(mL_AvaibleZones.Contains(zone)){
				mL_AvaibleZones.Remove(zone);
			}else{
				Debug.LogWarning("Zone (" + zone + ") isnt in the list !!!");
			}
		}
	}

	public bool IsVideoAvaible() {
		if (mL_AvaibleZones.Count > 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// True only when the video ended at least 3 seconds after it started. A start at 10:00:00 and
	/// finish at 10:00:02 gives false, and a finish at 10:00:03 gives true.
	/// </summary>
	private bool VideoLasted() {
		if (DateTime.Compare(VideoStart, VideoFinished)<0){ 
			if(DateTime.Compare(VideoStart.AddSeconds(3), VideoFinished) > 0){
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}
	}

	void OnVideoStarted(){
		FlurryLog("AdColony Video Started");
	}

	/// <summary>
	/// The reward path runs only if videoStart was set and the video lasted long enough. The
	/// delegate runs only when it targets "RewardVideo" and videoShowed is false.
	/// </summary>
	void OnVideoFinished(bool ad_was_shown) { 
		if (videoStart) {
			VideoFinished = DateTime.UtcNow;
			videoStart = false;
			if(VideoLasted()){
				mB_Reward = true;
				if(currDelegate.isValid){
					if(!videoShowed){
						if(currDelegate.methodName == "RewardVideo")
						{
							ExecuteDelegate();
						}
					}else{
						Debug.LogWarning("Delegate isnt RewardVideo method");
					}
				}
				FlurryLog ("AdColony Video was shown");
			}
		} else {
			FlurryLog("AdColony Video Finished");
		}
	}

	/// <summary>
	/// Marks the reward earned, then runs the stored delegate if it is a RewardVideo callback.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		mB_Reward = true;
		if(currDelegate.isValid){
			if(currDelegate.methodName == "RewardVideo")
			{
				ExecuteDelegate();
			}
			else
			{
				Debug.LogWarning("Delegate isnt RewardVideo method");
			}
		}else{
		Debug.Log ("There isnt any delegate assigned");
		}
	}

	/// <summary>
	/// Runs the RewardVideo delegate with mB_Reward false, so the callback can tell a close from a
	/// completed view.
	/// </summary>
	void didCloseRewardedVideo(CBLocation location) {
		mB_Reward = false;
		if(currDelegate.methodName == "RewardVideo")
		{
			ExecuteDelegate();
		}
		else
		{
			Debug.LogWarning("Delegate isnt RewardVideo method");
		}
	}

	void didDisplayRewardedVideo(CBLocation location) {
	}

	void didFailToLoadRewardedVideo(CBLocation location,CBImpressionError error) {
	}

	void didDismissRewardedVideo(CBLocation location) {
	}
	void willDisplayVideo(CBLocation location) {
	}
	void didCacheRewardedVideo(CBLocation location) {
	}
	void didCacheIntersitial(CBLocation location){
		Debug.Log ("Intersitial cached");
	}

	void didFailedtoLoadIntersitial(CBLocation location,CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadIntersitial: {0} at location {1}", error, location));
	}

	/// <summary>
	/// Chartboost asks this before showing; the answer is whatever the last completion or close
	/// left in mB_Reward.
	/// </summary>
	bool shouldDisplayRewardedVideo(CBLocation location) {
		return mB_Reward;
	}

	#region FlurryMethods
	public void FlurryLog(string flurryLog) {
	}
	
	public void FlurryIntersitial() {
	}
	
	public void DisableFlurryAds()
	{
	}
	#endregion

	#region Localytics Method
	public void LocalyticsLog(string _event) {
	}
	#endregion

	#region GoogleAnalytics Method
	/// <summary>
	/// Sends the action and label under a fixed category with a value of 1.
	/// </summary>
	public void GoogleAnalyticsLog(string action, string log) {
		googleAnalytics.LogEvent ("Swipe Santa Out", action, log, 1);
	}
	#endregion
	#endregion

	public void SetDelegate(EventDelegate del)
	{
		currDelegate = del;
	}

	/// <summary>
	/// Runs the stored delegate and then clears it; SetDelegate must be called again before the
	/// next reward.
	/// </summary>
	public void ExecuteDelegate()
	{
		currDelegate.Execute();
		currDelegate.Clear();
	}

	#region Active and Inactive unity interaction
	void OnApplicationPause (bool pauseStatus) {
	}
	
	void OnApplicationQuit() {
		FlurryLog("Flurry Session End");
	}
	#endregion

	public void RestorePurchases() {
		SoomlaStore.RestoreTransactions();
	}
	public void CallStore(string keyStore){
		SoomlaStore.BuyMarketItem(keyStore, "Complete!");
	}
	
	/// <summary>
	/// Iterates over a copy of the keys because assigning values while enumerating the dictionary's
	/// own key collection would throw. UNLOCK_MONEY is not recomputed here.
	/// </summary>
	public void UnlockAllCharacters () {
		List<string> keys = new List<string>(mD_Characters.Keys);
		foreach(string key in keys) { 
			mD_Characters[key] = true;
		}
		unlockedChars = mD_Characters.Count;
		SaveCharacters();
	}

	public void DisableAds()
	{
		SHOW_ADS = false;
		SavePlayerInfo ();
	}
	#region Soomla callbacks
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
	}
	
	/// <summary>
	/// Item ids are matched case-insensitively against the store constants, and each purchase saves
	/// its own changes.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		Debug.Log ("Market purchase with itemId =" + pvi.ItemId);
		if (pvi.ItemId.ToLower() == CONSTANTS.ALL_CHARS.ToLower())
		{
			UnlockAllCharacters();
		} else if (pvi.ItemId.ToLower() == CONSTANTS.ALL_CHARS_NO_ADS.ToLower()) {
			UnlockAllCharacters();
			SaveCharacters();
			DisableAds();

		} else if(pvi.ItemId.ToLower() == CONSTANTS.NO_ADS.ToLower())
		{
			DisableAds();
		} else if(pvi.ItemId.ToLower() == CONSTANTS.ONE_CHAR.ToLower())
		{
			UnlockCharacter(charToUnlock,charToUnlock);
		} else if(pvi.ItemId.ToLower() == CONSTANTS.POWER_PACK.ToLower())
		{
			// The power pack adds 5 of each power-up. During a game, the on-screen counts are
			// refreshed and play resumes from the store.
			mI_FreezePowerUps += 5;
			mI_SandClockPowerUps +=5;
			mI_ShieldPowerUps += 5;
			SavePlayerInfo();
			if(IngameManager.GetInstance().mB_isPlaying)
			{
				UI_Manager.GetInstance().FreezeLabel.text = mI_FreezePowerUps.ToString();
				UI_Manager.GetInstance().SandLabel.text = mI_SandClockPowerUps.ToString();
				UI_Manager.GetInstance().ShieldLabel.text = mI_ShieldPowerUps.ToString();
				IngameManager.GetInstance().StoreResume();
			}
		} else {
			Debug.LogError("Unknown item buyed");
		}
	}
	
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		// Compares the three identifiers with exact case. Only a cancelled power pack resumes an
		// active game.
		if (pvi.ID == CONSTANTS.POWER_PACK || pvi.ItemId == CONSTANTS.POWER_PACK || pvi.Name == CONSTANTS.POWER_PACK) {
			if(IngameManager.GetInstance().mB_isPlaying)
			{
				IngameManager.GetInstance().StoreResume();
			}
		}
	}
	
	public void onRestoreTransactionsStarted() {
	}
	
	public void onRestoreTransactionsFinished(bool success) {
	}
	#endregion
}
