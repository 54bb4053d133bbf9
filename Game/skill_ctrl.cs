/// <summary>
/// スキルポイント操作 (DQ_CMD_BPCTRL) とスキルショップ (DQ_CMD_SKILLSHOP) のコマンド. The port has
/// no screen for either (skill points are divided on the after-battle screen, AfterBattle), so both
/// commands end on their first key step and hand the menu loop DQ_CMDLOOP_END.
/// </summary>
public static class skill_ctrl
{
	public static void DQMenuPPCtrlInit(int chara, int point)
	{
	}

	public static int DQMenuPPCtrlKey(int skey, int pkey)
	{
		return (int)DQ_CMDLOOP.DQ_CMDLOOP_END;
	}

	public static void SkillShipInit()
	{
	}

	public static int SkillShopKey(int skey, int pkey)
	{
		return (int)DQ_CMDLOOP.DQ_CMDLOOP_END;
	}
}
