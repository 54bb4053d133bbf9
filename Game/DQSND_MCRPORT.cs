/// <summary>
/// Sound volume ports of the system config; indexes macro_vol_table, MAX is the count.
/// </summary>
public enum DQSND_MCRPORT
{
	BGM = 0,
	SE,
	MAX,
}
