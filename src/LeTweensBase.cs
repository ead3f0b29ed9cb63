using UnityEngine;

/// <summary>
/// Entry/exit animation of a menu element: a scale tween when it has one, else a move between two
/// world points (0 hidden, 1 shown).
/// </summary>
public class LeTweensBase : MonoBehaviour
{
    public Vector3[] PositionsPoins;
    public TweenScale mT_Scale;
    public TweenPosition mT_Position;

    public void OnEnter()
    {
        if (mT_Scale != null)
        {
            PlayFromStart(mT_Scale);
            return;
        }

        // The tween works in local space, so each world point is read back as a local position.
        Transform t = mT_Position.transform;
        t.position = PositionsPoins[1];
        mT_Position.to = t.localPosition;
        t.position = PositionsPoins[0];
        mT_Position.from = t.localPosition;

        PlayFromStart(mT_Position);
    }

    public void OnExit()
    {
        if (mT_Scale != null)
        {
            LeanTween.cancel(gameObject);
            mT_Scale.PlayReverse();
        }
        else
            mT_Position.PlayReverse();
    }

    /// <summary>
    /// Hooked on the scale tween's onFinished: once it has scaled in, the element pulses gently
    /// about its entered size.
    /// </summary>
    public void LeTween()
    {
        if (!mT_Scale.playedReverse)
            LeanTween.scale(gameObject, mT_Scale.to * 1.1f, 0.5f).setLoopPingPong();
    }

    // Direction first: ResetToBeginning goes to the end the tween last played towards.
    static void PlayFromStart(UITweener tween)
    {
        tween.PlayForward();
        tween.ResetToBeginning();
    }
}
