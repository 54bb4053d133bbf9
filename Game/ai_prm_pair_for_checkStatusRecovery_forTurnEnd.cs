/// <summary>A status bit (bs, 1 &lt;&lt; si) and its status id (si) that CMonsterAI checks for recovery at the end of a turn.</summary>
public class ai_prm_pair_for_checkStatusRecovery_forTurnEnd
{
	public long bs;
	public int si;

	public ai_prm_pair_for_checkStatusRecovery_forTurnEnd(long bs, int si)
	{
		this.bs = bs;
		this.si = si;
	}
}
