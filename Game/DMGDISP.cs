/// <summary>
/// Picks which damage display is used: HP, MP or normal.
/// </summary>
public enum DMGDISP
{
	HP,
	MP,
	NORMAL,
}
