/// <summary>
/// Message/texture banks the menu loads (DQCommandLoad's count of texture blocks it clears).
/// </summary>
public static class DQMES_BANK
{
	public const int CMD_MENU = 3;
}
