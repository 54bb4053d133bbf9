/// <summary>The running battle command menu, as the monster and party selecters reach it.</summary>
public static class BattleCommandMenuStatus
{
	public static BattleCommandMenu_V2 Get()
	{
		return StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get();
	}
}
