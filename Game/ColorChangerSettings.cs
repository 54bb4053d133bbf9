/// <summary>
/// Shared settings for darkening UI parts.
/// </summary>
public static class ColorChangerSettings
{
	// 暗くするときの明るさ
	public const float DEFAULT_DARKNESS_RATE = 0.5f;
}
