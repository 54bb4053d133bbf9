/*
 * Static helpers for battle code. They convert between the menu tactics enum and the AI type enum,
 * and query dq_battle.btlChrMan for living monster groups and targets. They also turn the equipped
 * attack range in dq_main.SaveData into an attack action, fetch command names and monster count
 * suffixes from the message table, and read or change the Genki counter kept in save data.
 */
using Debug = cpp.Debug;
/// <summary>
/// 戦闘に関連するユーティリティ関数を集めたクラス
/// </summary>
public static class BattleUtility
{
	/// <summary>
	/// 戦闘陣形タイプ変換
	/// </summary>
	/// <returns>戦闘陣形タイプ列挙型</returns>
	public static PLAYER_AI_TYPE ConvertTacticsType(BattleTactics tac)
	{
		// The six pairs here are the exact inverse of the overload below, so MeireiSasero and
		// PLAYER_AI_TYPE.NULL map to each other both ways. An unlisted value asserts and falls
		// back to NULL.
		switch (tac)
		{
			case BattleTactics.GanganIkouze:
				return PLAYER_AI_TYPE.GANGAN;
			case BattleTactics.BatchiriGanbare:
				return PLAYER_AI_TYPE.BALANCE;
			case BattleTactics.InochiDaijini:
				return PLAYER_AI_TYPE.LIFE;
			case BattleTactics.JyumonTukauna:
				return PLAYER_AI_TYPE.NOSPELL;
			case BattleTactics.TensionTamero:
				return PLAYER_AI_TYPE.TENSION;
			case BattleTactics.MeireiSasero:
				return PLAYER_AI_TYPE.NULL;
		}

		Debug.Assert(false);
		return PLAYER_AI_TYPE.NULL;
	}

	/// <summary>
	/// 戦闘陣形タイプ変換
	/// </summary>
	/// <returns>表示用戦闘陣形タイプ列挙型</returns>
	public static BattleTactics ConvertTacticsType(PLAYER_AI_TYPE aiType)
	{
		switch (aiType)
		{
			case PLAYER_AI_TYPE.GANGAN:
				return BattleTactics.GanganIkouze;
			case PLAYER_AI_TYPE.BALANCE:
				return BattleTactics.BatchiriGanbare;
			case PLAYER_AI_TYPE.LIFE:
				return BattleTactics.InochiDaijini;
			case PLAYER_AI_TYPE.NOSPELL:
				return BattleTactics.JyumonTukauna;
			case PLAYER_AI_TYPE.TENSION:
				return BattleTactics.TensionTamero;
			case PLAYER_AI_TYPE.NULL:
				return BattleTactics.MeireiSasero;
		}

		// An unlisted AI type asserts and falls back to MeireiSasero.
		Debug.Assert(false);
		return BattleTactics.MeireiSasero;
	}

	/// <summary>
	/// 攻撃対象モンスターが存在するかを戻す
	/// </summary>
	/// <returns>true=存在する</returns>
	public static bool IsLivingTargetMonster(GROUP_ID groupId, short groupListId, TARGET_RANGE attackAttr)
	{
		bool isValid = false;
		// groupListId is read only for TARGET_RANGE.ONE; the group and all-monster cases look at
		// whole groups. NONE and any unlisted range return false.
		switch (attackAttr)
		{
			case TARGET_RANGE.NONE:
				UIDebug.LogWarning("AttackTargetAttr is none.");
				break;
			case TARGET_RANGE.ONE:
				{
					BTL_CHARA_INFO chara = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, groupListId);
					if (chara != null && dq_battle.btlChrMan.IsValidCharaInfo(chara))
						isValid = true;
				}
				break;
			case TARGET_RANGE.GROUP:
			case TARGET_RANGE.GROUP_OMIT_SELF:
				if (!dq_battle.btlChrMan.IsAllDeadInGroup(groupId))
					isValid = true;
				break;
			case TARGET_RANGE.ALL:
			case TARGET_RANGE.ALL_OMIT_SELF:
				// Scans MONSTER_A through MONSTER_D by numeric value, so the enum must keep those
				// groups contiguous. The inner break ends only this loop.
				for (int monsterGroupId = (int)GROUP_ID.MONSTER_A; monsterGroupId <= (int)GROUP_ID.MONSTER_D; ++monsterGroupId)
				{
					var groupid = (GROUP_ID)monsterGroupId;
					if (!dq_battle.btlChrMan.IsAllDeadInGroup(groupid))
					{
						isValid = true;
						break;
					}
				}
				break;
		}

