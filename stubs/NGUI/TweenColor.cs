// Stands in for NGUI's TweenColor (tweens the colour of the widget or sprite renderer beside it).
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Apply(float factor)
    {
        Color c = Color.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) { widget.color = c; return; }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.color = c;
    }
}
