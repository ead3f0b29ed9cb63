/*
 * Builds an endless run of rooms by recycling a fixed pool of RoomInfo objects. Initialize places
 * the starting room and prepares the next one. After that, each NextRoom call makes the prepared
 * room current and prepares the following one through GenerateNextRoom. GenerateNextRoom chooses a
 * door layout: tutorial, a regular room with one real door and two traps, or the segments of a
 * large room. Shared counters carry state from room to room. mB_RoomBgState switches between two
 * themes every mI_RoomBgMax rooms, and the large-room fields track progress through a
 * multi-segment room. CalculatePositions must run before any room is placed, because rooms are
 * offset by the thresholds it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WorldGenerator : MonoBehaviour
{
	/// <summary>
	/// Only index 0 is read in this class; it is the sprite for every visible door.
	/// </summary>
	public List<Sprite> mL_AllSprites = new List<Sprite>();
	/// <summary>
	/// Incremented only when a non-large room or the first segment of a large room is generated.
	/// All segments of one large room therefore share an id, which NextRoom compares before
	/// clearing power-ups.
	/// </summary>
	private int mI_RoomId = -1;
	public bool mB_PositionsCalculated = false;
	public BoxCollider2D[] mA_WallColliders;
	public RoomInfo mC_InitialRoom;
	/// <summary>
	/// Pool slot counter: GenerateNextRoom uses it modulo mA_Rooms.Length, and NextRoom overwrites
	/// it with its argument.
	/// </summary>
	public int mI_RoomIt = 0;
	public RoomInfo[] mA_Rooms;
	public RoomInfo currentRoom, nextRoom;
	public LavaBehaviour mC_Lava;

	/// <summary>
	/// Rooms entered since the coin was last placed; the coin moves when this reaches
	/// mI_CointRange.
	/// </summary>
	private int mI_CoinIT = 0;
	/// <summary>
	/// Initialize replaces this start value with 4, and each coin placement picks a new range of 3
	/// to 5.
	/// </summary>
	private int mI_CointRange = 10;
	public Coin mC_Coins;

	public ObstacleHandler[] mA_LargeRoomObstacles;
	public ObstacleHandler mC_PickedObstacle;
	/// <summary>
	/// Obstacle spawned into the room being entered; NextRoom despawns it before spawning the next
	/// one.
	/// </summary>
	public ObstacleHandler mC_ActiveHandler;

	public Sprite[] mA_DecorationSprites;

	/// <summary>
	/// Set by CalculatePositions; the vertical offset between neighbouring rooms.
	/// </summary>
	public static float y_Threshold;

	// Per-room-block
	public bool mB_RoomBgState = true;
	/// <summary>
	/// Rooms generated under the current theme; reaching mI_RoomBgMax flips mB_RoomBgState.
	/// </summary>
	public int mI_RoomBgIt = 0;
	public int mI_RoomBgMax = 10;
	/// <summary>
	/// Rebuilt on every generation and passed to RoomInfo.Initialize in north, east, south, west
	/// order.
	/// </summary>
	private DoorSequence NorthSeq;
	private DoorSequence EastSeq;
	private DoorSequence SouthSeq;
	private DoorSequence WestSeq;

	public GameObject Hidder_Upward, Hidder_Downward, Hidder_Left, Hidder_Right;

	// LARGE ROOM
	public bool mB_IsLargeRoom = false;
	/// <summary>
	/// mI_LargeRoomIt counts segments from 0; the large room ends on the segment where it equals
	/// mI_LargeRoomLenght.
	/// </summary>
	public int mI_LargeRoomLenght, mI_LargeRoomIt;
	public Sprite[] mA_WallSprites, mA_FloorSprites;
	DIRECTION largeRoomInitialDirection;

	/// <summary>
	/// Set by CalculatePositions; the horizontal offset between neighbouring rooms.
	/// </summary>
	public static float x_Threshold = 0;

	/// <summary>
	/// Places the screen-edge wall colliders and hiders, and derives the room offsets from the main
	/// camera.
	/// </summary>
	void CalculatePositions()
	{
		// Viewport 1.5 is one full viewport beyond the centre. With the camera at the origin, each
		// threshold is the screen size in world units.
		Vector3 treshold = Camera.main.ViewportToWorldPoint(new Vector3(1.5f, 1.5f, 0f));
		x_Threshold = treshold.x;
		y_Threshold = treshold.y;
		Debug.Log("xTreshold=" + x_Threshold);
		Debug.Log("yTreshold=" + y_Threshold);



		Vector3 upPosition = mC_InitialRoom.NorthPosition.position;
		Vector3 downPosition = mC_InitialRoom.SouthPosition.position;
		int it = 0;
		// Relies on mA_WallColliders being ordered top, right, bottom, left. A fifth or later
		// collider keeps Vector3.zero and is moved to the origin.
		foreach (Collider2D mC_wallCollider in mA_WallColliders)
		{
			Vector3 mV_position = Vector3.zero;
			// Set Wall 
			if (it == 0)
			{
				// The top wall goes 0.05 viewport above the initial room's north point and its
				// hider 0.1 above, so the hider lies just outside the wall.
				mV_position = Camera.main.WorldToViewportPoint(upPosition);
				mV_position.y = mV_position.y + 0.1f;
				mV_position = Camera.main.ViewportToWorldPoint(mV_position);

				Hidder_Upward.transform.position = mV_position;

				mV_position = Camera.main.WorldToViewportPoint(upPosition);
				mV_position.y = mV_position.y + 0.05f;
				mV_position = Camera.main.ViewportToWorldPoint(mV_position);
			}
			else if (it == 1)
			{
				// The right wall sits just past the screen edge at viewport x 1.05, and the hider
				// a further 0.05 out at 1.10.
				Vector3 mV_viewport = new Vector3(1.05f, 0.5f, 0f);
				mV_position = Camera.main.ViewportToWorldPoint(mV_viewport);

				mV_viewport.x = mV_viewport.x + 0.05f;
				Hidder_Right.transform.position = Camera.main.ViewportToWorldPoint(mV_viewport);
			}
			else if (it == 2)
			{
				mV_position = Camera.main.WorldToViewportPoint(downPosition);
				mV_position.y = mV_position.y - 0.1f;
				mV_position = Camera.main.ViewportToWorldPoint(mV_position);

				Hidder_Downward.transform.position = mV_position;

				mV_position = Camera.main.WorldToViewportPoint(downPosition);
				mV_position.y = mV_position.y - 0.05f;
				mV_position = Camera.main.ViewportToWorldPoint(mV_position);
			}
			else if (it == 3)
			{
				Vector3 mV_viewport = new Vector3(-0.05f, 0.5f, 0f);
				mV_position = Camera.main.ViewportToWorldPoint(mV_viewport);

				mV_viewport.x = mV_viewport.x - 0.05f;
				Hidder_Left.transform.position = Camera.main.ViewportToWorldPoint(mV_viewport);
			}
			mC_wallCollider.transform.position = mV_position;
			it++;
		}
		// Keeps Initialize from recomputing positions on later restarts.
		mB_PositionsCalculated = true;
	}

	/// <summary>
	/// Resets the run. It sets the initial room at the origin with only a north door, then
	/// generates the first room to the north.
	/// </summary>
	public void Initialize()
	{
		mI_RoomIt = 0;

		mB_RoomBgState = true;
		mI_RoomBgIt = 0;
		mI_RoomBgMax = 10;


		// Must precede GenerateNextRoom, which offsets the next room by x_Threshold and
		// y_Threshold.
		if (!mB_PositionsCalculated) CalculatePositions();
		mI_RoomId = 0;
		NorthSeq = new DoorSequence();
		EastSeq = new DoorSequence();
		SouthSeq = new DoorSequence();
		WestSeq = new DoorSequence();

		NorthSeq.mC_doorSprite = mL_AllSprites[0];
		NorthSeq.mF_OpenTimer = -1f;
		NorthSeq.mB_Active = true;
		NorthSeq.mS_DoorKey = "WorkshopDoor";

		EastSeq.mC_doorSprite = null;
		EastSeq.mF_OpenTimer = 0f;
		EastSeq.mB_Active = false;

		SouthSeq.mC_doorSprite = null;
		SouthSeq.mF_OpenTimer = 0f;
		SouthSeq.mB_Active = false;

		WestSeq.mC_doorSprite = null;
		WestSeq.mF_OpenTimer = 0f;
		WestSeq.mB_Active = false;

		// Parks the lava 20 units left of the starting room until StartRoomBehaviour initializes
		// it.
		mC_Lava.transform.position = Vector3.left * 20f;
		mC_InitialRoom.WallsSprite.color = Color.white;
		mC_InitialRoom.mB_IsInitialRoom = true;
		mC_InitialRoom.SetState(StateTween.ENTER);
		mC_InitialRoom.transform.position = Vector3.zero;
		mC_InitialRoom.Initialize(NorthSeq, EastSeq, SouthSeq, WestSeq, Vector3.zero);
		mC_InitialRoom.FinishTween();
		// Index 5 is the first sprite of the theme that mB_RoomBgState true selects, matching the
		// state set above.
		mC_InitialRoom.SetRoomSprites(mA_WallSprites[5], mA_FloorSprites[5]);
		mC_InitialRoom.SetRoomOrientation(Vector3.zero);

		mB_IsLargeRoom = false;

		// if there is a handler active drop it
		if (mC_ActiveHandler != null)
		{
			// Only drops the reference; the handler is not despawned here.
			mC_ActiveHandler = null;
		}

		mI_CoinIT = 0;
		// The first coin appears after 4 rooms; later ranges come from NextRoom.
		mI_CointRange = 4;

		currentRoom = mC_InitialRoom;
		currentRoom.mI_CurrentRoomId = mI_RoomId;

		if (GameManager.ShowTutorial)
		{
			Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.TUTORIAL);
		}
		// North, because the north door is the only active door of the initial room.
		GenerateNextRoom(DIRECTION.NORTH);
	}

	// Whether the lava was moving when the freeze began: only then does it move again.
	bool mB_LavaWasMoving;

	/// <summary>
	/// Stops the lava for 2 seconds. Invoke finds ResumeLavaMovement by its string name, so
	/// renaming that method silently breaks the resume.
	/// </summary>
	public void FreezeLava()
	{
		mB_LavaWasMoving = mC_Lava.mB_Moving;
		mC_Lava.StopMovement();

		Invoke("ResumeLavaMovement", 2f);
	}

	void ResumeLavaMovement()
	{
		if (mB_LavaWasMoving)
		{
			mC_Lava.ResumeMovement();
		}
	}

	// To show explanation on how to play in first minute/room
	List<DoorCreationStruct> TutorialRoom()
	{
		int mI_Step = TutorialManager.TutorialStep;
		List<DoorCreationStruct> list = new List<DoorCreationStruct>();

		mB_IsLargeRoom = false;

		// Step 0: the real door is east. Step 1: south. Step 2: west. The tutorial always uses
		// Workshop door keys, whatever the current theme.
		if (mI_Step == 0)
		{
			DoorCreationStruct mSt_right = new DoorCreationStruct();

			mSt_right.myDirection = DIRECTION.EAST;
			mSt_right.mySequence.mB_Active = true;
			mSt_right.mySequence.mB_IsTrap = false;
			mSt_right.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_right.mySequence.mF_OpenTimer = 1f;
			mSt_right.mySequence.mS_DoorKey = "WorkshopDoor";

			DoorCreationStruct mSt_up = new DoorCreationStruct();

			mSt_up.myDirection = DIRECTION.NORTH;
			mSt_up.mySequence.mB_Active = true;
			mSt_up.mySequence.mB_IsTrap = true;
			mSt_up.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_up.mySequence.mF_OpenTimer = 1f;
			mSt_up.mySequence.mS_DoorKey = "WorkshopFake_Door";

			DoorCreationStruct mSt_left = new DoorCreationStruct();

			mSt_left.myDirection = DIRECTION.WEST;
			mSt_left.mySequence.mB_Active = true;
			mSt_left.mySequence.mB_IsTrap = true;
			mSt_left.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_left.mySequence.mF_OpenTimer = 1f;
			mSt_left.mySequence.mS_DoorKey = "WorkshopFake_Door";

			list.Add(mSt_right);
			list.Add(mSt_up);
			list.Add(mSt_left);
		}
		else if (mI_Step == 1)
		{
			DoorCreationStruct mSt_right = new DoorCreationStruct();

			mSt_right.myDirection = DIRECTION.EAST;
			mSt_right.mySequence.mB_Active = true;
			mSt_right.mySequence.mB_IsTrap = true;
			mSt_right.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_right.mySequence.mF_OpenTimer = 1f;
			mSt_right.mySequence.mS_DoorKey = "WorkshopFake_Door";

			DoorCreationStruct mSt_up = new DoorCreationStruct();

			mSt_up.myDirection = DIRECTION.NORTH;
			mSt_up.mySequence.mB_Active = true;
			mSt_up.mySequence.mB_IsTrap = true;
			mSt_up.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_up.mySequence.mF_OpenTimer = 1f;
			mSt_up.mySequence.mS_DoorKey = "WorkshopFake_Door";

			DoorCreationStruct mSt_down = new DoorCreationStruct();

			mSt_down.myDirection = DIRECTION.SOUTH;
			mSt_down.mySequence.mB_Active = true;
			mSt_down.mySequence.mB_IsTrap = false;
			mSt_down.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_down.mySequence.mF_OpenTimer = 1f;
			mSt_down.mySequence.mS_DoorKey = "WorkshopDoor";

			list.Add(mSt_right);
			list.Add(mSt_up);
			list.Add(mSt_down);
		}
		else if (mI_Step == 2)
		{
			DoorCreationStruct mSt_left = new DoorCreationStruct();

			mSt_left.myDirection = DIRECTION.WEST;
			mSt_left.mySequence.mB_Active = true;
			mSt_left.mySequence.mB_IsTrap = false;
			mSt_left.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_left.mySequence.mF_OpenTimer = 1f;
			mSt_left.mySequence.mS_DoorKey = "WorkshopDoor";

			DoorCreationStruct mSt_right = new DoorCreationStruct();

			mSt_right.myDirection = DIRECTION.EAST;
			mSt_right.mySequence.mB_Active = true;
			mSt_right.mySequence.mB_IsTrap = true;
			mSt_right.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_right.mySequence.mF_OpenTimer = 1f;
			mSt_right.mySequence.mS_DoorKey = "WorkshopFake_Door";

			DoorCreationStruct mSt_down = new DoorCreationStruct();

			mSt_down.myDirection = DIRECTION.SOUTH;
			mSt_down.mySequence.mB_Active = true;
			mSt_down.mySequence.mB_IsTrap = true;
			mSt_down.mySequence.mC_doorSprite = mL_AllSprites[0];
			mSt_down.mySequence.mF_OpenTimer = 1f;
			mSt_down.mySequence.mS_DoorKey = "WorkshopFake_Door";

			list.Add(mSt_left);
			list.Add(mSt_right);
			list.Add(mSt_down);
		}

		if (mI_Step == 3)
		{
			// Passing WEST excludes the east side, which CreateAndLocateDoors treats as the entry
			// side.
			list = CreateAndLocateDoors(DIRECTION.WEST);
		}
		else if (mI_Step == 4)
		{
			Debug.LogWarning("SHOULDNT BE HERE");
		}

		return list;
	}

	/// <summary>
	/// previousDirection is the side the player leaves through. The new room is placed one
	/// threshold that way, and its opposite side gets a trap door by default. The chosen door list
	/// then overrides per direction, and the result is written into the next pool room.
	/// </summary>
	public void GenerateNextRoom(DIRECTION previousDirection)
	{
		// What is such position in world coordinates
		Vector3 nextPosition = Vector3.zero;

		NorthSeq = new DoorSequence();
		EastSeq = new DoorSequence();
		SouthSeq = new DoorSequence();
		WestSeq = new DoorSequence();

		List<DoorCreationStruct> structList = new List<DoorCreationStruct>();

		string doorAddition = string.Empty;
		// The theme is read before the counter below can flip it, so the flip first affects the
		// following room.
		if (mB_RoomBgState)
		{
			doorAddition = "Workshop";
		}

		if (!mB_IsLargeRoom)
		{
			if (previousDirection == DIRECTION.NORTH)
			{
				// The room behind the player gets a trap door with open timer -1 on the side
				// facing back. Example: leaving north places the room at (0, y_Threshold) with a
				// south trap.
				nextPosition = Vector3.up * y_Threshold;

				SouthSeq.mC_doorSprite = mL_AllSprites[0];
				SouthSeq.mF_OpenTimer = -1f;
				SouthSeq.mB_IsTrap = true;
				SouthSeq.mB_Active = true;
				SouthSeq.mS_DoorKey = doorAddition + "Fake_Door";
			}
			else if (previousDirection == DIRECTION.EAST)
			{
				nextPosition = Vector3.right * x_Threshold;

				WestSeq.mC_doorSprite = mL_AllSprites[0];
				WestSeq.mF_OpenTimer = -1f;
				WestSeq.mB_IsTrap = true;
				WestSeq.mB_Active = true;
				WestSeq.mS_DoorKey = doorAddition + "Fake_Door";

			}
			else if (previousDirection == DIRECTION.SOUTH)
			{
				nextPosition = Vector3.down * y_Threshold;
				NorthSeq.mC_doorSprite = mL_AllSprites[0];
				NorthSeq.mF_OpenTimer = -1f;
				NorthSeq.mB_IsTrap = true;
				NorthSeq.mB_Active = true;
				NorthSeq.mS_DoorKey = doorAddition + "Fake_Door";

			}
			else
			{
				// West
				nextPosition = Vector3.left * x_Threshold;
				EastSeq.mC_doorSprite = mL_AllSprites[0];
				EastSeq.mF_OpenTimer = -1f;
				EastSeq.mB_IsTrap = true;
				EastSeq.mB_Active = true;
				EastSeq.mS_DoorKey = doorAddition + "Fake_Door";

			}

			if (TutorialManager.doingTutorial)
			{
				structList = TutorialRoom();
			}
			else if (UnityEngine.Random.Range(0, 10) < 5
				|| previousDirection == DIRECTION.NORTH
				|| previousDirection == DIRECTION.SOUTH
				|| mB_RoomBgState)
			{
				structList = CreateAndLocateDoors(previousDirection);
			}
			else
			{
				Debug.Log("&&&&& CREATING LARGE ROOM &&&&&");
				structList = CreateLargeRoom(previousDirection);
			}
			// Runs for every non-large branch, including the room where a large room starts.
			mI_RoomId++;
		}
		else
		{
			// Later segments of a large room set no default back door; LargeRoom supplies both
			// doors.
			structList = LargeRoom(previousDirection);

			if (previousDirection == DIRECTION.NORTH)
			{
				nextPosition = Vector3.up * y_Threshold;
			}
			else if (previousDirection == DIRECTION.SOUTH)
			{
				nextPosition = Vector3.down * y_Threshold;
			}
			else if (previousDirection == DIRECTION.EAST)
			{
				nextPosition = Vector3.right * x_Threshold;
			}
			else
			{
				nextPosition = Vector3.left * x_Threshold;
			}
		}

		// Each entry replaces the sequence for its direction, and a later entry for the same side
		// wins. Sides not listed keep the default above.
		foreach (DoorCreationStruct itStruct in structList)
		{
			DoorSequence seq = itStruct.mySequence;

			if (itStruct.myDirection == DIRECTION.NORTH)
			{
				NorthSeq = seq;
			}
			else if (itStruct.myDirection == DIRECTION.EAST)
			{
				EastSeq = seq;
			}
			else if (itStruct.myDirection == DIRECTION.SOUTH)
			{
				SouthSeq = seq;
			}
			else if (itStruct.myDirection == DIRECTION.WEST)
			{
				WestSeq = seq;
			}
		}


		// Pool slots are reused in rotation; with 3 pool rooms, mI_RoomIt 4 reuses slot 1.
		int it = mI_RoomIt % mA_Rooms.Length;
		mA_Rooms[it].Initialize(NorthSeq, EastSeq, SouthSeq, WestSeq, nextPosition);
		// decorate room
		Sprite topLeft = null, topRight = null, botLeft = null, botRight = null;
		DecorateRoom(ref topLeft, ref topRight, ref botLeft, ref botRight);
		mA_Rooms[it].SetDecoration(topRight, topLeft, botRight, botLeft);

		// Setting room sprites
		int addition = 0;
		// Wall and floor arrays hold one theme at indices 0 to 2 and the other at 5 to 7. Index 0
		// is a normal room, 1 a large-room end and 2 a large-room middle.
		if (mB_RoomBgState)
		{
			addition = 5;
		}

		mI_RoomBgIt++;
		if (mI_RoomBgIt >= mI_RoomBgMax)
		{
			// Integer Random.Range excludes the upper bound, so this always yields 10.
			mI_RoomBgMax = UnityEngine.Random.Range(10, 11);
			mB_RoomBgState = !mB_RoomBgState;
			mI_RoomBgIt = 0;
		}

		if (mB_IsLargeRoom)
		{
			if (previousDirection == DIRECTION.NORTH || previousDirection == DIRECTION.SOUTH)
			{
			}
			// going West to East or East to West
			else
			{
				// set walls for each pattern

				Vector3 mV_rotation = Vector3.zero;

				// For east or west travel, first and last segments get end-cap sprites turned 180
				// degrees about Y. Example with length 2: slot 0 is an end cap, 1 the middle, 2
				// the mirrored end.
				if (mI_LargeRoomIt == 0)
				{
					mA_Rooms[it].SetRoomSprites(mA_WallSprites[1 + addition], mA_FloorSprites[1 + addition]);

					if (previousDirection == DIRECTION.WEST)
					{
						mV_rotation = Vector3.zero;
					}
					else if (previousDirection == DIRECTION.EAST)
					{
						mV_rotation = Vector3.up * 180f;
					}
				}
				else if (mI_LargeRoomIt == mI_LargeRoomLenght)
				{
					mA_Rooms[it].SetRoomSprites(mA_WallSprites[1 + addition], mA_FloorSprites[1 + addition]);

					if (previousDirection == DIRECTION.WEST)
					{
						mV_rotation = Vector3.up * 180f;
					}
					else if (previousDirection == DIRECTION.EAST)
					{
						mV_rotation = Vector3.zero;
					}
				}
				else
				{
					mA_Rooms[it].SetRoomSprites(mA_WallSprites[2 + addition], mA_FloorSprites[2 + addition]);
				}

				// set rotation
				mA_Rooms[it].SetRoomOrientation(mV_rotation);
			}
		}
		else
		{
			// Normal rooms always reset orientation, since the pool room may still be rotated from
			// large-room use.
			mA_Rooms[it].SetRoomSprites(mA_WallSprites[0 + addition], mA_FloorSprites[0 + addition]);
			mA_Rooms[it].SetRoomOrientation(Vector3.zero);
		}

		if (mB_IsLargeRoom)
		{
			mA_Rooms[it].mB_isLarge = true;
		}
		else
		{
			mA_Rooms[it].mB_isLarge = false;
		}

		nextRoom = mA_Rooms[it];
		// Lets NextRoom compare room ids to decide whether power-ups end.
		nextRoom.mI_CurrentRoomId = mI_RoomId;
		mI_RoomIt++;
	}

	/// <summary>
	/// Fills up to two corners with sprites from a four-sprite slice of mA_DecorationSprites.
	/// Indices 0 to 3 serve one theme and 4 to 7 the other.
	/// </summary>
	void DecorateRoom(ref Sprite topLeft, ref Sprite topRight, ref Sprite botLeft, ref Sprite botRight)
	{
		// 0 = topLeft
		// 1 = topRight
		// 2 = botLeft
		// 3 = botRight
		int it = -1;
		List<Sprite> mL_decoration = new List<Sprite>();
		int indexStart = 0;
		int indexEnd = 4;
		if (mB_RoomBgState)
		{
			indexStart = 4;
			indexEnd = 8;
		}
		for (int i = indexStart; i < indexEnd; i++)
		{
			mL_decoration.Add(mA_DecorationSprites[i]);
		}


		// Each placement also advances i inside its branch, so one placement uses two iterations
		// and at most two corners are filled. A skipped corner uses one iteration. Range(0, 3) is
		// always below 4, so every corner that is not skipped gets a sprite. A repeated corner is
		// overwritten.
		for (int i = 0; i < 4; i++)
		{
			it = UnityEngine.Random.Range(0, 4);

			if (it == 0)
			{
				// Si pongo una plant en la parte izquierda del cuarto, la puerta del siguiente cuarto es en la pared izquierda
				if (mB_IsLargeRoom && (currentRoom.doorDirection == DIRECTION.WEST || currentRoom.doorDirection == DIRECTION.NORTH))
				{
					continue;
				}

				it = UnityEngine.Random.Range(0, 3);

				if (it < 4)
				{
					it = UnityEngine.Random.Range(0, mL_decoration.Count);
					topLeft = mL_decoration[it];
					mL_decoration.RemoveAt(it);

					i++;
				}
			}
			else if (it == 1)
			{
				if (mB_IsLargeRoom && (currentRoom.doorDirection == DIRECTION.EAST || currentRoom.doorDirection == DIRECTION.NORTH))
				{
					continue;
				}

				it = UnityEngine.Random.Range(0, 3);
				if (it < 4)
				{
					it = UnityEngine.Random.Range(0, mL_decoration.Count);
					topRight = mL_decoration[it];
					mL_decoration.RemoveAt(it);

					i++;
				}
			}
			else if (it == 2)
			{
				if (mB_IsLargeRoom && (currentRoom.doorDirection == DIRECTION.WEST || currentRoom.doorDirection == DIRECTION.SOUTH))
				{
					continue;
				}

				it = UnityEngine.Random.Range(0, 3);
				if (it < 4)
				{
					it = UnityEngine.Random.Range(0, mL_decoration.Count);
					botLeft = mL_decoration[it];
					mL_decoration.RemoveAt(it);

					i++;
				}
			}
			else if (it == 3)
			{
				if (mB_IsLargeRoom && (currentRoom.doorDirection == DIRECTION.EAST || currentRoom.doorDirection == DIRECTION.SOUTH))
				{
					continue;
				}

				it = UnityEngine.Random.Range(0, 3);
				if (it < 4)
				{
					it = UnityEngine.Random.Range(0, mL_decoration.Count);
					botRight = mL_decoration[it];
					mL_decoration.RemoveAt(it);

					i++;
				}
			}
		}
	}

	/// <summary>
	/// door is the travel direction, and its opposite is the entry side that must stay free. The
	/// three other sides all get doors: the first drawn is real, the other two are traps.
	/// </summary>
	List<DoorCreationStruct> CreateAndLocateDoors(DIRECTION door)
	{
		List<DoorCreationStruct> list = new List<DoorCreationStruct>();

		mB_IsLargeRoom = false;
		bool hasDoor = false;

		DIRECTION corridorDirection = DIRECTION.NORTH;
		if (door == DIRECTION.NORTH)
		{
			corridorDirection = DIRECTION.SOUTH;
		}
		else if (door == DIRECTION.EAST)
		{
			corridorDirection = DIRECTION.WEST;
		}

		else if (door == DIRECTION.SOUTH)
		{
			corridorDirection = DIRECTION.NORTH;
		}
		else
		{
			corridorDirection = DIRECTION.EAST;
		}


		// Three distinct sides are drawn by retrying random draws until unused. This relies on
		// DIRECTION's four values being 0 to 3.
		int maxDirs = 3;
		List<DIRECTION> mL_reserveDirections = new List<DIRECTION>();
		int it = 0;
		bool doorCreated = false;
		string doorString = string.Empty;
		if (mB_RoomBgState)
		{
			doorString = "Workshop";
		}
		while (it < maxDirs)
		{
			int mI_tmpDirection = UnityEngine.Random.Range(0, 4);  // DIRECTION
			if ((mL_reserveDirections.Contains((DIRECTION)mI_tmpDirection)) || mI_tmpDirection == (int)corridorDirection)
			{
				continue;
			}

			DoorCreationStruct mSt_tmpDoor = new DoorCreationStruct();
			// hasDoor is always false here, but both branches build the same real door. It opens
			// after 0.85 seconds, while trap doors use 1.
			if (!doorCreated)
			{
				if (hasDoor)
				{
					mSt_tmpDoor.myDirection = (DIRECTION)mI_tmpDirection;
					mSt_tmpDoor.mySequence.mB_Active = true;
					mSt_tmpDoor.mySequence.mB_IsTrap = false;
					mSt_tmpDoor.mySequence.mC_doorSprite = mL_AllSprites[0];
					mSt_tmpDoor.mySequence.mF_OpenTimer = 0.85f;
					mSt_tmpDoor.mySequence.mS_DoorKey = doorString + "Door";
				}
				else
				{
					mSt_tmpDoor.myDirection = (DIRECTION)mI_tmpDirection;
					mSt_tmpDoor.mySequence.mB_Active = true;
					mSt_tmpDoor.mySequence.mB_IsTrap = false;
					mSt_tmpDoor.mySequence.mC_doorSprite = mL_AllSprites[0];
					mSt_tmpDoor.mySequence.mF_OpenTimer = 0.85f;
					mSt_tmpDoor.mySequence.mS_DoorKey = doorString + "Door";
				}
				doorCreated = true;
			}
			else
			{
				mSt_tmpDoor.myDirection = (DIRECTION)mI_tmpDirection;
				mSt_tmpDoor.mySequence.mB_Active = true;
				mSt_tmpDoor.mySequence.mB_IsTrap = true;
				mSt_tmpDoor.mySequence.mC_doorSprite = mL_AllSprites[0];
				mSt_tmpDoor.mySequence.mF_OpenTimer = 1f;
				mSt_tmpDoor.mySequence.mS_DoorKey = doorString + "Fake_Door";
			}

			list.Add(mSt_tmpDoor);
			mL_reserveDirections.Add((DIRECTION)mI_tmpDirection);

			it++;
		}
		return list;
	}

	/// <summary>
	/// Starts a large room: a length of 2 (Range(2, 3) returns only 2) and one invisible, non-trap
	/// door in the travel direction. The obstacle for all its segments is picked here.
	/// </summary>
	List<DoorCreationStruct> CreateLargeRoom(DIRECTION prevDir)
	{
		List<DoorCreationStruct> list = new List<DoorCreationStruct>();

		mI_LargeRoomLenght = UnityEngine.Random.Range(2, 3);
		mI_LargeRoomIt = 0;
		mB_IsLargeRoom = true;

		// Create a door only in the other side of the corridor, avoiding where it comes from 
		DoorCreationStruct entryDoor = new DoorCreationStruct();
		if (prevDir == DIRECTION.NORTH)
		{
			entryDoor.myDirection = DIRECTION.NORTH;
		}
		else if (prevDir == DIRECTION.WEST)
		{
			entryDoor.myDirection = DIRECTION.WEST;
		}
		else if (prevDir == DIRECTION.EAST)
		{
			entryDoor.myDirection = DIRECTION.EAST;
		}
		else if (prevDir == DIRECTION.SOUTH)
		{
			entryDoor.myDirection = DIRECTION.SOUTH;
		}

		entryDoor.mySequence.mB_Active = true;
		entryDoor.mySequence.mB_IsTrap = false;
		entryDoor.mySequence.mC_doorSprite = null;
		entryDoor.mySequence.mF_OpenTimer = -1f;
		entryDoor.mySequence.mS_DoorKey = "Invisible_Door";

		list.Add(entryDoor);

		// setting obstacle to large room
		PickLargeObstacle();

		return list;
	}

	private void PickLargeObstacle()
	{
		// With no obstacles configured, mC_PickedObstacle stays as it was, and NextRoom spawns
		// nothing when it is null.
		if (mA_LargeRoomObstacles.Length == 0)
		{
			Debug.LogError("There isnt any Obstacle in the array");
			return;
		}

		int it = UnityEngine.Random.Range(0, mA_LargeRoomObstacles.Length);
		mC_PickedObstacle = mA_LargeRoomObstacles[it];
	}

	/// <summary>
	/// Builds the doors for each later segment. The onward door stays invisible until the last
	/// segment, where it becomes a real visible door. The side behind gets an invisible trap.
	/// </summary>
	List<DoorCreationStruct> LargeRoom(DIRECTION prevDir)
	{
		List<DoorCreationStruct> list = new List<DoorCreationStruct>();
		DoorCreationStruct mC_EntryDoor = new DoorCreationStruct();

		// Increase largeroom index
		mI_LargeRoomIt++;

		string doorString = string.Empty;
		if (mB_RoomBgState)
		{
			doorString = "Workshop";
		}

		mC_EntryDoor.myDirection = prevDir;
		mC_EntryDoor.mySequence.mB_Active = true;
		mC_EntryDoor.mySequence.mB_IsTrap = false;
		mC_EntryDoor.mySequence.mF_OpenTimer = -1f;
		if (mI_LargeRoomIt == mI_LargeRoomLenght)
		{
			mC_EntryDoor.mySequence.mC_doorSprite = mL_AllSprites[0];
			mC_EntryDoor.mySequence.mS_DoorKey = doorString + "Door";
		}
		else
		{
			mC_EntryDoor.mySequence.mC_doorSprite = null;
			mC_EntryDoor.mySequence.mS_DoorKey = "Invisible_Door";
		}

		DoorCreationStruct mC_ExitDoor = new DoorCreationStruct();
		mC_ExitDoor.myDirection = GetReversedDirection(prevDir);
		mC_ExitDoor.mySequence.mB_Active = true;
		mC_ExitDoor.mySequence.mB_IsTrap = true;
		mC_ExitDoor.mySequence.mF_OpenTimer = -1f;
		mC_ExitDoor.mySequence.mC_doorSprite = null;
		mC_ExitDoor.mySequence.mS_DoorKey = "Invisible_FakeDoor";

		list.Add(mC_EntryDoor);
		list.Add(mC_ExitDoor);

		return list;
	}

	public void TurnHidders(bool state)
	{
		Hidder_Upward.SetActive(state);
		Hidder_Downward.SetActive(state);
		Hidder_Left.SetActive(state);
		Hidder_Right.SetActive(state);
	}

	/// <summary>
	/// False while the player moves between rooms, true after StartDoorOpening triggers the current
	/// room's behaviour.
	/// </summary>
	public static bool OPENING_DOORS = false;
	/// <summary>
	/// Advances to the prepared room. The order matters: the old obstacle is despawned, the lava
	/// stops, the coin may be placed, the rooms swap, and a new obstacle spawns. Then the following
	/// room is generated from nextRoom.doorDirection, so that value must already hold the player's
	/// chosen door.
	/// </summary>
	public void NextRoom(int room)
	{
		TurnHidders(false);
		OPENING_DOORS = false;
		// if there is a handler active
		if (mC_ActiveHandler != null)
		{
			mC_ActiveHandler.Despawn();
		}

		mC_Lava.StopMovement();

		// Set before GenerateNextRoom, which selects the pool slot from this counter.
		mI_RoomIt = room;

		mI_CoinIT++;

		// Reparents the coin to the room being entered and centres it there.
		if (mI_CoinIT >= mI_CointRange)
		{
			mC_Coins.myAnimator.Play("Idle");
			mC_Coins.transform.parent = nextRoom.transform;
			mC_Coins.transform.localPosition = Vector3.zero;
			mC_Coins.Initialize();
			mI_CointRange = UnityEngine.Random.Range(3, 6);
			mI_CoinIT = 0;
		}

		// The current room exits along the negated start offset of the entering room.
		currentRoom.Exit(-nextRoom.myTween.from);
		nextRoom.Enter();

		// Segments of one large room share an id, so power-ups survive moving through them.
		if (currentRoom.mI_CurrentRoomId != nextRoom.mI_CurrentRoomId)
		{
			Singleton<IngameManager>.GetInstance().ClearPowerUps();
		}

		// If it is a large room use pick obstacle
		if (mB_IsLargeRoom && mC_PickedObstacle != null)
		{
			// The obstacle tweens from the trap position of the door side to the room's target
			// position plus the trap's local offset.
			var entity = Singleton<EntityManager>.GetInstance().Pools[mC_PickedObstacle.mS_EntityKey].Spawn();
			mC_ActiveHandler = entity.GetComponent<ObstacleHandler>();
			Vector3 from = nextRoom.GetTrapPosition(nextRoom.doorDirection);
			mC_ActiveHandler.myTweenPosition.from = from;
			Vector3 to = nextRoom.myTween.to + nextRoom.GetLocalTrapPosition(nextRoom.doorDirection);
			mC_ActiveHandler.myTweenPosition.to = to;


			// Travel along north or south keeps the obstacle unrotated on the horizontal axis.
			// East or west turns it 90 degrees about Z, with the sign taken from IngameManager's
			// previousDirection.
			if (nextRoom.doorDirection == DIRECTION.NORTH || nextRoom.doorDirection == DIRECTION.SOUTH)
			{
				entity.transform.eulerAngles = Vector3.zero;

				mC_ActiveHandler.Initialize(AXIS.HORIZONTAL);
			}
			else
			{
				if (Singleton<IngameManager>.GetInstance().previousDirection == DIRECTION.EAST)
				{
					entity.transform.eulerAngles = Vector3.back * 90f;
				}
				else
				{
					entity.transform.eulerAngles = Vector3.forward * 90f;
				}

				mC_ActiveHandler.Initialize(AXIS.VERTICAL);
			}
		}
		// Obstacle ends here
		if (mI_LargeRoomIt == mI_LargeRoomLenght)
		{
			mB_IsLargeRoom = false;
			mC_PickedObstacle = null;
		}

        currentRoom = nextRoom;
		Debug.Log("Current room =" + currentRoom.name);
		GenerateNextRoom(nextRoom.doorDirection);
	}

	public void TurnWallsColliders(bool state)
	{
		foreach (BoxCollider2D boxCol in mA_WallColliders)
		{
			boxCol.enabled = state;
		}
	}

	/// <summary>
	/// Starts the current room's obstacle and lava; it does nothing for a missing room or the
	/// initial room.
	/// </summary>
	public void StartRoomBehaviour()
	{
		if (!currentRoom)
		{
			Debug.LogWarning("Current room is null");
			return;
		}
		if (currentRoom.mB_IsInitialRoom)
		{
			Debug.LogWarning("Current room is initial room");
			return;
		}

		// be sure there is not a handler active out of the current room (Like the small obstacles are)
		if (mC_ActiveHandler != null && mC_ActiveHandler.gameObject.activeInHierarchy)
		{
			mC_ActiveHandler.Activate();
		}
		else if (mC_ActiveHandler != null && !mC_ActiveHandler.gameObject.activeInHierarchy)
		{
			mC_ActiveHandler = null;
		}

		// Si no es la sala inicial
		if (mI_RoomIt > 0)
		{
			float fVelMult = 1f;
			if (Singleton<IngameManager>.GetInstance().mI_Score < 20)
			{
				fVelMult = 0.85f;
			}

			float fixedRoomVelocity = 1.05f;
			if (currentRoom.mB_isLarge)
			{
				if (Singleton<IngameManager>.GetInstance().mB_DoingPowerUp)
				{
					if (Singleton<IngameManager>.GetInstance().mB_DoingFreezePowerUp)
					{
						fixedRoomVelocity = 0f;
					}
				}
				else
				{
					fixedRoomVelocity = 0.95f;
				}
			}

			fixedRoomVelocity *= fVelMult;

			mC_Lava.Initialize(Singleton<IngameManager>.GetInstance().previousDirection, 0f, fixedRoomVelocity, currentRoom.gameObject);
		}
	}

	public void StartDoorOpening()
	{
		if (currentRoom != null)
		{
			OPENING_DOORS = true;
			currentRoom.StartBehaviour();
		}
	}

	#region Util Functions
	/// <summary>
	/// Any value other than NORTH, SOUTH or EAST maps to EAST.
	/// </summary>
	public static DIRECTION GetReversedDirection(DIRECTION direction)
	{
		if (direction == DIRECTION.NORTH)
		{
			return DIRECTION.SOUTH;
		}
		else if (direction == DIRECTION.SOUTH)
		{
			return DIRECTION.NORTH;
		}
		else if (direction == DIRECTION.EAST)
		{
			return DIRECTION.WEST;
		}
		else
		{
			return DIRECTION.EAST;
		}
	}

	/// <summary>
	/// Returns a rotation about Z in degrees: north 0, south 180, east 90, west -90.
	/// </summary>
	public static Vector3 GetRoomRotation(DIRECTION direction)
	{
		if (direction == DIRECTION.NORTH)
		{
			return Vector3.zero;
		}
		else if (direction == DIRECTION.SOUTH)
		{
			return Vector3.forward * 180f;
		}
		else if (direction == DIRECTION.EAST)
		{
			return Vector3.forward * 90f;
		}
		else
		{
			return Vector3.back * 90f;
		}
	}

	#endregion
}
