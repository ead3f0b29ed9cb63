// Stands in for NGUI's UIButton (sprite names it shows when idle / pressed, and what a click calls).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public string pressedSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Sent by UICamera when the button is clicked.
    void OnClick()
    {
        foreach (EventDelegate del in onClick) del.Execute();
    }
}
