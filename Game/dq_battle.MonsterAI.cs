// Piece of dq_battle: kept apart so the battle core builds even while this manager does not.
public static partial class dq_battle
{
	public static CMonsterAI monsterAI;
	// Built after every field of the other pieces: its Clear already reads btlChrMan.
	static dq_battle() { monsterAI = new CMonsterAI(); }
}
