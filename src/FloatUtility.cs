/// <summary>
/// Treats two floats as equal when they differ by less than 0.0001.
/// </summary>
public static class FloatUtility
{
	public const float epsilon = 0.0001f;
	
	public static bool Approximately(float a, float b)
	{
		return System.Math.Abs(a - b) < epsilon;
	}
}
