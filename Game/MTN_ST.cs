/// <summary>
/// Sequential states numbered from zero; MTN_ST_NUM comes last and equals 8, the number of states
/// before it.
/// </summary>
public enum MTN_ST
{
	MTN_ST_NOT,
	MTN_ST_TOP,
	MTN_ST_LOOP,
	MTN_ST_INT,
	MTN_ST_END,
	MTN_ST_STOP,
	MTN_ST_REV_END,
	MTN_ST_REV_TOP,
	MTN_ST_NUM
}
