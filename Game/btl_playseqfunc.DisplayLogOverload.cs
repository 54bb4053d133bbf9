/// <summary>Piece of btl_playseqfunc: the log call the control sequences make with displayLog.</summary>
public static partial class btl_playseqfunc
{
	/// <summary>Same as PlaySeqFuncLog(str, err): displayLog true logs the line as an error.</summary>
	public static void PlaySeqFuncLog(string str, bool displayLog, bool unused = false)
	{
		if (DebugDefs.BATTLE_PLAYSEQ_LOG_OUT)
		{
			if (displayLog)
			{
				BattleDebug.LogError("btl_playseqfunc : " + str);
			}
			else
			{
				BattleDebug.Log("btl_playseqfunc : " + str);
			}
		}
	}
}
