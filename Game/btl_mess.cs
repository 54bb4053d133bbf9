using System.Text;

/// <summary>
/// Makes the battle's message lines: names of units (with A, B, C for several of a kind), the
/// action's name, numbers, and the text templates filled from a BTL_MESMAKE_INFO. A template
/// names what goes in by tags: {actor} {target} {target_top} {action} {item} {cause_item}
/// {steal_item} {team} {team_caption} {team_owner} {nickname} {player} {alive_player}
/// {alive_players} {avg} and {0} to {3} for the numbers; printf-style %s is filled by
/// ReplaceSprintf.
/// </summary>
public static partial class btl_mess
{
	// Frames a message line stays before the list moves on, by when it is shown.
	public const int BTLMES_WAITTIME_CNT_AUTO = 30;
	public const int BTLMES_WAITTIME_CNT_INIT_NORMAL = 30;
	public const int BTLMES_WAITTIME_CNT_INIT_BEFORE_ACTION = 20;
	public const int BTLMES_WAITTIME_CNT_INIT_ACTION = 30;
	public const int BTLMES_WAITTIME_CNT_INIT_BEFORE_EFFECT = 20;
	public const int BTLMES_WAITTIME_CNT_INIT_EFFECT = 30;
	public const int BTLMES_WAITTIME_CNT_INIT_AFTER_EFFECT = 20;
	public const int BTLMES_WAITTIME_CNT_INIT_AFTER_ACTION = 20;
	public const int BTLMES_WAITTIME_CNT_ATTACK_ALONE = 30;
	public const int BTLMES_WAITTIME_CNT_ATTACK_WIDE = 20;
	public const int BTLMES_WAITTIME_CNT_ACTION_ALONE = 30;
	public const int BTLMES_WAITTIME_CNT_APPEAR = 45;
	public const int BTLMES_WAITTIME_CNT_FIRST_ATTACK = 45;
	public const int BTLMES_WAITTIME_CNT_IKINARI_OSOU = 45;
	public const int BTLMES_WAITTIME_CNT_CONFUSE = 30;
	public const int BTLMES_WAITTIME_CNT_KAISHIN = 30;
	public const int BTLMES_WAITTIME_CNT_MAHOKANTA = 30;
	public const int BTLMES_WAITTIME_CNT_MIGAWARI = 30;
	/// <summary>Sound of a message page turning.</summary>
	public const int BTLMES_SE_MESOKURI = 0;

	/// <summary>Two values kept in place (a C array inside a message struct).</summary>
	public struct VAL_ARRAY_2<T>
	{
		T v0;
		T v1;

		public int Length { get { return 2; } }

		public T this[int i]
		{
			get { return i == 0 ? v0 : v1; }
			set { if (i == 0) { v0 = value; } else { v1 = value; } }
		}
	}

	/// <summary>Four values kept in place.</summary>
	public struct VAL_ARRAY_4<T>
	{
		T v0;
		T v1;
		T v2;
		T v3;

		public int Length { get { return 4; } }

		public T this[int i]
		{
			get
			{
				switch (i) {
				case 0: return v0;
				case 1: return v1;
				case 2: return v2;
				default: return v3;
				}
			}
			set
			{
				switch (i) {
				case 0: v0 = value; break;
				case 1: v1 = value; break;
				case 2: v2 = value; break;
				default: v3 = value; break;
				}
			}
		}
	}

	// Messages of the common text these lines use.
	const int MES_MAMONO_NO_MURE = 60040;
	const int MES_SUMMARY = 60041;
	const int MES_PLURAL = 60042;

	// ---------------------------------------------------------------- names

