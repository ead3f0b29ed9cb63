public static class Math2D
{
	/// <summary>
	/// Maps value linearly from [inMin, inMax] onto [outMin, outMax]; values outside are extrapolated.
	/// </summary>
	public static float Map(float value, float inMin, float inMax, float outMin, float outMax)
	{
		return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
	}
}
