using System;

/// <summary>
/// The party's shared parameter rules: who is in the party and alive, money, healing, level-ups
/// with the spells learned on the way, equipment slots and curses, the bag's item slots, the
/// actions a member can use (spells, skills, items) for menus and the battle AI.
/// </summary>
public static class user_param
{
	/// <summary>Result of CUserData.CheckEquipListNo.</summary>
	public static class EquipStatus
	{
		public const int RELEASE	= 0;	// 装備していない
		public const int EQUIP		= 1;	// 装備中
	}

	/// <summary>The equipped slots of one member, listed by PrintNowEquipList.</summary>
	public class EQUIP_SORT
	{
		public int		EquipNum;
		public int[]	EquipPos = new int[(int)EQUIP_ITEM.EQUIP_ITEM_NUM];
		public int		NowPos = -1;
		public int		TopPos = -1;
	}

	/// <summary>
	/// The actions a member may choose in battle: action_id[0] is the plain attack, then spells,
	/// skills and items (use_item_no the item, use_have_item_no its place in the member's list).
	/// </summary>
	public class DQ_AI_PARAM
	{
		public const int ACTION_MAX = 128;

		public int		action_num;
		public int[]	action_id = new int[ACTION_MAX];
		public int[]	use_item_no = new int[ACTION_MAX];
		public int[]	use_have_item_no = new int[ACTION_MAX];

		public void Clear()
		{
			action_num = 0;
			for (int i = 0; i < ACTION_MAX; i++) {
				action_id[i] = 0;
				use_item_no[i] = 0;
				use_have_item_no[i] = -1;
			}
		}

		public void Add(int action, int item_no = 0, int have_no = -1)
		{
			if (action_num >= ACTION_MAX) {
				return;
			}
			action_id[action_num] = action;
			use_item_no[action_num] = item_no;
			use_have_item_no[action_num] = have_no;
			action_num++;
		}
	}

	public static EQUIP_SORT Equip_Sort = new EQUIP_SORT();

	/// <summary>
	/// Default names of the four members, four per language code (lang * 4 + member), used when
	/// the language's word table gives none.
	/// </summary>
	public static readonly string[] main_chara_name = MakeDefaultNames();

	private static string[] MakeDefaultNames()
	{
		const int LANG_NUM = 10;
		string[] names = new string[LANG_NUM * 4];
		for (int i = 0; i < names.Length; i++) {
			names[i] = "Member" + (i % 4 + 1);
		}
		return names;
	}

	/// <summary>
	/// Items member 2 may also wield as swords once her short-sword skill gives the sword bit
	/// (CUserData.CheckZesicaEnableSword); 0 ends the table. Built from the item table: every
	/// sword.
	/// </summary>
	public static int[] CheckZesicaEnableSwordTbl
	{
		get {
			if (zesica_sword_tbl == null || zesica_sword_items != itemdata.GetItemListNum()) {
				zesica_sword_items = itemdata.GetItemListNum();
				System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
				for (int i = 0; i < zesica_sword_items; i++) {
					ITEM_LIST_INFO info = itemdata.GetItemListInfoIndex(i);
					if (info != null && info.type2 == (int)EQUIPTYPE.WTYPE_SWORD && 0 < info.unique_no) {
						list.Add(info.unique_no);
					}
				}
				list.Add(0);
				zesica_sword_tbl = list.ToArray();
			}
			return zesica_sword_tbl;
		}
	}
	private static int[] zesica_sword_tbl;
	private static int zesica_sword_items = -1;

	private static CUserData User
	{
		get { return dq_main.SaveData.UserData; }
	}

	//==================================================================
	//	パーティ
	//==================================================================

	/// <summary>1 when member unit_id is in the party.</summary>
	public static int CheckCharaNowParty(int unit_id)
	{
		return User.CheckCharaNowParty(unit_id) ? 1 : 0;
	}

