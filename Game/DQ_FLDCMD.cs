/// <summary>
/// Mode of the field command menu (the command manager only keeps it).
/// </summary>
public enum DQ_FLDCMD
{
	DQ_FLDCMD_NONE = 0,
}
