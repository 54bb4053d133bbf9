/// <summary>
/// Index of a character parameter in the 7-entry parameter tables: strength 0, defence 1, heal recovery 6 (the slots CUserData.GetCharaParam adds skill bonuses to).
/// </summary>
public enum USER_PARAM_ID
{
	USER_PARAM_BEGIN = 0,
	USER_PARAM_STR = 0,
	USER_PARAM_DEF = 1,
	USER_PARAM_HEAL_RECOVER = 6,
}
