using UnityEngine;

/// <summary>
/// The run: starts and resets it, turns swipes into room changes, keeps score and coins, runs the
/// power-ups and ends the run when the player dies.
/// </summary>
public class IngameManager : Singleton<IngameManager>
{
	public Sprite mC_CurrentSprite, mC_DefaultSprite;
	public PlayerController playerController;
	public WorldGenerator worldGenerator;

	public int mI_Score, mI_HighScore, mI_PrevMoney, mI_Coins;

	public bool mB_isPlaying;
	public bool mB_Paused;
	// True while the rooms slide after a door was taken.
	public bool mB_ChangingRoom;

	public bool mB_DoingPowerUp, mB_DoingFreezePowerUp, mB_DoingShieldPowerUp;

	public DIRECTION previousDirection;

	protected IngameManager() { }

	/// <summary>
	/// The lava and the obstacles move only while this is true.
	/// </summary>
	public bool IsRunning
	{
		get { return mB_isPlaying && !mB_Paused && !mB_ChangingRoom; }
	}

	public void Initialize()
	{
		GameManager gm = Singleton<GameManager>.GetInstance();
		mI_Score = 0;
		mI_Coins = gm.mI_Money;
		mI_HighScore = gm.mI_HighScore;
		mI_PrevMoney = mI_Coins;
		mB_Paused = false;
		mB_ChangingRoom = false;
		ClearPowerUps();

		Sprite sprite = mC_CurrentSprite != null ? mC_CurrentSprite : mC_DefaultSprite;
		playerController.myRenderer.sprite = sprite;
		playerController.myRenderer.material.mainTexture = sprite.texture;
		playerController.RevivePlayer();

		Singleton<SwapAudio>.GetInstance().Stop("Menu");
		Singleton<SwapAudio>.GetInstance().Play("Gameplay", true);
		Singleton<UI_Manager>.GetInstance().SetState(true);

		// The tutorial starts from step 0 in each run; a continue keeps the step the run had reached.
		TutorialManager.TutorialStep = 0;
		worldGenerator.Initialize();
		mB_isPlaying = true;
		// The initial room's north door opens at once.
		worldGenerator.StartDoorOpening();
	}

	public void ResetWorld()
	{
		CancelInvoke();
		worldGenerator.CancelInvoke("ResumeLavaMovement");
		worldGenerator.mC_Lava.StopMovement();
		worldGenerator.mC_Lava.transform.position = Vector3.left * 20f;

		foreach (RoomInfo room in worldGenerator.mA_Rooms)
		{
			room.SetState(StateTween.EXIT);
		}
		worldGenerator.mC_InitialRoom.SetState(StateTween.EXIT);

		worldGenerator.mC_Coins.transform.parent = null;
		worldGenerator.mC_Coins.transform.position = Vector3.up * 50f;

		if (worldGenerator.mC_ActiveHandler != null)
		{
			worldGenerator.mC_ActiveHandler.Despawn();
			worldGenerator.mC_ActiveHandler = null;
		}

		ClearPowerUps();
		playerController.RevivePlayer();
		mB_isPlaying = false;
		mB_Paused = false;
		mB_ChangingRoom = false;
		WorldGenerator.OPENING_DOORS = false;
	}

	public void AddMoney(int amount)
	{
		mI_Coins += amount;
		Singleton<GameManager>.GetInstance().UpdateMoney(mI_Coins);
	}

	public void SpendMoney(int amount)
	{
		mI_Coins -= amount;
		Singleton<GameManager>.GetInstance().UpdateMoney(mI_Coins);
	}

	public void ClearPowerUps()
	{
		mB_DoingPowerUp = false;
		mB_DoingFreezePowerUp = false;
		mB_DoingShieldPowerUp = false;
		worldGenerator.mC_Lava.mF_SpeedMultiplier = 1f;
	}

