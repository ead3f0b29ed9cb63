using UnityEngine;

/// <summary>
/// The player stays at the centre; a press, drag and release becomes a swipe toward a side.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public SpriteRenderer myRenderer;
	public Animator myAnimator;
	// Shorter drags, in screen pixels, are taps and not swipes.
	public float mF_SwipeThreshold = 50f;

	Vector3 mV_PressPosition;
	bool mB_Pressed;

	public void RevivePlayer()
	{
		transform.position = Vector3.zero;
		myAnimator.Play("Idle");
	}

	public void Die()
	{
		myAnimator.Play("Death");
	}

	void Update()
	{
		if (!Singleton<IngameManager>.GetInstance().mB_isPlaying)
		{
			mB_Pressed = false;
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			mV_PressPosition = Input.mousePosition;
			mB_Pressed = true;
		}

		if (Input.GetMouseButtonUp(0) && mB_Pressed)
		{
			mB_Pressed = false;
			// Screen y grows upward, so a drag up is NORTH.
			Vector3 delta = Input.mousePosition - mV_PressPosition;
			if (Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y)) < mF_SwipeThreshold)
			{
				return;
			}

			DIRECTION dir;
			if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				dir = delta.x > 0f ? DIRECTION.EAST : DIRECTION.WEST;
			}
			else
			{
				dir = delta.y > 0f ? DIRECTION.NORTH : DIRECTION.SOUTH;
			}
			Singleton<IngameManager>.GetInstance().Swipe(dir);
		}
	}
}