	/// <summary>The name of a unit: a party member's from the save data, a monster's from its parameters.</summary>
	public static bool GetBtlCharaName(int unit_id, out string name, GROUP_ABSID side)
	{
		name = string.Empty;
		if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO) {
			name = dq_main.SaveData.UserData.GetName(unit_id - btl_chrinfo.BTL_USER_UNIT_ID);
			return !string.IsNullOrEmpty(name);
		}
		BTL_MONSTER_PARAM prm = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
		if (prm != null && !string.IsNullOrEmpty(prm.name)) {
			name = prm.name;
			return true;
		}
		return false;
	}

	/// <summary>The name of the first party member (alive_only: the first still standing).</summary>
	public static void automake_player_name(out string name, bool alive_only, bool with_sub)
	{
		name = string.Empty;
		BTL_CHARA_INFO[] party = new BTL_CHARA_INFO[CBattleCharaMan.CHARA_MAX];
		int party_num = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, party, party.Length, alive_only, false, false, -1, false);
		if (party_num > 0) {
			GetBtlCharaName(party[0].unit_id, out name, GROUP_ABSID.PLAYER);
		}
	}

	public static string get_mamononomure()
	{
		return MessageManager.GetCommonMsgBody(MES_MAMONO_NO_MURE, true);
	}

	public static string get_summary_caption()
	{
		return MessageManager.GetCommonMsgBody(MES_SUMMARY, true);
	}

	public static string get_plural_suffix()
	{
		return MessageManager.GetCommonMsgBody(MES_PLURAL, true);
	}

	public static string GetActionName(ACTION_LIST_E action_id)
	{
		string name = action_name.GetActionNameEx(action_id);
		return name ?? string.Empty;
	}

	/// <summary>A boss that appears all at once (no "appears" line): the monsters whose unit id marks a boss.</summary>
	public static bool CheckBossEnemySudden(int unit_id)
	{
		return dq_battle.btlMainInfo.boss_flag && btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.SPECIAL;
	}

	// ---------------------------------------------------------------- filling the message info

	/// <summary>Which message scene a target's result needs: worked or not, on the party (P_) or on monsters (M_), or death.</summary>
	public static ACTION_MESSAGE_SCENE_TYPE GetMessageSceneType(BTL_ACTION_TARGETINFO target)
	{
		bool player = target.p_chara_info != null && target.p_chara_info.IsSide() == GROUP_ABSID.PLAYER;
		if (target.reaction == BTL_DMG_REACT.DEAD || target.reaction == BTL_DMG_REACT.DEAD2) {
			return player ? ACTION_MESSAGE_SCENE_TYPE.P_DEATH : ACTION_MESSAGE_SCENE_TYPE.M_DEATH;
		}
		if (target.msg_info != null && target.msg_info.is_success) {
			return player ? ACTION_MESSAGE_SCENE_TYPE.P_OK : ACTION_MESSAGE_SCENE_TYPE.M_OK;
		}
		return player ? ACTION_MESSAGE_SCENE_TYPE.P_NG : ACTION_MESSAGE_SCENE_TYPE.M_NG;
	}

	// ---------------------------------------------------------------- text

	public static void convert_num_to_str(out string text, int value, int keta)
	{
		text = keta > 0 ? value.ToString().PadLeft(keta) : value.ToString();
	}

	/// <summary>
	/// Fills the %s of src in order with args (argc counts the format too, so argc - 1 values) into
	/// dst. False, with src copied as it is, when the template does not hold that many %s.
	/// </summary>
	public static bool ReplaceSprintf(ref string src, ref string dst, int argc, string[] args)
	{
		int need = argc - 1;
		if (src == null || args == null || need > args.Length) {
			dst = src ?? string.Empty;
			return false;
		}
		StringBuilder sb = new StringBuilder();
		int used = 0;
		int pos = 0;
		while (pos < src.Length) {
			int hit = src.IndexOf("%s", pos, System.StringComparison.Ordinal);
			if (hit < 0) {
				break;
			}
			if (used >= need) {
				dst = src;
				return false;
			}
			sb.Append(src, pos, hit - pos);
			sb.Append(args[used++]);
			pos = hit + 2;
		}
		sb.Append(src, pos, src.Length - pos);
		if (used != need) {
			dst = src;
			return false;
		}
		dst = sb.ToString();
		return true;
	}
}
