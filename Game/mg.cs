/// <summary>
/// Library-wide values the battle code names through mg: pi and the draw states a frame takes
/// (SetDrawAttr: bit 0 on draws the frame, 0 hides it).
/// </summary>
public static class mg
{
	public const float PI = mg_calc.PI;
	public const int MG_DS_OFF = 0;
	public const int MG_DS_NORMAL = 1;
}
