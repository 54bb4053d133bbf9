/// <summary>
/// Numbers of the system sound effects (snd2/SY_000.snd) that menuutil.MenuSePlay plays.
/// SYS_COMMAND is the command-decide sound, 0, the same number menuutil.MenuPadDown plays on a
/// confirm button.
/// </summary>
public enum SND_ID_SE
{
	SYS_COMMAND = 0,
}
