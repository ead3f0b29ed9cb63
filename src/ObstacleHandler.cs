using UnityEngine;

/// <summary>
/// A corridor obstacle. It slides in with its room to the far door, then sweeps across the room
/// through the centre and back; crossing the centre kills the player.
/// </summary>
public class ObstacleHandler : GameEntity
{
	public TweenPosition myTweenPosition;
	public float mF_Speed = 1.5f;
	// The way the obstacle lies; it sweeps across that way (VERTICAL moves along x).
	public AXIS myAxis;

	bool mB_Sweeping, mB_OverCentre;
	Vector3 mV_Start, mV_End, mV_Target;
	RectVector myCentre = new RectVector(-0.25f, 0.25f, 0.25f, -0.25f);

	public void Initialize(AXIS axis)
	{
		myAxis = axis;
		mB_Sweeping = false;
		myTweenPosition.ResetToBeginning();
		myTweenPosition.PlayForward();
	}

	/// <summary>
	/// Starts the sweep from the door the slide ended at, to the mirrored place across the centre.
	/// </summary>
	public void Activate()
	{
		myTweenPosition.enabled = false;
		mV_Start = myTweenPosition.to;
		mV_End = myAxis == AXIS.VERTICAL
			? new Vector3(-mV_Start.x, mV_Start.y, mV_Start.z)
			: new Vector3(mV_Start.x, -mV_Start.y, mV_Start.z);
		transform.localPosition = mV_Start;
		mV_Target = mV_End;
		mB_OverCentre = false;
		mB_Sweeping = true;
	}

	public void Despawn()
	{
		mB_Sweeping = false;
		Singleton<EntityManager>.GetInstance().Pools[mS_EntityKey].Despawn(gameObject);
	}

	void Update()
	{
		if (!mB_Sweeping || !Singleton<IngameManager>.GetInstance().IsRunning)
		{
			return;
		}

		transform.localPosition = Vector3.MoveTowards(transform.localPosition, mV_Target, mF_Speed * Time.deltaTime);
		if (transform.localPosition == mV_Target)
		{
			mV_Target = mV_Target == mV_End ? mV_Start : mV_End;
		}

		// Kills once on each crossing, so a shield lets one pass through.
		bool inside = myCentre.IsInside(transform.position);
		if (inside && !mB_OverCentre)
		{
			Singleton<IngameManager>.GetInstance().KillPlayer();
		}
		mB_OverCentre = inside;
	}
}
