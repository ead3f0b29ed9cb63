// Stands in for LeanTween (a tweening library); only the alpha fade of a SpriteRenderer is used.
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
