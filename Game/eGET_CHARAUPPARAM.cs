/// <summary>
/// The equip_add argument of CUserData.GetCharaParamOne/GetCharaParam: USE_NOW (1) adds the
/// bonuses of the equipment and skills worn now to the base values (0 gives the bare values).
/// </summary>
public enum eGET_CHARAUPPARAM
{
	USE_NOW = 1,
}
