// Stands in for LeanTween (a tweening library); only the alpha fade of a SpriteRenderer and a scale
// (once or back and forth) are used.
using UnityEngine;

public static class LeanTween
{
    // Fades the SpriteRenderer on go from its current alpha to `to` over `time` seconds.
    public static void alpha(GameObject go, float to, float time)
    {
        LeanTweenAlpha fade = go.GetComponent<LeanTweenAlpha>();
        if (fade == null) fade = go.AddComponent<LeanTweenAlpha>();
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        fade.from = sr != null ? sr.color.a : to;
        fade.to = to;
        fade.time = time;
        fade.elapsed = 0f;
        fade.enabled = true;
    }

    // Scales go from its current scale to `to` over `time` seconds.
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        LTDescr tween = go.GetComponent<LTDescr>();
        if (tween == null) tween = go.AddComponent<LTDescr>();
        tween.from = go.transform.localScale;
        tween.to = to;
        tween.time = time;
        tween.elapsed = 0f;
        tween.pingPong = false;
        return tween;
    }

    // Stops the scale running on go where it is.
    public static void cancel(GameObject go)
    {
        LTDescr tween = go.GetComponent<LTDescr>();
        if (tween != null) Object.Destroy(tween);
    }
}

// A running scale; it removes itself at the end unless it goes back and forth.
public class LTDescr : MonoBehaviour
{
    internal Vector3 from, to;
    internal float time, elapsed;
    internal bool pingPong;

    // Goes from `from` to `to` and back, over and over.
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = time > 0f ? elapsed / time : 1f;
        if (pingPong) f = f % 2f > 1f ? 2f - f % 2f : f % 2f;
        transform.localScale = Vector3.Lerp(from, to, f);
        if (!pingPong && f >= 1f) Destroy(this);
    }
}

// The running fade; it removes itself at the end.
internal class LeanTweenAlpha : MonoBehaviour
{
    internal float from, to, time, elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            Color c = sr.color;
            c.a = Mathf.Lerp(from, to, f);
            sr.color = c;
        }
        if (f >= 1f) Destroy(this);
    }
}
