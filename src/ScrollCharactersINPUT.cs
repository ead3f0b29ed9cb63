using UnityEngine;

/// <summary>
/// Drags the character picker's strip with the pointer and snaps to the nearest entry on release.
/// </summary>
public class ScrollCharactersINPUT : MonoBehaviour
{
    public PickCharacter_Window myWind;
    public Vector3 MinimumCharPosition;
    public Vector3 MaximumCharPostion;

    // Strip entries sit this far apart on x.
    public const float CHAR_SPACING = 150f;

    bool hasLast;
    Vector3 lastPosition;

    void Update()
    {
        if (myWind == null || !myWind.gameObject.activeInHierarchy)
            return;

        if (Input.GetMouseButtonDown(0))
            hasLast = false;

        if (Input.GetMouseButton(0))
        {
            // Pointer pixels move the strip 1:1. The first held frame has no last position and
            // sends (200,200,200), which the window ignores.
            Vector3 current = Input.mousePosition;
            myWind.UpdateScroll(hasLast ? lastPosition - current : Vector3.one * 200);
            lastPosition = current;
            hasLast = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            int index = Mathf.RoundToInt(-myWind.ScrollParentObj.localPosition.x / CHAR_SPACING);
            myWind.mI_CharIndex = Mathf.Clamp(index, 0, myWind.mL_Chars.Count - 1);
            myWind.CanPick = myWind.mL_Chars[myWind.mI_CharIndex].mB_IsEnabled;
            myWind.DropScroll();
            hasLast = false;
        }
    }
}
