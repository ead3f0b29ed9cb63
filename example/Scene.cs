/*
 * Builds the game's whole object tree in code and starts it: Start clears the host, Build makes
 * every object and wires its fields, then Host.Start runs the scripts against them. Build keeps an
 * order: the screen size is set before any room reads it, World is assigned before Room reads its
 * sprite arrays, and each Fill runs after the fields set by hand and before the buttons that use
 * what it creates. Buttons are NGUI UIButtons whose onClick names a method, which is how
 * Commands.Tap finds them. Pooled prefabs live under one inactive parent.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scene, built in code as the engine would load it: every object, field, array,
/// sprite and pool the scripts read. The art is missing, so every sprite is a blank placeholder.
/// </summary>
public static class Scene
{
	public static GameManager Game;
	/// <summary>
	/// Room reads World.mA_WallSprites and mA_FloorSprites, so BuildWorld assigns World and both
	/// arrays before the first Room call.
	/// </summary>
	public static WorldGenerator World;

	/// <summary>
	/// Parent of the pooled obstacle prefabs and the character entry template; Build makes it
	/// inactive, so its children are not active in the hierarchy and Commands' Show and Tap skip
	/// them.
	/// </summary>
	static Transform prefabs;

	/// <summary>
	/// Clears what was there, builds the scene and starts it through the host (GameManager.Start
	/// runs in the first frame).
	/// </summary>
	public static void Start()
	{
		Host.Clear();
		Build();
		Host.Start();
	}

	public static void Build()
	{
		// Set before anything else: Room sizes the door places from this ratio, and
		// Commands.Centre takes its pixels from it, (320, 568) here.
		Screen.width = 640;
		Screen.height = 1136;
		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		Camera cam = Add<Camera>("Main Camera", null);
		cam.orthographic = true;
		// Size 5 makes the view 10 units tall and 10 * 640 / 1136, about 5.63, wide; Room's
		// halfHeight of 5 matches it, and CalculateResolution derives the same 10 by 5.63 view
		// from it.
		cam.orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.gameObject.AddComponent<UICamera>();

		// One blank sprite per key, named after it and in the same order; the picker gets all of
		// them and the player starts with the first.
		Sprite[] characters = new Sprite[CONSTANTS.CHAR_UNLOCK_KEYS.Length];
		for (int i = 0; i < characters.Length; i++)
			characters[i] = Blank(CONSTANTS.CHAR_UNLOCK_KEYS[i], 64, 64);

		Ad_Constants ads = Add<Ad_Constants>("Ad_Constants", null);
		ads.AdColonyAppId_Android = "adcolony-app";
		ads.AdColonyZoneIds_Android = new string[] { "adcolony-zone-1", "adcolony-zone-2" };
		ads.UnityAdsGameId_Android = "unityads-game";
		ads.ShowVideoEachXGames = 3;
		ads.ShowInterstitialEachYGames = 2;

		AdManagementSystem adSystem = Add<AdManagementSystem>("AdManagementSystem", null);
		adSystem.desiredVideoProviders = new VideoProvider[] { VideoProvider.AdColony, VideoProvider.UnityAds, VideoProvider.Chartboost };
		adSystem.desiredInterstitialProviders = new InterstitialProvider[] { InterstitialProvider.Chartboost };
		Add<AdProvidersEditor>("AdProvidersEditor", null);

		Game = Add<GameManager>("GameManager", null);
		Game.Android_AppIdAD = "adcolony-app";
		Game.AndoridZoneIds = new string[] { "adcolony-zone-1", "adcolony-zone-2" };
		Game.FlurryAPI_androidID = "flurry-android";
		Game.LoadingSplashScreen = new GameObject("LoadingSplashScreen");
		Game.SplashScreen = Add<SpriteRenderer>("SplashScreen", Game.LoadingSplashScreen.transform);
		Game.SplashScreen.sprite = Blank("splash", 640, 1136);
		// Fill comes after the hand-set fields because it only fills those still empty, so it
		// keeps LoadingSplashScreen and SplashScreen.
		Fill(Game);

		Reporter reporter = Add<Reporter>("Reporter", null);
		reporter.gameObject.AddComponent<ReporterGUI>();

		SwapAudio audio = Add<SwapAudio>("SwapAudio", null);
		// IngameManager calls SwapAudio Play and Stop with "Menu" and "Gameplay", names from this
		// list; each source is a child of SwapAudio named after its sound, which is what Show
		// prints for looping music.
		string[] sounds = { "Menu", "Gameplay", "Coin", "Snowball", "Record", "CoinProgress", "Prize" };
		audio.Sources = new AudioSource[sounds.Length];
		for (int i = 0; i < sounds.Length; i++)
		{
			audio.Sources[i] = Add<AudioSource>(sounds[i], audio.transform);
			audio.Sources[i].clip = new AudioClip(sounds[i]);
		}

		BuildWorld(characters[0]);
		BuildWindows(characters);

		UI_Manager hud = Add<UI_Manager>("UI_Manager", null);
		hud.HUD = new GameObject("HUD");
		hud.HUD.transform.parent = hud.transform;
		hud.FreezeLabel = Add<UILabel>("FreezeLabel", hud.HUD.transform);
		hud.SandLabel = Add<UILabel>("SandLabel", hud.HUD.transform);
		hud.ShieldLabel = Add<UILabel>("ShieldLabel", hud.HUD.transform);
		// Each power-up button is a child of HUD named after its method, so "tap UseShield" finds
		// it while HUD and its collider are active.
		Buttons(hud, hud.HUD.transform, "UseFreeze", "UseSandClock", "UseShield");
	}

	static void BuildWorld(Sprite defaultCharacter)
	{
		EntityManager entities = Add<EntityManager>("EntityManager", null);
		World = Add<WorldGenerator>("WorldGenerator", null);
		World.mL_AllSprites.Add(Blank("door", 120, 40));
		World.mA_WallSprites = new Sprite[10];
		World.mA_FloorSprites = new Sprite[10];
		for (int i = 0; i < 10; i++)
		{
			World.mA_WallSprites[i] = Blank("walls_" + i, 640, 1136);
			World.mA_FloorSprites[i] = Blank("floor_" + i, 640, 1136);
		}
		World.mA_DecorationSprites = new Sprite[8];
		for (int i = 0; i < 8; i++)
			World.mA_DecorationSprites[i] = Blank("decoration_" + i, 80, 80);

		string[] walls = { "Wall_Top", "Wall_Right", "Wall_Bottom", "Wall_Left" };
		World.mA_WallColliders = new BoxCollider2D[4];
		for (int i = 0; i < 4; i++)
			World.mA_WallColliders[i] = Add<BoxCollider2D>(walls[i], World.transform);
		World.Hidder_Upward = new GameObject("Hidder_Upward");
		World.Hidder_Downward = new GameObject("Hidder_Downward");
		World.Hidder_Left = new GameObject("Hidder_Left");
		World.Hidder_Right = new GameObject("Hidder_Right");

		// The initial room stays at the origin, in view; the four others sit 50 units right, far
		// past the view's half-width of about 2.82.
		World.mC_InitialRoom = Room("InitialRoom");
		World.mA_Rooms = new RoomInfo[4];
		for (int i = 0; i < 4; i++)
		{
			World.mA_Rooms[i] = Room("Room_" + i);
			World.mA_Rooms[i].transform.position = Vector3.right * 50f;
		}

		World.mC_Lava = Add<LavaBehaviour>("Lava", null);
		World.mC_Lava.gameObject.AddComponent<SpriteRenderer>().sprite = Blank("lava", 640, 200);
		// IngameManager.ResetWorld puts the lava and the coin back at these same points, so a
		// fresh build and a reset start alike; Show reports the lava's distance as the length of
		// this position, 20.0 at first.
		World.mC_Lava.transform.position = Vector3.left * 20f;
		World.mC_Coins = Add<Coin>("Coin", null);
		World.mC_Coins.myAnimator = Add<Animator>("CoinSprite", World.mC_Coins.transform);
		World.mC_Coins.transform.position = Vector3.up * 50f;

		// One pool for each corridor obstacle, named by its key.
		string[] obstacles = { "IceBlock", "Snowball" };
		// Each obstacle prefab sits under the inactive prefabs parent and is shared by
		// mA_LargeRoomObstacles and a pool of the same name with one item preloaded; mS_EntityKey
		// repeats that name, and Show prints it.
		World.mA_LargeRoomObstacles = new ObstacleHandler[obstacles.Length];
		for (int i = 0; i < obstacles.Length; i++)
		{
			ObstacleHandler obstacle = Add<ObstacleHandler>(obstacles[i], prefabs);
			obstacle.mS_EntityKey = obstacles[i];
			obstacle.myTweenPosition = obstacle.gameObject.AddComponent<TweenPosition>();
			obstacle.myTweenPosition.duration = 0.5f;
			obstacle.gameObject.AddComponent<SpriteRenderer>().sprite = Blank(obstacles[i], 100, 100);
			World.mA_LargeRoomObstacles[i] = obstacle;
			EntityObject pool = new EntityObject();
			pool.Prefab = obstacle.gameObject;
			pool.name = obstacles[i];
			pool.PreloadedItems = 1;
			entities.m_PoolsPrefabs.Add(pool);
		}

		IngameManager ingame = Add<IngameManager>("IngameManager", null);
		ingame.worldGenerator = World;
		ingame.mC_DefaultSprite = defaultCharacter;
		PlayerController player = Add<PlayerController>("Player", null);
		player.myRenderer = player.gameObject.AddComponent<SpriteRenderer>();
		player.myRenderer.sprite = defaultCharacter;
		// The Animator is added directly, not through Add, so no second SpriteRenderer is made:
		// myRenderer is the player's own, and Initialize later swaps its sprite for
		// mC_CurrentSprite when one is set.
		player.myAnimator = player.gameObject.AddComponent<Animator>();
		ingame.playerController = player;
	}

	static RoomInfo Room(string name)
	{
		RoomInfo room = Add<RoomInfo>(name, null);
		room.myTween = room.gameObject.AddComponent<TweenPosition>();
		room.myTween.duration = 0.5f;
		room.WallsSprite = Add<SpriteRenderer>("Walls", room.transform);
		room.FloorSprite = Add<SpriteRenderer>("Floor", room.transform);
		room.WallsSprite.sprite = World.mA_WallSprites[0];
		room.FloorSprite.sprite = World.mA_FloorSprites[0];
		room.mA_Decorations = new SpriteRenderer[4];
		string[] corners = { "TopRight", "TopLeft", "BotRight", "BotLeft" };
		for (int i = 0; i < 4; i++)
			room.mA_Decorations[i] = Add<SpriteRenderer>(corners[i], room.transform);

		// The doors sit at the view's edges: half the height up and down, half the width aside.
		float halfHeight = 5f;
		// With the 640 by 1136 screen, halfWidth is 5 * 640 / 1136, about 2.82, so the east and
		// west doors sit on the view's side edges.
		float halfWidth = halfHeight * Screen.width / Screen.height;
		// Ordered north, east, south, west to match DIRECTION, which names the doors below and is
		// the index Show walks.
		Vector3[] doorPlaces = { Vector3.up * halfHeight, Vector3.right * halfWidth, Vector3.down * halfHeight, Vector3.left * halfWidth };
		room.mA_Doors = new Animator[4];
		for (int i = 0; i < 4; i++)
		{
			// Add gives each door Animator a blank SpriteRenderer named after the door; Show
			// reports a door as wall when its object is inactive.
			room.mA_Doors[i] = Add<Animator>("Door_" + (DIRECTION)i, room.transform);
			room.mA_Doors[i].transform.localPosition = doorPlaces[i];
		}
		room.NorthPosition = new GameObject("NorthPosition").transform;
		room.NorthPosition.parent = room.transform;
		room.NorthPosition.localPosition = doorPlaces[0];
		room.SouthPosition = new GameObject("SouthPosition").transform;
		room.SouthPosition.parent = room.transform;
		room.SouthPosition.localPosition = doorPlaces[2];
		return room;
	}

	static void BuildWindows(Sprite[] characters)
	{
		WindowManager windows = Add<WindowManager>("WindowManager", null);
		Transform ui = windows.transform;

		MainMenuWindow main = Add<MainMenuWindow>("MainMenuWindow", ui);
		main.myWindowType = WINDOWSTYPES.MAIN_MENU;
		// Index i of this array is paired with menuButtons[i] below; the side buttons slide in
		// from x = -5 and 5, outside the view, to x = -1 and 1.
		main.ButtonsLeTween = new LeTweensBase[] {
			Scaled("PlayButton", main.transform, Vector3.one),
			Slide("OptionsButton", main.transform, new Vector3(-5f, -2f, 0f), new Vector3(-1f, -2f, 0f)),
			Slide("ShopButton", main.transform, new Vector3(5f, -2f, 0f), new Vector3(1f, -2f, 0f))
		};
		string[] menuButtons = { "PlayGame", "OpenOptions", "OpenCharSelection" };
		for (int i = 0; i < menuButtons.Length; i++)
			Button(main.ButtonsLeTween[i].gameObject, main, menuButtons[i]);
		main.PlayButton = main.ButtonsLeTween[0].gameObject.AddComponent<SwapButton>();
		main.PlayButton.myTweener = main.PlayButton.gameObject.AddComponent<TweenScale>();
		main.PlayButton.myTweener.duration = 0.1f;
		main.RemoveAdsTween = Add<TweenPosition>("RemoveAdsButton", main.transform);
		// Rises from y = -7, below the view's bottom edge at -5, to -4.
		main.RemoveAdsTween.from = new Vector3(0f, -7f, 0f);
		main.RemoveAdsTween.to = new Vector3(0f, -4f, 0f);
		Fill(main);

		OptionsWindow options = Add<OptionsWindow>("OptionsWindow", ui);
		options.myWindowType = WINDOWSTYPES.OPTIONS;
		options.MusicButton = Add<UISprite>("MusicButton", options.transform);
		options.Music = Button(options.MusicButton.gameObject, options, "TurnMusic");
		options.SoundsButton = Add<UISprite>("SoundsButton", options.transform);
		options.Sound = Button(options.SoundsButton.gameObject, options, "TurnSounds");
		Fill(options);
		// BackButtonTween is created by Fill, so its button can only be wired after the Fill call.
		Button(options.BackButtonTween.gameObject, options, "StartHiding");

		ShopWindow shop = Add<ShopWindow>("ShopWindow", ui);
		shop.myWindowType = WINDOWSTYPES.SHOP;
		Fill(shop);
		Buttons(shop, shop.transform, "BuyPowerUpPack", "RemoveAds", "BuyAllChars", "WomboCombo", "RestorePurchases", "Close");

		PickCharacter_Window pick = Add<PickCharacter_Window>("PickCharacter_Window", ui);
		pick.myWindowType = WINDOWSTYPES.PICK_CHARACTER;
		// Same order as CONSTANTS.CHAR_UNLOCK_KEYS; Show names the strip entry by indexing this
		// array with mI_CharIndex.
		pick.mA_AllCharactersSprites = characters;
		pick.ScrollTween = Add<TweenPosition>("ScrollParentObj", pick.transform);
		pick.ScrollTween.duration = 0.2f;
		pick.ScrollParentObj = pick.ScrollTween.transform;
		PickPlayerInfo entry = Add<PickPlayerInfo>("CharacterEntry", prefabs);
		entry.myAnimator = Add<Animator>("Character", entry.transform);
		pick.ScrollBaseObj = entry.gameObject;
		pick.myInput = Add<ScrollCharactersINPUT>("ScrollInput", pick.transform);
		pick.PickButton = Add<UISprite>("PickButton", pick.transform);
		pick.PickButtonButton = Button(pick.PickButton.gameObject, pick, "PickPlayer");
		Fill(pick);
		Buttons(pick, pick.transform, "UnlockAll", "Close");
		pick.PickButton.spriteName = "play_button";
		windows.AllCharactersWindow = pick;

		GameOverWindow over = Add<GameOverWindow>("GameOverWindow", ui);
		over.myWindowType = WINDOWSTYPES.GAME_OVER;
		over.mT_GiftScale = Add<TweenScale>("GiftPanel", over.transform);
		over.mT_GiftScale2 = Add<TweenScale>("VideoPanel", over.transform);
		// Both panels scale from zero to full size in 0.3 seconds through Scaled.
		over.GiftLeTween = Scaled(over.mT_GiftScale, Vector3.one);
		over.GiftLeTween2 = Scaled(over.mT_GiftScale2, Vector3.one);
		// Replay and store slide in from x = -5 and 5 to -1.5 and 1.5; the character button rises
		// from y = -8 to -3.
		over.mT_ButtonsTween = new LeTweensBase[] {
			Slide("ReplayButton", over.transform, new Vector3(-5f, -3f, 0f), new Vector3(-1.5f, -3f, 0f)),
			Slide("PickCharacterButton", over.transform, new Vector3(0f, -8f, 0f), new Vector3(0f, -3f, 0f)),
			Slide("StoreButton", over.transform, new Vector3(5f, -3f, 0f), new Vector3(1.5f, -3f, 0f))
		};
		over.mT_CharArea = Add<TweenScale>("CharArea", over.transform);
		over.mT_CharArea.from = Vector3.one * 1.2f;
		over.mT_CharArea.duration = 0.2f;
		// The gift panel gets its collider here, so Button below finds one and adds no second.
		over.mC_GiftCollider = over.mT_GiftScale.gameObject.AddComponent<BoxCollider>();
		// Button passes this field's value as the PlayVideo argument, and Commands reads it back
		// as text, so "tap PlayVideo Life" reaches the life button.
		over.lifeReward = VideoRewardType.Life;
		Fill(over);
		Button(over.mT_GiftScale.gameObject, over, "TakePromo");
		Button(Child("LifeButton", over.mT_GiftScale.transform).gameObject, over, "PlayVideo", "lifeReward");
		// The two PlayVideo buttons differ only in their argument field, which is how Tap tells
		// them apart.
		Button(over.mT_GiftScale2.gameObject, over, "PlayVideo", "coinReward");
		// NewCharCollider, mT_CoinsFill, MaxPosition, mUI_UnlockButton and the two LeTweensBase
		// tweens below are not set by hand, so these lines rely on Fill having made them.
		Button(over.NewCharCollider.gameObject, over, "UnlockNewChar");
		string[] overButtons = { "Replay", "OpenCharacterPick", "OpenStore" };
		for (int i = 0; i < overButtons.Length; i++)
			Button(over.mT_ButtonsTween[i].gameObject, over, overButtons[i]);
		// The coins fill starts at local x = -1 and MaxPosition sits at x = 1.
		over.mT_CoinsFill.transform.localPosition = Vector3.left;
		over.MaxPosition.localPosition = Vector3.right;
		over.mUI_UnlockButton.spriteName = "progress_bar_button_empty";
		// The tween callbacks the scene wires.
		over.ScoreLeTween.mT_Scale.AddOnFinished(new EventDelegate(over, "ScoreBounce"));
		over.CoinsScaleTween.mT_Scale.AddOnFinished(new EventDelegate(over, "EndCoinsScale"));
		over.mT_CoinsFill.AddOnFinished(new EventDelegate(over, "EndCoinsFill"));
		over.mT_GiftScale2.AddOnFinished(new EventDelegate(over, "EndGiftTweens"));
		over.mT_ButtonsTween[2].mT_Position.AddOnFinished(new EventDelegate(over, "EndAllTweens"));

		UnlockedCharWindow unlocked = Add<UnlockedCharWindow>("UnlockedCharWindow", ui);
		unlocked.myWindowType = WINDOWSTYPES.UNLOCKED;
		Fill(unlocked);
		Buttons(unlocked, unlocked.transform, "ReplayGame");

		TutorialManager tutorial = Add<TutorialManager>("TutorialWindow", ui);
		tutorial.myWindowType = WINDOWSTYPES.TUTORIAL;
		Fill(tutorial);

		// Show lists the open windows in this array's order, by myWindowType.
		windows.Windows = new WindowBase[] { main, options, shop, pick, over, unlocked, tutorial };
	}

	#region Building helpers
	/// <summary>
	/// A new GameObject holding T. An Animator gets its SpriteRenderer beside it, a colour or fill
	/// tween its UISprite, as the scripts read them with GetComponent.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return (T)Add(typeof(T), name, parent);
	}

	static Component Add(Type type, string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		if (type == typeof(Animator))
			go.AddComponent<SpriteRenderer>().sprite = Blank(name, 64, 64);
		if (type == typeof(TweenColor) || type == typeof(TweenFill))
			go.AddComponent<UISprite>();
		return go.AddComponent(type);
	}

	/// <summary>
	/// Gives each still-empty component, GameObject or Transform field of a script its own child
	/// object, as the scene holds one for each.
	/// </summary>
	static void Fill(Component script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// A field already holding an engine object is kept; fields of other kinds read as null
			// here but then match no branch below.
			if (field.GetValue(script) as UnityEngine.Object != null)
				continue;
			if (type == typeof(GameObject))
				field.SetValue(script, Child(field.Name, script.transform).gameObject);
			else if (type == typeof(Transform))
				field.SetValue(script, Child(field.Name, script.transform));
			else if (type == typeof(LeTweensBase))
				field.SetValue(script, Scaled(field.Name, script.transform, Vector3.one));
			// The game's own scripts are set by name: only the engine's and NGUI's parts are made here.
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly != typeof(GameManager).Assembly)
				field.SetValue(script, Add(type, field.Name, script.transform));
		}
	}

	static Transform Child(string name, Transform parent)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	/// <summary>
	/// Makes go a button, as NGUI's are: a collider (unless it has one) and a UIButton whose onClick
	/// calls the target's method, with the value of the target's field as its argument when given.
	/// </summary>
	static UIButton Button(GameObject go, MonoBehaviour target, string method, string field = null)
	{
		// A collider already there, like the gift panel's, is reused; Commands.CanHit needs an
		// enabled one to press the button.
		if (go.GetComponent<Collider>() == null)
			go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		EventDelegate click = new EventDelegate(target, method);
		if (field != null)
			click.parameters = new EventDelegate.Parameter[] { new EventDelegate.Parameter(target, field) };
		button.onClick.Add(click);
		return button;
	}

	/// <summary>
	/// A button under parent for each method, named after it.
	/// </summary>
	static void Buttons(MonoBehaviour target, Transform parent, params string[] methods)
	{
		foreach (string method in methods)
			Button(Child(method, parent).gameObject, target, method);
	}

	/// <summary>
	/// A menu element that scales in from nothing to its size.
	/// </summary>
	static LeTweensBase Scaled(string name, Transform parent, Vector3 size)
	{
		return Scaled(Add<TweenScale>(name, parent), size);
	}

	static LeTweensBase Scaled(TweenScale scale, Vector3 size)
	{
		LeTweensBase element = scale.gameObject.AddComponent<LeTweensBase>();
		scale.from = Vector3.zero;
		scale.to = size;
		scale.duration = 0.3f;
		element.mT_Scale = scale;
		return element;
	}

	/// <summary>
	/// A menu element that slides between a hidden and a shown place.
	/// </summary>
	static LeTweensBase Slide(string name, Transform parent, Vector3 hidden, Vector3 shown)
	{
		LeTweensBase element = Add<LeTweensBase>(name, parent);
		element.mT_Position = element.gameObject.AddComponent<TweenPosition>();
		element.mT_Position.duration = 0.3f;
		// Index 0 is the hidden place and 1 the shown one; the element starts at the hidden place.
		element.PositionsPoins = new Vector3[] { hidden, shown };
		element.transform.position = hidden;
		return element;
	}

	static Sprite Blank(string name, int width, int height)
	{
		// The rect covers the whole texture and the pivot is its centre; at the default 100 pixels
		// per unit a 640 by 1136 wall sprite is 6.4 by 11.36 units, which CalculateResolution
		// scales by about 0.88 on both axes to fill the 5.63 by 10 view.
		Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}
	#endregion
}