		return isValid;
	}

	/// <summary>
	/// 生存かつ一番先頭のグループIDを獲得する
	/// </summary>
	public static GROUP_ID GetShortestGroupId()
	{
		// Groups are checked in ascending enum order, so MONSTER_A wins whenever it has a
		// survivor. If every group is dead, it asserts and returns GROUP_ID.NONE.
		for (int groupId = (int)GROUP_ID.MONSTER_A; groupId <= (int)GROUP_ID.MONSTER_D; ++groupId)
		{
			var gid = (GROUP_ID)groupId;
			if (!dq_battle.btlChrMan.IsAllDeadInGroup(gid))
				return gid;
		}

		Debug.Assert(false);
		return GROUP_ID.NONE;
	}

	/// <summary>
	/// 生存かつ指定グループの先頭idを獲得する
	/// </summary>
	public static short GetShortestGroupListId(GROUP_ID groupId)
	{
		// The result depends on the order in which GetAliveMonsters yields characters. If the
		// group has no survivor, it asserts and returns -1.
		foreach (var chara in dq_battle.btlChrMan.GetAliveMonsters())
		{
			if (chara.group_id != groupId)
				continue;

			return chara.group_list_id;
		}

		Debug.AssertMsg(false, "GetShortestGroupListId Error: {0}", groupId);
		return -1;
	}

	/// <summary>
	/// 生存モンスターのN番目のidを取得する
	/// </summary>
	public static short GetNthGroupListId(GROUP_ID groupId, int n)
	{
		// n is zero-based and counts only living members of groupId. With n = 1 the second living
		// member found is returned. A negative n, or one at or above the living count, asserts and
		// returns -1.
		int index = 0;
		foreach (var chara in dq_battle.btlChrMan.GetAliveMonsters())
		{
			if (chara.group_id != groupId)
				continue;

			if (index == n)
			{
				UIDebug.Log(string.Format("GetNthGroupListId: {0} {1} -> {2}", groupId, n, chara.group_list_id));
				return chara.group_list_id;
			}

			++index;
		}

		Debug.AssertMsg(false, "GetNthGroupListId Error: {0} {1}", groupId, n);
		return -1;
	}

	/// <summary>
	/// 	<para>攻撃出来る範囲からコマンドを設定する</para>
	/// </summary>
	public static ACTION_LIST_E GetAttackActionID(int order)
	{
		var user = dq_main.SaveData.UserData;
		var unitId = GUIUtility.GetUnitIDByOrder(order);
		var target = user.BtlActionRange(unitId);
		// The stored range value is cast straight to the enum. Any range not listed below gives
		// the plain ATTACK action.
		var range = (CUserData.SOUBI_SUBEKI_TAISYOU)target;

		switch (range)
		{
			case CUserData.SOUBI_SUBEKI_TAISYOU.TO_NUM1:
				return ACTION_LIST_E.ATTACK_WHIP;
			case CUserData.SOUBI_SUBEKI_TAISYOU.TO_NUM3:
				return ACTION_LIST_E.ATTACK_WHIP_ALL;
			case CUserData.SOUBI_SUBEKI_TAISYOU.BUTAI_NUM1:
				return ACTION_LIST_E.ATTACK_BOOMERANG;
			case CUserData.SOUBI_SUBEKI_TAISYOU.TO_TEKKYUU_GROUP:
				return ACTION_LIST_E.ATTACK_TEKKYUU_GROUP;
			case CUserData.SOUBI_SUBEKI_TAISYOU.TO_TEKKYUU_TRID:
				return ACTION_LIST_E.ATTACK_TEKKYUU_ALL;
			default:
				break;
		}

		return ACTION_LIST_E.ATTACK;
	}

	/// <summary>
	/// コマンドの種類に対応するコマンド名の取得
	/// </summary>
	public static string GetCommandString(BattleCommand cmd)
	{
		// The seven commands use consecutive messages 62101 to 62107; any other command gives an
		// empty string.
		switch (cmd)
		{
			case BattleCommand.Attack:
				return MessageManager.GetCommonMsgBody(62101, true);
			case BattleCommand.Tools:
				return MessageManager.GetCommonMsgBody(62102, true);
			case BattleCommand.Spell:
				return MessageManager.GetCommonMsgBody(62103, true);
			case BattleCommand.Guard:
				return MessageManager.GetCommonMsgBody(62104, true);
			case BattleCommand.Ability:
				return MessageManager.GetCommonMsgBody(62105, true);
			case BattleCommand.Store:
				return MessageManager.GetCommonMsgBody(62106, true);
			case BattleCommand.Strategy:
				return MessageManager.GetCommonMsgBody(62107, true);
		}

		return string.Empty;
	}

	/// <summary>
	/// 元気状態の判定
	/// </summary>
	public static bool IsAtGenki()
	{
		// A count of zero or below means Genki is not active.
		return BattleUtility.GetGenkiCount() > 0;
	}

	/// <summary>
	/// 元気状態の残り回数を取得
	/// </summary>
	public static int GetGenkiCount()
	{
		return dq_main.SaveData.UserData.PersistItem.Genki;
	}

	/// <summary>
	/// 元気カウントを設定を設定
	/// </summary>
	public static void SetGenkiCount(int count)
	{
		dq_main.SaveData.UserData.PersistItem.Genki = count;
	}

	/// <summary>
	/// 元気カウントを設定を増加
	/// </summary>
	public static void AddGenkiCount(int count)
	{
		// A negative count lowers the stored value, and the sum is written without any bounds
		// check.
		BattleUtility.SetGenkiCount(BattleUtility.GetGenkiCount() + count);
	}

	public static string GetMonsterNumString(int num)
	{
		string result = string.Empty;

		// For num of 1 or less the result is the empty string. For larger values the text of
		// message 60505 is followed by the number, so num = 3 under LANG_USA gives that text plus
		// "3".
		if (1 < num)
		{
			switch (lang_func.GetLanguageCode())
			{
				case eDQ_LANG_CODE.LANG_USA:
				case eDQ_LANG_CODE.LANG_FRA:
				case eDQ_LANG_CODE.LANG_KOR:
					result = MessageManager.GetCommonMsgBody(60505) + num.ToString();
					break;
				default:
					// Languages other than the three above get the number converted by
					// Utility.ToZenkaku instead of int.ToString.
					result = MessageManager.GetCommonMsgBody(60505) + Utility.ToZenkaku(num);
					break;
			}
		}

		return result;
	}
}
