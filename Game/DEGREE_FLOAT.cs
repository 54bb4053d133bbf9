/// <summary>Angles in degrees.</summary>
public static class DEGREE_FLOAT
{
	public const float D0 = 0.0f;
	public const float D90 = 90.0f;
	public const float D180 = 180.0f;
	/// <summary>
	/// Minus a quarter turn, pointing the same way as 270 degrees.
	/// </summary>
	public const float DN90 = -90.0f;
}
