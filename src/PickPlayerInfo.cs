using UnityEngine;

/// <summary>
/// One entry of the character picker's strip.
/// </summary>
public class PickPlayerInfo : MonoBehaviour
{
    /// <summary>
    /// The strip's local x that puts this entry in the centre.
    /// </summary>
    public float CenteredPostion;
    public Animator myAnimator;
    public int mI_PlayerIndex;
    public bool mB_IsEnabled;
}
