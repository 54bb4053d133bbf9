/// <summary>
/// Two values: MCHARA_MEM_MAIN at zero and MCHARA_MEM_TITLE at one.
/// </summary>
public enum MCHARA_MEM
{
	MCHARA_MEM_MAIN = 0,
	MCHARA_MEM_TITLE,
};