	/// <summary>How many members the party has now.</summary>
	public static int CheckNowPartyExistNum()
	{
		int n = 0;
		for (int i = 0; i < ConstDef.DQ_PARTY_NUM; i++) {
			if (0 <= User.GetPartyOrder(i)) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// The member at party position order: 0 when alive, 1 when down (0 HP), -1 when nobody is
	/// there.
	/// </summary>
	public static int CheckPartyStatus(int order)
	{
		int cid = User.GetPartyOrder(order);
		if (cid < 0 || ConstDef.DQ_PARTY_NUM <= cid) {
			return -1;
		}
		return (User.GetHp(cid) > 0) ? 0 : 1;
	}

	/// <summary>
	/// The member at party position order; mode 1 counts the sub members too.
	/// </summary>
	public static int GetPartyCharaID(int order, int mode = 0)
	{
		return (mode == 0) ? User.GetPartyOrder(order) : User.GetPartyOrderSubPlayer(order);
	}

	/// <summary>The first member of the party line who is alive (the first member when all are down).</summary>
	public static int GetPartyLiveTop()
	{
		int first = -1;
		for (int i = 0; i < ConstDef.DQ_PARTY_NUM; i++) {
			int cid = User.GetPartyOrder(i);
			if (cid < 0) {
				continue;
			}
			if (first < 0) {
				first = cid;
			}
			if (User.GetHp(cid) > 0) {
				return cid;
			}
		}
		return (first < 0) ? 0 : first;
	}

	public static int GetPartyMoney()
	{
		return User.Money;
	}

	/// <summary>HP of the member at party position order.</summary>
	public static int GetPartyHp(int order)
	{
		int cid = User.GetPartyOrder(order);
		return (cid < 0) ? 0 : User.GetHp(cid);
	}

	/// <summary>The name of member unit_id as registered.</summary>
	public static string GetNameregistUnit(int unit_id)
	{
		return User.GetName(unit_id);
	}

	/// <summary>
	/// Fully heals what ratio's bits name for member cid: 1 HP, 2 MP (a lost battle passes 7 for
	/// full recovery).
	/// </summary>
	public static void HealPartyAllParam(int cid, int ratio)
	{
		if (!User.CheckCharaNowParty(cid)) {
			return;
		}
		if ((ratio & 1) != 0) User.AddHp(cid, User.GetHpMax(cid));
		if ((ratio & 2) != 0) User.AddMp(cid, User.GetMpMax(cid));
	}

	public static void HealPartyAllParamAll(int ratio)
	{
		for (int cid = 0; cid < ConstDef.DQ_PARTY_NUM; cid++) {
			HealPartyAllParam(cid, ratio);
		}
	}

	/// <summary>
	/// Raises member unit_id to level (growing its parameters one level at a time), then learns
	/// the spells of every level up to the one reached (those of the level it stood at too).
	/// </summary>
	public static void PlayerLevelUp(int unit_id, int level)
	{
		DQ_PERSON_STATUS_PARAM param = User.GetUnitParamCharaID(unit_id);
		if (param == null) {
			return;
		}
		int[] learned = new int[DQ_AI_PARAM.ACTION_MAX];
		while (User.GetLevel(unit_id) < level && User.GetLevel(unit_id) < PLAYER_GROW_PARAMDATA.LV_MAX) {
			User.LevelUp(unit_id, new CUserData.LEVELUP_INFO());
		}
		CheckUserActMagicTable(unit_id, param, learned, ACTION_TYPE.SPELL);
	}

	//==================================================================
	//	装備
	//==================================================================

	/// <summary>
	/// The equipment slot (EQUIP_ITEM) an item goes in: item types 1..5 are weapon, armour,
	/// shield, helmet, accessory; anything else is -1.
	/// </summary>
	public static int equip_type_convert2(int item_no)
	{
		int type = itemdata.GetItemType(item_no);
		if (1 <= type && type <= (int)EQUIP_ITEM.EQUIP_ITEM_NUM) {
			return type - 1;
		}
		return -1;
	}

	/// <summary>
	/// The parameter (index in CUserData.GetCharaParam's list) an item's effect type raises:
	/// attack, defence, speed, wisdom, then the last two entries.
	/// </summary>
	public static int convert_userparam_voltype(int effect_type)
	{
		int[] tbl = { 0, 2, 1, 3, 5, 6 };
		return (0 <= effect_type && effect_type < tbl.Length) ? tbl[effect_type] : 0;
	}

	/// <summary>The parameter an empty slot shows: attack for the weapon, defence for the rest.</summary>
	public static int equip_param_convert(int equip_type)
	{
		return (equip_type == (int)EQUIP_ITEM.EQUIP_ITEM_WEAPON) ? 0 : 2;
	}

	/// <summary>1 when the item in slot kind of member cid is cursed.</summary>
	public static int NowCurseEquip(int cid, EQUIP_ITEM kind, int opt)
	{
		int item_no = User.GetNowEquipNo(cid, (int)kind);
		if (item_no <= 0) {
			return 0;
		}
		return (itemdata.IsCheckItemBit(item_no, itemdata.ITEMBIT_CURSE) != 0) ? 1 : 0;
	}

	/// <summary>How many cursed items member cid wears.</summary>
	public static int NowCurseEquipAll(int cid)
	{
		int n = 0;
		for (int k = 0; k < (int)EQUIP_ITEM.EQUIP_ITEM_NUM; k++) {
			n += NowCurseEquip(cid, (EQUIP_ITEM)k, 0);
		}
		return n;
	}

	public static void EquipSort_InitStruct()
	{
		Equip_Sort.EquipNum = 0;
		for (int i = 0; i < Equip_Sort.EquipPos.Length; i++) {
			Equip_Sort.EquipPos[i] = -1;
		}
		Equip_Sort.NowPos = -1;
		Equip_Sort.TopPos = -1;
	}

	/// <summary>
	/// Lists which places of member cid's item list are equipped (Equip_Sort); now_pos and top_pos
	/// are the two places just swapped, if any.
	/// </summary>
	public static void PrintNowEquipList(int cid, int now_pos = -1, int top_pos = -1)
	{
		Equip_Sort.EquipNum = 0;
		Equip_Sort.NowPos = now_pos;
		Equip_Sort.TopPos = top_pos;
		CPartyItemData items = User.PartyItemData;
		for (int k = 0; k < Equip_Sort.EquipPos.Length; k++) {
			int pos = (items != null) ? items.SearchNowEquip(cid, k) : -1;
			Equip_Sort.EquipPos[k] = pos;
			if (0 <= pos) {
				Equip_Sort.EquipNum++;
			}
		}
	}

	/// <summary>
	/// After the items changed: the tables built from them (swords usable by member 2) are made
	/// again on next use.
	/// </summary>
	public static void ItemListReload()
	{
		zesica_sword_tbl = null;
	}

	//==================================================================
	//	ふくろ
	//==================================================================

	/// <summary>The first of the first len bag slots holding item_no, or null.</summary>
	public static USER_ITEM_DATA SearchUSER_ITEM_DATA(int item_no, USER_ITEM_DATA[] hukuro, int len)
	{
		for (int i = 0; i < len && i < hukuro.Length; i++) {
			if (hukuro[i].item_no == item_no && 0 < hukuro[i].num) {
				return hukuro[i];
			}
		}
		return null;
	}

	/// <summary>The first empty one of the first len bag slots, or null when the bag is full.</summary>
	public static USER_ITEM_DATA SpaceUSER_ITEM_DATA(USER_ITEM_DATA[] hukuro, int len)
	{
		for (int i = 0; i < len && i < hukuro.Length; i++) {
			if (hukuro[i].item_no <= 0 || hukuro[i].num <= 0) {
				return hukuro[i];
			}
		}
		return null;
	}

	public static void SwapUSER_ITEM_DATA(USER_ITEM_DATA a, USER_ITEM_DATA b)
	{
		var item_no = a.item_no;
		var num = a.num;
		a.item_no = b.item_no;
		a.num = b.num;
		b.item_no = item_no;
		b.num = num;
	}

	public static void SwapUSER_PERSON_ITEM_DATA(USER_PERSON_ITEM_DATA a, USER_PERSON_ITEM_DATA b)
	{
		var item_no = a.item_no;
		a.item_no = b.item_no;
		b.item_no = item_no;
	}

	//==================================================================
	//	行動
	//==================================================================

	/// <summary>
	/// Spell number i of a member's spell table is learned when bit i of the member's magic bits
	/// is set (LearnSpell/IsLearningSpell with 1 &lt;&lt; i).
	/// </summary>
	private static bool IsLearnedSpell(int unit_id, int i)
	{
		return i < 32 && User.IsLearningSpell(unit_id, 1 << i) != 0;
	}

	/// <summary>
	/// The actions member unit_id can use in scene use_scene (battle or field) of kind act_type,
	/// written into tbl from start (at most max); returns how many. Spells come from the member's
	/// action table and must be learned; skills are those its skill points have taught
	/// (player_grow.GetLearningSkill), and with equip_check only those its weapon allows.
	/// </summary>
	public static int GetUseableActMagicList(int unit_id, ACTION_RADIUS use_scene, int[] tbl, int start, int max, ACTION_TYPE act_type, int equip_check)
	{
		int num = 0;
		P_ACTLIST_TABLE act = player_grow.GetActListInfo(unit_id);
		if (act == null) {
			return 0;
		}
		bool battle = (use_scene == ACTION_RADIUS.BATTLE || use_scene == ACTION_RADIUS.CONSUME_ON_BATTLE);
		if (act_type == ACTION_TYPE.SPELL) {
			short[] src = battle ? act.btl_magic_act : act.nml_act;
			for (int i = 0; i < src.Length && num < max && start + num < tbl.Length; i++) {
				if (0 < src[i] && IsLearnedSpell(unit_id, i)) {
					tbl[start + num++] = src[i];
				}
			}
		} else if (act_type == ACTION_TYPE.SKILL) {
			LEARN_SKILL_INFO[] skills = new LEARN_SKILL_INFO[LEARN_SKILL_INFO_HEADER.LEARNING_SKILL_MAX + 1];
			int lv = User.GetLevel(unit_id);
			for (int n = 0; n < 5; n++) {
				SKILL_INDEX_ID line = player_grow.get_personal_skill_id(unit_id, n);
				int cnt = player_grow.GetLearningSkill(unit_id, line, User.GetSkillParam(unit_id, n), lv, skills);
				for (int k = 0; k < cnt && num < max && start + num < tbl.Length; k++) {
					int action = skills[k].action_id;
					if (battle && Array.IndexOf(act.btl_tokugi_act, (short)action) < 0) {
						continue;
					}
					if (equip_check != 0 && player_grow.CheckEnableUseSkill(unit_id, (ACTION_LIST_E)action, 0) != 0) {
						continue;
					}
					if (Array.IndexOf(tbl, action, start, num) < 0) {
						tbl[start + num++] = action;
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// The battle AI's action list for the member in scene slot scene_id: the plain attack, the
	/// usable spells (none under the "no spells" tactics) and skills, and with items also each
	/// carried item that has a battle action. ai_type -1 takes the member's own tactics.
	/// </summary>
	public static void GetPlayerAiActionParam(int scene_id, DQ_AI_PARAM param, int ai_type, bool items)
	{
		param.Clear();
		int unit_id = scene_id;
		P_ACTLIST_TABLE act = player_grow.GetActListInfo(unit_id);
		param.Add((act != null && 0 < act.nml_act[0]) ? act.nml_act[0] : (int)ACTION_LIST_E.ATTACK);
		if (ai_type < 0) {
			ai_type = User.GetTactics(unit_id);
		}
		int[] tbl = new int[DQ_AI_PARAM.ACTION_MAX];
		if (ai_type != (int)PLAYER_AI_TYPE.NOSPELL) {
			int n = GetUseableActMagicList(unit_id, ACTION_RADIUS.BATTLE, tbl, 0, tbl.Length, ACTION_TYPE.SPELL, 0);
			for (int i = 0; i < n; i++) {
				param.Add(tbl[i]);
			}
		}
		int s = GetUseableActMagicList(unit_id, ACTION_RADIUS.BATTLE, tbl, 0, tbl.Length, ACTION_TYPE.SKILL, 1);
		for (int i = 0; i < s; i++) {
			param.Add(tbl[i]);
		}
		if (items && User.PartyItemData != null) {
			for (int pos = 0; pos < GameConst.PLIST_LENGE; pos++) {
				int item_no = User.PartyItemData.GetItemListNo(unit_id, pos);
				if (item_no <= 0) {
					continue;
				}
				int action = itemdata.GetActionBattleID(item_no);
				if (0 < action) {
					param.Add(action, item_no, pos);
				}
			}
		}
	}

	/// <summary>
	/// After a level-up: the spells of the member's spell table whose level has been reached and
	/// that are not learned yet are learned now and written into new_table; returns how many.
	/// Skills come from skill points, not levels, so for them it reports nothing new.
	/// </summary>
	public static int CheckUserActMagicTable(int unit_id, DQ_PERSON_STATUS_PARAM param, int[] new_table, ACTION_TYPE act_type)
	{
		if (act_type != ACTION_TYPE.SPELL || param == null) {
			return 0;
		}
		int num = 0;
		int lv = param.GetLevel();
		for (int i = 0; i < USER_ACTTBL_MAGIC_INFO_TABLE.DATA_NUM && i < 32; i++) {
			USER_ACTTBL_MAGIC_INFO info = player_grow.GetUserActMagicInfo(unit_id, i);
			if (info == null || info.action_id <= 0 || lv < info.lv) {
				continue;
			}
			if (IsLearnedSpell(unit_id, i)) {
				continue;
			}
			User.LearnSpell(unit_id, 1 << i);
			if (num < new_table.Length) {
				new_table[num++] = info.action_id;
			}
		}
		return num;
	}

	/// <summary>
	/// The learned spells of the member that grow stronger at level lv (their table entry has a
	/// power-up level equal to lv), at most max into table; returns how many. kind 2 counts spells.
	/// </summary>
	public static int CheckPowerupUserAct(int unit_id, int lv, int[] table, int max, int kind)
	{
		int num = 0;
		for (int i = 0; i < USER_ACTTBL_MAGIC_INFO_TABLE.DATA_NUM && num < max; i++) {
			USER_ACTTBL_MAGIC_INFO info = player_grow.GetUserActMagicInfo(unit_id, i);
			if (info == null || info.action_id <= 0 || info.powerup_lv != lv) {
				continue;
			}
			if (IsLearnedSpell(unit_id, i)) {
				table[num++] = info.action_id;
			}
		}
		return num;
	}
}
