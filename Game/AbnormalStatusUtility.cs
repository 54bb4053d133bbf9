/// <summary>
/// Which abnormal status a party member's status window shows: the most serious one it has
/// (death, then deadly poison, poison, confusion, paralysis, sleep, Manusa, Mahoton), with its
/// name and the window sprite that goes with it.
/// </summary>
public static class AbnormalStatusUtility
{
	static readonly ACTION_STATUS_E[] priority = {
		ACTION_STATUS_E.DEAD,
		ACTION_STATUS_E.POISON_HIGH,
		ACTION_STATUS_E.POISON,
		ACTION_STATUS_E.CONFUSE,
		ACTION_STATUS_E.PARALYSIS,
		ACTION_STATUS_E.SLEEP,
		ACTION_STATUS_E.MANUSA,
		ACTION_STATUS_E.MAHOTON,
	};

	static string GetName(ACTION_STATUS_E id)
	{
		switch (id) {
		case ACTION_STATUS_E.DEAD: return MsgUtility.GetDeadString();
		case ACTION_STATUS_E.POISON_HIGH: return MsgUtility.GetPoisonHighString();
		case ACTION_STATUS_E.POISON: return MsgUtility.GetPoisonString();
		case ACTION_STATUS_E.CONFUSE: return MsgUtility.GetConfuseString();
		case ACTION_STATUS_E.PARALYSIS: return MsgUtility.GetParalysisString();
		case ACTION_STATUS_E.SLEEP: return MsgUtility.GetSleepString();
		case ACTION_STATUS_E.MANUSA: return MsgUtility.GetManusaString();
		default: return MsgUtility.GetMahotonString();
		}
	}

	/// <summary>The window sprite of a status: "window_status_" and the status name in lower case.</summary>
	static string GetWindowName(ACTION_STATUS_E id)
	{
		return "window_status_" + id.ToString().ToLowerInvariant();
	}

	static bool Pick(long status, bool dead, ref string text, ref string window)
	{
		foreach (ACTION_STATUS_E id in priority) {
			bool has = id == ACTION_STATUS_E.DEAD ? dead || (status & (1L << (int)id)) != 0 : (status & (1L << (int)id)) != 0;
			if (has) {
				text = GetName(id);
				window = GetWindowName(id);
				return true;
			}
		}
		return false;
	}

	/// <summary>True with the status text and window name when the unit has a status to show.</summary>
	public static bool GetDisplayBattleInfo(BTL_CHARA_INFO chara, ref string text, ref string window)
	{
		if (chara == null) {
			return false;
		}
		return Pick(chara.GetState(), chara.GetHp() <= 0, ref text, ref window);
	}

	/// <summary>The same for a party member by unit id (its battle unit when in battle, else its saved state).</summary>
	public static bool GetDisplayBattleInfo(int unit_id, ref string text, ref string window)
	{
		BTL_CHARA_INFO chara = dq_battle.btlChrMan.SearchUnit(unit_id, false, true, -1, true);
		if (chara != null) {
			return GetDisplayBattleInfo(chara, ref text, ref window);
		}
		return GetDisplayFieldInfo(unit_id - btl_chrinfo.BTL_USER_UNIT_ID, ref text, ref window);
	}

	/// <summary>The same outside battle, from the saved state of party member chara_id.</summary>
	public static bool GetDisplayFieldInfo(int chara_id, ref string text, ref string window)
	{
		DQ_PERSON_STATUS_PARAM prm = dq_main.SaveData.UserData.GetUnitParamCharaID(chara_id);
		if (prm == null) {
			return false;
		}
		return Pick(prm.GetStatusInfo(), prm.GetHp() <= 0, ref text, ref window);
	}
}
