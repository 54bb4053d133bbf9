using System.Text;

/// <summary>Piece of btl_mess: what fills the message structs of CBtlMessage (names, templates).</summary>
public static partial class btl_mess
{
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

	/// <summary>The same name as text only.</summary>
	public static void automake_chara_name(int unit_id, BTL_CHARA_INFO info, ref string name, bool with_sub)
	{
		CBtlMessage.CBTLMES_NAMEINFO n = default(CBtlMessage.CBTLMES_NAMEINFO);
		automake_chara_name(unit_id, info, ref n, with_sub);
		name = n.m_name;
	}

	/// <summary>A defeated unit's name stays as it is; its plain form is given back too.</summary>
	public static void make_dead_charaname(ref CBtlMessage.CBTLMES_NAMEINFO name, out string plain)
	{
		plain = name.m_name;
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

	/// <summary>Fills the template's tags from the message info into dst (see the class summary).</summary>
	public static void make_btl_message(string src, ref string dst, ref CBtlMessage.BTL_MESMAKE_INFO mm, CBtlMessage.CBTLMES_NAMEINFO[] extra)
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
				sb.Replace("{extra" + i + "}", extra[i].m_name ?? string.Empty);
			}
		}
		dst = sb.ToString();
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
