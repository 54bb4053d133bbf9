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

	/// <summary>A unit's name for a message, with its letter (A, B...) when more of its kind are in battle.</summary>
	public static void automake_chara_name(int unit_id, BTL_CHARA_INFO info, ref CBtlMessage.CBTLMES_NAMEINFO name, bool with_sub)
	{
		string base_name;
		GROUP_ABSID side = info != null ? info.IsSide() : GROUP_ABSID.MONSTER;
		GetBtlCharaName(unit_id, out base_name, side);
		name.m_name = base_name;
		name.m_unit_id = unit_id;
		name.m_side = side;
		name.m_num = 1;
		name.sub_id = 0;
		if (with_sub && info != null && side == GROUP_ABSID.MONSTER
			&& dq_battle.btlChrMan.CountUnit(unit_id, null, false, false, false, -1, false) > 1) {
			name.sub_id = (sbyte)info.monster_sub_id;
			name.m_name = base_name + (char)('A' + info.monster_sub_id);
		}
	}

	/// <summary>The name of the first party member (alive_only: the first still standing).</summary>
	public static void automake_player_name(out string name, bool alive_only, bool with_sub)
	{
		name = string.Empty;
		BTL_CHARA_INFO[] party = new BTL_CHARA_INFO[CBattleCharaMan.CHARA_MAX];
		int num = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, party, party.Length, alive_only, false, false, -1, false);
		if (num > 0) {
			GetBtlCharaName(party[0].unit_id, out name, GROUP_ABSID.PLAYER);
		}
	}

	/// <summary>A defeated unit's name stays as it is; its plain form is given back too.</summary>
	public static void make_dead_charaname(ref CBtlMessage.CBTLMES_NAMEINFO name, out string plain)
	{
		plain = name.m_name;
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

	/// <summary>In an event battle the enemies go by the name of the first monster standing.</summary>
	public static bool GetEventBattleEnemyName(ref CBtlMessage.CBTLMES_NAMEINFO name)
	{
		if (!dq_ctrl_ext.IsRunEventBattle()) {
			return false;
		}
		BTL_CHARA_INFO[] monsters = new BTL_CHARA_INFO[1];
		if (dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, monsters, 1, true, false, false, -1, false) == 0) {
			return false;
		}
		string ev_name;
		if (!GetBtlCharaName(monsters[0].unit_id, out ev_name, GROUP_ABSID.MONSTER)) {
			return false;
		}
		name.m_name = ev_name;
		return true;
	}

	/// <summary>A boss that appears all at once (no "appears" line): the monsters whose unit id marks a boss.</summary>
	public static bool CheckBossEnemySudden(int unit_id)
	{
		return dq_battle.btlMainInfo.boss_flag && btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.SPECIAL;
	}

	// ---------------------------------------------------------------- filling the message info

	/// <summary>
	/// Fills the message info from the action being shown: the actor's name, the first target's
	/// name (and the count of targets), the action name; the flags drop the letter from the names
	/// (no_sub_actor, no_sub_target), take the target from the self reaction, leave the action name
	/// out, and count the whole party.
	/// </summary>
	public static void convert_mesmake_info(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, ref CBtlMessage.BTL_MESMAKE_INFO mm, bool no_sub_actor, bool no_sub_target, bool self_reaction, bool no_action, bool count_party)
	{
		BTL_CHARA_INFO actor = info.action_chara;
		if (actor != null) {
			automake_chara_name(actor.unit_id, actor, ref mm.actor_name, !no_sub_actor);
		}
		VIS_COMMAND_OBJ vis = info.visobj;
		if (vis != null && vis.target_info != null && vis.target_info.Length > 0 && vis.target_info[0] != null) {
			BTL_ACTION_TARGETINFO t = vis.target_info[0];
			automake_chara_name(t.target_unit_id, t.p_chara_info, ref mm.target_name, !no_sub_target);
			mm.target_top.Copy(ref mm.target_name);
			mm.target_chara_num = vis.target_idnum;
		}
		if (!no_action && actor != null) {
			mm.SetActionName(actor.ai_params.action_id);
		}
		if (count_party) {
			mm.party_chara_num = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, CBattleCharaMan.CHARA_MAX, true, false, false, -1, false);
		}
		mm.m_MakeArgInfo.Copy(ref info);
	}

	/// <summary>The target of a "stand in" (migawari) is the one it protected; the stand-in acts for it.</summary>
	public static void convert_mesmake_info_for_migawari(ref CBtlMessage.BTL_MESMAKE_ARGINFO info, ref CBtlMessage.BTL_MESMAKE_INFO mm, BTL_CHARA_INFO stand_in, BTL_CHARA_INFO protected_chara)
	{
		if (stand_in != null) {
			automake_chara_name(stand_in.unit_id, stand_in, ref mm.actor_name, true);
		}
		if (protected_chara != null) {
			automake_chara_name(protected_chara.unit_id, protected_chara, ref mm.target_name, true);
		}
	}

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

	/// <summary>The line telling how a target reacted (its damage or heal), made from the extra message of the reaction.</summary>
	public static string get_reaction_str(short reaction, ref CBtlMessage.BTL_MESMAKE_ARGINFO info, BTL_ACTION_TARGETINFO target)
	{
		string text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.DMG_REACTION);
		if (string.IsNullOrEmpty(text)) {
			return string.Empty;
		}
		CBtlMessage.BTL_MESMAKE_INFO mm = new CBtlMessage.BTL_MESMAKE_INFO();
		mm.Initialize();
		automake_chara_name(target.target_unit_id, target.p_chara_info, ref mm.target_name, true);
		mm.SetValue(0, target.GetChngPoint(), 0);
		string result = string.Empty;
		make_btl_message(text, ref result, ref mm, null);
		return result;
	}

	// ---------------------------------------------------------------- text

	public static void convert_num_to_str(out string text, int value, int keta)
	{
		text = keta > 0 ? value.ToString().PadLeft(keta) : value.ToString();
	}

	/// <summary>Fills the template's tags from the message info into dst (see the class summary).</summary>
	public static void make_btl_message(string src, ref string dst, ref CBtlMessage.BTL_MESMAKE_INFO mm, string[] extra)
	{
		if (src == null) {
			dst = string.Empty;
			return;
		}
		StringBuilder sb = new StringBuilder(src);
		sb.Replace("{actor}", mm.actor_name.m_name ?? string.Empty);
		sb.Replace("{target}", mm.target_name.m_name ?? string.Empty);
		sb.Replace("{target_top}", mm.target_top.m_name ?? string.Empty);
		sb.Replace("{action}", mm.action ?? string.Empty);
		sb.Replace("{item}", mm.item_name.m_name ?? string.Empty);
		sb.Replace("{cause_item}", mm.cause_item ?? string.Empty);
		sb.Replace("{steal_item}", mm.steal_item ?? string.Empty);
		sb.Replace("{team}", mm.team_name ?? string.Empty);
		sb.Replace("{team_caption}", mm.team_caption ?? string.Empty);
		sb.Replace("{team_owner}", mm.team_owner ?? string.Empty);
		sb.Replace("{nickname}", mm.nick_name ?? string.Empty);
		sb.Replace("{player}", mm.player_top ?? string.Empty);
		sb.Replace("{alive_player}", mm.alive_player_top ?? string.Empty);
		sb.Replace("{alive_players}", mm.alive_players ?? string.Empty);
		sb.Replace("{avg}", mm.avg_header ?? string.Empty);
		for (int i = 0; i < CBtlMessage.BTL_MESMAKE_INFO.VALUES_NUM; i++) {
			sb.Replace("{" + i + "}", mm.str_values[i] ?? string.Empty);
		}
		if (extra != null) {
			for (int i = 0; i < extra.Length; i++) {
				sb.Replace("{extra" + i + "}", extra[i] ?? string.Empty);
			}
		}
		dst = sb.ToString();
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

	/// <summary>The recipe hint a battle may give (the extra message RECIPENOTE with the recipe's number).</summary>
	public static bool GetRecipeHintMessage(ref string dst, int recipe_no)
	{
		string text = btl_msg_act.GetBtlExtMessageText(BTLMES_ID.RECIPENOTE);
		if (string.IsNullOrEmpty(text) || recipe_no < 0) {
			return false;
		}
		CBtlMessage.BTL_MESMAKE_INFO mm = new CBtlMessage.BTL_MESMAKE_INFO();
		mm.Initialize();
		mm.SetValue(0, recipe_no, 0);
		make_btl_message(text, ref dst, ref mm, null);
		return true;
	}
}
