// Stands in for NGUI's TweenFill (tweens the fillAmount of the UISprite beside it).
using UnityEngine;

public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float factor)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.fillAmount = Mathf.Lerp(from, to, factor);
    }
}
