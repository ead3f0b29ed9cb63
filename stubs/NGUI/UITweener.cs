// Stands in for NGUI's UITweener (the base of its tweens).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    public bool playedReverse;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool forward = true;

    // A tween waits until it is played.
    protected UITweener() { enabled = false; }

    public void AddOnFinished(EventDelegate del)
    {
        if (!onFinished.Contains(del)) onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    public void PlayForward()
    {
        forward = true;
        playedReverse = false;
        enabled = true;
    }

    public void PlayReverse()
    {
        forward = false;
        playedReverse = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = forward ? 0f : 1f;
        Apply(tweenFactor);
    }

    /// <summary>
    /// Plays once and linearly, with none of the delay, curve or loop styles that NGUI's UITweener
    /// has.
    /// </summary>
    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp01(tweenFactor + (forward ? step : -step));
        Apply(tweenFactor);
        if (forward ? tweenFactor < 1f : tweenFactor > 0f) return;
        enabled = false;
        foreach (EventDelegate del in new List<EventDelegate>(onFinished)) del.Execute();
    }

    protected abstract void Apply(float factor);
}
