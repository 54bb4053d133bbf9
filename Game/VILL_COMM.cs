/// <summary>
/// Villager talk commands (_VCMD_OPERATION's opcode): play a motion, change to the next motion,
/// set a UV animation once or repeating.
/// </summary>
public static class VILL_COMM
{
	public enum PTYPE
	{
		MOT_R_START = 0,
		CHG_MOT_N,
		UVSET_R,
		UVSET,
	}
}
