/// <summary>
/// Array sizes of the character parameter tables (7 parameters, as CUserData.GetCharaParam fills).
/// </summary>
public enum ARRAY_NUM
{
	USER_PARAM_NUM = 7,
}
