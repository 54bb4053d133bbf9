/// <summary>
/// Numbers of the special (SP) sound files dqCScene.GetSeSpFile names.
/// </summary>
public static class SE
{
	public const int se_bird_inout = 0;	// 神鳥の乗り降り
}
