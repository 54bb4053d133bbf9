/// <summary>States of the battle command menu flow (BattleCommandMenu_V2); it runs in its first state.</summary>
public enum BattleCommandMenu_V2Status
{
	None,
}
