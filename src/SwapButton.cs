using UnityEngine;

/// <summary>
/// Shrinks a button while it is held.
/// </summary>
public class SwapButton : MonoBehaviour
{
    public bool CanTween = true;
    public TweenScale myTweener;

    // Sent by NGUI when the button is pressed and released.
    public void OnPress(bool pressed)
    {
        if (!CanTween)
            return;

        if (pressed)
            myTweener.PlayForward();
        else
            myTweener.PlayReverse();
    }
}
