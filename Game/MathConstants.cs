/// <summary>
/// 数学定数 (float)
/// </summary>
public static class MathConstants
{
	public const float PI = 3.14159265358979f;
}
