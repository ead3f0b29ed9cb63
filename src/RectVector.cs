/*
 * Holds an axis-aligned rectangle by its edges; IsInside checks only x and y, edges included, and
 * expects bottom ≤ top and left ≤ right.
 */
using UnityEngine;

public class RectVector
{
	public float left, top, right, bottom;

	public RectVector(float left, float top, float right, float bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public bool IsInside(Vector3 pos)
	{
		return pos.x >= left && pos.x <= right && pos.y >= bottom && pos.y <= top;
	}
}
