using System.Collections;
using UnityEngine;

/// <summary>
/// One room: walls, floor, decorations and a door (or a wall) on each side. It slides in to the
/// centre and out again with its TweenPosition.
/// </summary>
public class RoomInfo : MonoBehaviour
{
	public Transform NorthPosition, SouthPosition;
	public SpriteRenderer WallsSprite, FloorSprite;
	// 0 top right, 1 top left, 2 bottom right, 3 bottom left.
	public SpriteRenderer[] mA_Decorations;
	// One per side, indexed by (int)DIRECTION; each with a SpriteRenderer beside its Animator.
	public Animator[] mA_Doors;

	public bool mB_IsInitialRoom, mB_isLarge;
	public int mI_CurrentRoomId;
	// Side of the real door.
	public DIRECTION doorDirection;
	public TweenPosition myTween;

	DoorSequence[] mA_Sequences = new DoorSequence[4];
	bool[] mA_Open = new bool[4];

	public void Initialize(DoorSequence north, DoorSequence east, DoorSequence south, DoorSequence west, Vector3 position)
	{
		StopAllCoroutines();
		mA_Sequences = new DoorSequence[] { north, east, south, west };

		for (int i = 0; i < 4; i++)
		{
			DoorSequence seq = mA_Sequences[i];
			mA_Open[i] = false;
			// A side without an active sequence is a wall.
			mA_Doors[i].gameObject.SetActive(seq.mB_Active);
			if (!seq.mB_Active)
			{
				continue;
			}

			SpriteRenderer doorRenderer = mA_Doors[i].GetComponent<SpriteRenderer>();
			doorRenderer.sprite = seq.mC_doorSprite;
			doorRenderer.enabled = seq.mC_doorSprite != null;
			mA_Doors[i].Play("Closed");

			if (seq.mF_OpenTimer < 0f)
			{
				OpenDoor(i);
			}
			if (!seq.mB_IsTrap)
			{
				doorDirection = (DIRECTION)i;
			}
		}

		myTween.enabled = false;
		transform.position = position;
		myTween.from = position;
		myTween.to = Vector3.zero;
	}

	/// <summary>
	/// ENTER: ready to play; EXIT: out of the run, parked off view. Both stop the slide and the door
	/// timers.
	/// </summary>
	public void SetState(StateTween state)
	{
		myTween.enabled = false;
		StopAllCoroutines();
		if (state == StateTween.EXIT)
		{
			transform.position = Vector3.right * 50f;
		}
	}

	public void FinishTween()
	{
		myTween.enabled = false;
		transform.position = myTween.to;
	}

	public void SetRoomSprites(Sprite wall, Sprite floor)
	{
		WallsSprite.sprite = wall;
		FloorSprite.sprite = floor;
	}

	public void SetRoomOrientation(Vector3 euler)
	{
		WallsSprite.transform.localEulerAngles = euler;
		FloorSprite.transform.localEulerAngles = euler;
	}

	public void SetDecoration(Sprite topRight, Sprite topLeft, Sprite botRight, Sprite botLeft)
	{
		Sprite[] sprites = { topRight, topLeft, botRight, botLeft };
		for (int i = 0; i < 4; i++)
		{
			mA_Decorations[i].sprite = sprites[i];
			mA_Decorations[i].enabled = sprites[i] != null;
		}
	}

	public void Enter()
	{
		myTween.ResetToBeginning();
		myTween.PlayForward();
	}

	public void Exit(Vector3 to)
	{
		myTween.from = transform.position;
		myTween.to = to;
		myTween.ResetToBeginning();
		myTween.PlayForward();
	}

	/// <summary>
	/// Each closed door opens after its timer.
	/// </summary>
	public void StartBehaviour()
	{
		StopAllCoroutines();
		for (int i = 0; i < 4; i++)
		{
			if (mA_Sequences[i].mB_Active && !mA_Open[i])
			{
				StartCoroutine(OpenAfter(i, mA_Sequences[i].mF_OpenTimer));
			}
		}
	}

	IEnumerator OpenAfter(int door, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		OpenDoor(door);
	}

	void OpenDoor(int door)
	{
		mA_Open[door] = true;
		mA_Doors[door].Play(mA_Sequences[door].mS_DoorKey);
	}

	public bool IsDoorOpen(DIRECTION side)
	{
		return mA_Sequences[(int)side].mB_Active && mA_Open[(int)side];
	}

	public bool IsDoorTrap(DIRECTION side)
	{
		return mA_Sequences[(int)side].mB_IsTrap;
	}

	public Vector3 GetTrapPosition(DIRECTION side)
	{
		return mA_Doors[(int)side].transform.position;
	}

	public Vector3 GetLocalTrapPosition(DIRECTION side)
	{
		return mA_Doors[(int)side].transform.localPosition;
	}
}
