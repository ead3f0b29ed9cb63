using UnityEngine;

public struct DoorSequence
{
	public Sprite mC_doorSprite;
	// Seconds until the door opens; -1 opens it at once.
	public float mF_OpenTimer;
	public bool mB_Active;
	public bool mB_IsTrap;
	public string mS_DoorKey;
}

public struct DoorCreationStruct
{
	public DIRECTION myDirection;
	public DoorSequence mySequence;
}
