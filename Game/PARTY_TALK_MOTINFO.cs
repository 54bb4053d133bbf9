/// <summary>
/// Idle motion of a member during party talk: frames until the next idle motion, the motion
/// playing and the one before.
/// </summary>
public class PARTY_TALK_MOTINFO
{
	public short	idle_cnt;
	public int		mot_id;
	public int		old_mot;
}
