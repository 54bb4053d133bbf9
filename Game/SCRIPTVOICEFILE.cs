/// <summary>
/// Which voice files an event plays.
/// </summary>
public enum SCRIPTVOICEFILE
{
	VOICE_FILE_NORMAL = 0,
}
