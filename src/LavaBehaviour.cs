using UnityEngine;

/// <summary>
/// The lava comes in through the door behind the player and creeps to the centre; reaching it kills.
/// </summary>
public class LavaBehaviour : MonoBehaviour
{
	public float mF_Speed;
	// The sand clock halves it.
	public float mF_SpeedMultiplier = 1f;
	public bool mB_Moving;

	float mF_Delay;
	Vector3 mV_Start;

	public void Initialize(DIRECTION playerWent, float delay, float speed, GameObject room)
	{
		mV_Start = room.GetComponent<RoomInfo>().GetTrapPosition(WorldGenerator.GetReversedDirection(playerWent));
		transform.position = mV_Start;
		mF_Delay = delay;
		mF_Speed = speed;
		mB_Moving = true;
	}

	public void StopMovement()
	{
		mB_Moving = false;
	}

	public void ResumeMovement()
	{
		mB_Moving = true;
	}

	void Update()
	{
		IngameManager game = Singleton<IngameManager>.GetInstance();
		if (!mB_Moving || !game.IsRunning)
		{
			return;
		}
		if (mF_Delay > 0f)
		{
			mF_Delay -= Time.deltaTime;
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, mF_Speed * mF_SpeedMultiplier * Time.deltaTime);
		if (transform.position == Vector3.zero)
		{
			game.KillPlayer();
			// A shield took the hit: the lava starts over from the door.
			if (game.mB_isPlaying)
			{
				transform.position = mV_Start;
			}
		}
	}
}
