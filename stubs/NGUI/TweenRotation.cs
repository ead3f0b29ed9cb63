// Stands in for NGUI's TweenRotation (the game's scripts only declare it and never play it: it tweens nothing).
public class TweenRotation : UITweener
{
    protected override void Apply(float factor) { }
}
