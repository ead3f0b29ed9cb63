// Stands in for NGUI's UISprite (a sprite from an atlas, optionally filled).
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
