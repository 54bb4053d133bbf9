/// <summary>
/// Whether the warp spell (Rula) works on a map (map table's rula_check); also the result code
/// dq_evboot hands back (3: the party hits the ceiling).
/// </summary>
public enum REXE : sbyte
{
	RULA_OK = 0,	// 使える
	RULA_NG,		// 使えない
	RULA_FAIL,		// 効果がない
	RULA_ROOF,		// 天井に頭をぶつける
}
