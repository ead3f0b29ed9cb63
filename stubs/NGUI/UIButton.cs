// Stands in for NGUI's UIButton (sprite names it shows when idle / pressed).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public string pressedSprite;
}
