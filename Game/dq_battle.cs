/// <summary>
/// The battle's globals: the unit manager, the battle-wide state (btlMainInfo), the monster AI,
/// the message maker, the result list and the encounter tables, with the few steps that move data
/// between the save data and the battle.
/// </summary>
public static partial class dq_battle
{
	/// <summary>Names the script files of the battle scene use (the alias SD in the play sequences).</summary>
	public static class btlScene_Define
	{
	}

	public static CBattleCharaMan btlChrMan = new CBattleCharaMan();

}
