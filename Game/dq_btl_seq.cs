/// <summary>
/// 戦闘シーケンス: BTL_RESULTINFO.result holds a BTL_ROUND_RESULT as int (btl_playdata
/// _battle_finish_result), so the results keep the round result numbers.
/// </summary>
public static class dq_btl_seq
{
	public enum BTL_SEQ_RESULT
	{
		ESCAPE = BTL_ROUND_RESULT.ESCAPE,
		ALLDEAD = BTL_ROUND_RESULT.LOSE,
		WIN = BTL_ROUND_RESULT.WIN,
		ONDOKASE_SUCCESS,		// おどかす成功: no round result gives it
	}
}