	/// <summary>
	/// Play on in the same room after a life was given: the lava starts again behind the player and
	/// the doors already open stay open.
	/// </summary>
	public void ContinueGame()
	{
		mB_isPlaying = true;
		mB_Paused = false;
		Singleton<SwapAudio>.GetInstance().Stop("Menu");
		Singleton<SwapAudio>.GetInstance().Play("Gameplay", true);
		Singleton<UI_Manager>.GetInstance().SetState(true);
		if (TutorialManager.doingTutorial)
		{
			Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.TUTORIAL);
		}
		worldGenerator.StartRoomBehaviour();
		worldGenerator.StartDoorOpening();
	}

	public void PauseGame()
	{
		mB_Paused = true;
	}

	public void StoreResume()
	{
		mB_Paused = false;
	}

	#region Power-ups
	public void ActivateFreeze()
	{
		mB_DoingPowerUp = true;
		mB_DoingFreezePowerUp = true;
		worldGenerator.FreezeLava();
	}

	public void ActivateSandClock()
	{
		mB_DoingPowerUp = true;
		worldGenerator.mC_Lava.mF_SpeedMultiplier = 0.5f;
	}

	public void ActivateShield()
	{
		mB_DoingPowerUp = true;
		mB_DoingShieldPowerUp = true;
	}
	#endregion

	/// <summary>
	/// Scales each room's walls and floor to the camera view, as GameManager does with the splash.
	/// </summary>
	public void CalculateResolution()
	{
		float screenHeight = Camera.main.orthographicSize * 2f;
		float screenWidth = screenHeight / Screen.height * Screen.width;
		Vector2 view = new Vector2(screenWidth, screenHeight);

		FitToView(worldGenerator.mC_InitialRoom.WallsSprite, view);
		FitToView(worldGenerator.mC_InitialRoom.FloorSprite, view);
		foreach (RoomInfo room in worldGenerator.mA_Rooms)
		{
			FitToView(room.WallsSprite, view);
			FitToView(room.FloorSprite, view);
		}
	}

	void FitToView(SpriteRenderer renderer, Vector2 view)
	{
		if (renderer.sprite == null) return;
		Vector3 size = renderer.sprite.bounds.size;
		renderer.transform.localScale = new Vector3(view.x / size.x, view.y / size.y, 1f);
	}

	/// <summary>
	/// Called by the PlayerController. Only an open door leads anywhere: a trap kills, the real door
	/// slides the next room in.
	/// </summary>
	public void Swipe(DIRECTION dir)
	{
		if (!mB_isPlaying || !WorldGenerator.OPENING_DOORS || mB_Paused || mB_ChangingRoom)
		{
			return;
		}

		RoomInfo room = worldGenerator.currentRoom;
		if (!room.IsDoorOpen(dir))
		{
			return;
		}
		if (room.IsDoorTrap(dir))
		{
			KillPlayer();
			return;
		}

		previousDirection = dir;
		mI_Score++;
		// The step rises before the next room is built, as TutorialRoom reads it.
		if (TutorialManager.doingTutorial)
		{
			TutorialManager.NextStep();
		}
		mB_ChangingRoom = true;
		worldGenerator.NextRoom(worldGenerator.mI_RoomIt);
	}

	void Update()
	{
		// Once the new room has slid in, its behaviour starts.
		if (mB_ChangingRoom && !worldGenerator.currentRoom.myTween.enabled)
		{
			mB_ChangingRoom = false;
			worldGenerator.TurnHidders(true);
			worldGenerator.TurnWallsColliders(true);
			worldGenerator.StartRoomBehaviour();
			worldGenerator.StartDoorOpening();
		}
	}

	/// <summary>
	/// A trap, the lava or an obstacle got the player. A shield going takes the hit instead, once.
	/// </summary>
	public void KillPlayer()
	{
		if (!mB_isPlaying)
		{
			return;
		}
		if (mB_DoingShieldPowerUp)
		{
			mB_DoingShieldPowerUp = false;
			return;
		}

		mB_isPlaying = false;
		worldGenerator.mC_Lava.StopMovement();
		playerController.Die();
		Singleton<UI_Manager>.GetInstance().SetState(false);
		// The tutorial window closes with the run; a replay shows it again from step 0, a continue at
		// the step the run had reached.
		Singleton<WindowManager>.GetInstance().HideWindow(WINDOWSTYPES.TUTORIAL);
		Invoke("ShowGameOver", 1f);
	}

	void ShowGameOver()
	{
		Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.GAME_OVER);
	}
}
