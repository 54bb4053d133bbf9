/// <summary>
/// Menu commands that can be switched off. RENKIN (1) and SENREKI (2) are kept in save bits 30
/// and 31 (30 + value - 1).
/// </summary>
public enum DQCMD_TYPE
{
	PARTYTALK = 0,
	RENKIN = 1,
	SENREKI = 2,
}
