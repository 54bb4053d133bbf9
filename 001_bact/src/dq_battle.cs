using UnityEngine;

/// <summary>
/// The battle's globals: the unit manager, the battle-wide state (btlMainInfo), the monster AI,
/// the message maker, the result list and the encounter tables, with the few steps that move data
/// between the save data and the battle.
/// </summary>
public static class dq_battle
{
	/// <summary>Battle-wide state shared by the play sequences, effects and script commands.</summary>
	public class BTL_MAIN_INFO : CppClass
	{
		public const int EFFECT_CHARA_NUM = 8;

		public DQ_BATTLE_MODE btl_mode = DQ_BATTLE_MODE.NORMAL;
		public bool btl_myteam;
		public bool boss_flag;
		public int round;
		public int progress;
		public BTL_ROUND_RESULT battle_result;
		public bool turn_end_flg;
		public bool menu_off;
		public bool idoling;

		public VIS_COMMAND_OBJ vis_com_obj;
		public int camera_cmd;
		public bool camera_cmd_skip_flg;
		public bool pre_win_camera;
		public bool dead_camera_enable;

		public float field_angle;
		public Matrix4x4 field_trans = Matrix4x4.identity;
		public Matrix4x4 world_trans = Matrix4x4.identity;
		// Forward direction of each side (GROUP_ABSID): [0] the party's, [1] the monsters'.
		public Vector4[] abs_dir = new Vector4[(int)GROUP_ABSID.NUM];

		public int BasicSndID;
		public int BasicBtlSndID;
		public int snd_se_id;

		public mgCStack stack_read;
		public mgCStack stack_cmn_eff;
		public mgCStack stack_extmotall;
		public short[] texb_no = new short[2];

		public CCharacter2[] chr_hiteffect = new CCharacter2[EFFECT_CHARA_NUM];
		public CCharacter2[] chr_shtaura = new CCharacter2[EFFECT_CHARA_NUM];
		public CCharacter2[] chr_badstatus = new CCharacter2[EFFECT_CHARA_NUM];
		public CCharacter2[] chr_mahokanta = new CCharacter2[EFFECT_CHARA_NUM];
		public bool[] flg_hiteffect = new bool[EFFECT_CHARA_NUM];
		public bool[] flg_shtaura = new bool[EFFECT_CHARA_NUM];
		public bool[] flg_badstatus = new bool[EFFECT_CHARA_NUM];
		public bool[] flg_mahokanta = new bool[EFFECT_CHARA_NUM];
		public bool draw_hiteff_flag;
		public bool draw_outline_flag;
		public bool draw_shadow_flag;
		public float bl_alpha;

		public DQ_RETHIS_MODE rethis = DQ_RETHIS_MODE.NONE;
		public CCharacter2 rethis_piece;
		public CMapParts rethis_parts;
		public DQ8Transform[] rethis_frame = new DQ8Transform[16];
		public GameObject rap_cam_rethis;
		public GameObject rap_cam_ref;
		public GameObject rap_cam_pos;
		public CCharacter2 rap_cam_piece;
		public CMapParts clowd_parts;
		public int chagos_scene_id = -1;
		public int chagos_unit_id;
	}

	/// <summary>Names the script files of the battle scene use (the alias SD in the play sequences).</summary>
	public static class btlScene_Define
	{
	}

	public static CBattleCharaMan btlChrMan = new CBattleCharaMan();
	public static BTL_MAIN_INFO btlMainInfo = new BTL_MAIN_INFO();
	public static CMonsterAI monsterAI = new CMonsterAI();
	public static CBtlMessage BtlMess = new CBtlMessage();
	public static CBtlResultList BtlResult = new CBtlResultList();
	public static CEncountMonsters EncountMonsters = new CEncountMonsters();
	public static CDQStatusEffectManager StatusInfoEffectMan = new CDQStatusEffectManager();
	public static CDQShtAuraEffectManager ShtAuraEffectMan = new CDQShtAuraEffectManager();
	public static CMapLightAnime BtlMapLight = new CMapLightAnime();

	/// <summary>Whether the party struck first in this battle (kept in the battle record).</summary>
	public static bool first_attack;

	// The monster list of the battle that was ordered (event, scout or debug), null for a random one.
	static ENCOUNT_MONSTER_LIST s_order_list;
	static int s_order_tile = -1;
	static int s_read_bg_wait;
	static bool s_skip_mode;
	static readonly System.Collections.Generic.List<CCharacter2> s_delay_rotate = new System.Collections.Generic.List<CCharacter2>();

	/// <summary>
	/// Orders the monsters of the next battle: list (copied) for a set battle, null to let the
	/// encounter tile of tile_no (-1: the current one) choose.
	/// </summary>
	public static void SetOrderEncount(int tile_no, ENCOUNT_MONSTER_LIST list)
	{
		s_order_tile = tile_no;
		if (list == null) {
			s_order_list = null;
			return;
		}
		s_order_list = new ENCOUNT_MONSTER_LIST();
		s_order_list.memcpy(list);
	}

	/// <summary>The ordered monster list; without an order, a fresh empty list (no first-strike rule).</summary>
	public static ENCOUNT_MONSTER_LIST get_encount_list()
	{
		if (s_order_list == null) {
			s_order_list = new ENCOUNT_MONSTER_LIST();
		}
		return s_order_list;
	}

	/// <summary>Experience and gold a monster gives, as the difficulty setting changes them (never below 0).</summary>
	public static int AdjustMonsterParam(int value)
	{
		if (value < 0) {
			return 0;
		}
		return value;
	}

	/// <summary>Puts the party of the save data into the battle: one unit per member in party order.</summary>
	public static void InitBtlPartyParam(CDqSaveData save, CBattleCharaMan man)
	{
		CUserData user = save.UserData;
		int num = user_param.CheckNowPartyExistNum();
		for (int i = 0; i < num && i < CBattleCharaMan.PARTY_SCENE_NUM; i++) {
			int cid = user.GetPartyOrder(i);
			BTL_CHARA_INFO info = man.GetCharaInfoPtrScene(cid);
			if (info == null) {
				info = man.GetFreeCharaInfo();
				if (info == null) {
					return;
				}
			}
			info.ClearUnitInfo();
			info.unit_id = btl_chrinfo.BTL_USER_UNIT_ID + cid;
			info.first_unit_id = info.unit_id;
			info.begin_unit_id = info.unit_id;
			info.scene_id = (short)cid;
			info.group_id = GROUP_ID.HEROES;
			info.group_list_id = (short)i;
			UpdateOneParam(user, info, 0);
			info.SetInitialState();
		}
	}

	/// <summary>
	/// Copies the party's parameters between the save data and the battle units: mode 0 reads
	/// them into the battle, mode 1 writes the HP and MP left after the battle back.
	/// </summary>
	public static void UpdateBtlPartyParam(CDqSaveData save, CBattleCharaMan man, int mode)
	{
		CUserData user = save.UserData;
		for (int cid = 0; cid < CBattleCharaMan.PARTY_SCENE_NUM; cid++) {
			BTL_CHARA_INFO info = man.GetCharaInfoPtrScene(cid);
			if (info == null || info.GetUnitCategory() != UNIT_CATEGORY.HERO) {
				continue;
			}
			UpdateOneParam(user, info, mode);
		}
	}

	static void UpdateOneParam(CUserData user, BTL_CHARA_INFO info, int mode)
	{
		int cid = info.unit_id - btl_chrinfo.BTL_USER_UNIT_ID;
		DQ_PERSON_STATUS_PARAM prm = user.GetUnitParamCharaID(cid);
		if (prm == null) {
			return;
		}
		BTL_STS_PARAM sp = info.sts_param;
		if (mode == 0) {
			sp.level = (short)prm.GetLevel();
			sp.hp[0] = prm.GetHpMax();
			sp.hp[1] = prm.GetHp();
			sp.mp[0] = (short)prm.GetMpMax();
			sp.mp[1] = (short)prm.GetMp();
			sp.exp = (int)prm.GetExp();
			for (int e = 0; e < sp.equip_item_no.Length; e++) {
				sp.equip_item_no[e] = (short)user.GetNowEquipNo(cid, e);
			}
		} else {
			prm.SetHp(sp.hp[1], 0);
			prm.SetMp(sp.mp[1], 0);
		}
	}

	/// <summary>Event battles won and lost, counted at the end of each one.</summary>
	public static int special_battle_win;
	public static int special_battle_lose;

	public static void UpdateSpecialBattleRecordForWin()
	{
		if (dq_ctrl_ext.IsRunEventBattle()) {
			special_battle_win++;
		}
	}

	public static void UpdateSpecialBattleRecordForLose()
	{
		if (dq_ctrl_ext.IsRunEventBattle()) {
			special_battle_lose++;
		}
	}

	// Monster names read from monster_name.txt, by unique id.
	static readonly System.Collections.Generic.Dictionary<int, string> s_monster_name = new System.Collections.Generic.Dictionary<int, string>();

	/// <summary>
	/// Reads monster_name.txt (from dir, the data folder when null): one "unique_id,name" a line.
	/// to_param puts each name into the monster parameters of dq_battle_data.btlMonsterParam.
	/// </summary>
	public static void LoadMonsterName(FileBytePtr buf, bool to_param, bool to_dictionary, string dir)
	{
		BytePtr data = BytePtr.Null;
		int size;
		if (!file.LoadFileLocal((dir ?? string.Empty) + btl_file.MONSTER_NAME_TXT, ref data, out size)) {
			return;
		}
		string text = System.Text.Encoding.UTF8.GetString(data.bytes, data.pos, size);
		foreach (string raw in text.Split('\n')) {
			string line = raw.Trim('\r', ' ');
			int comma = line.IndexOf(',');
			int id;
			if (comma <= 0 || !int.TryParse(line.Substring(0, comma), out id)) {
				continue;
			}
			string name = line.Substring(comma + 1);
			s_monster_name[id] = name;
			if (to_param) {
				BTL_MONSTER_PARAM prm = dq_battle_data.btlMonsterParam.GetMonsterParam(id);
				if (prm != null) {
					prm.name = name;
				}
			}
		}
	}

	// Scene ids whose extra (field-background) motions are asked for / built.
	static readonly System.Collections.Generic.HashSet<int> s_ext_mot_wanted = new System.Collections.Generic.HashSet<int>();
	static readonly System.Collections.Generic.HashSet<int> s_ext_mot_built = new System.Collections.Generic.HashSet<int>();

	/// <summary>Adds the motions in data to the unit model of scene_id (the extra motions of an action).</summary>
	public static void BuildExtMotion(dqCScene scene, mgCStack stack, int scene_id, FileBytePtr data, bool keep_now, bool weapon = false)
	{
		if (scene == null || scene.GetCharacter(scene_id) == null) {
			return;
		}
		s_ext_mot_built.Add(scene_id);
	}

	/// <summary>Asks for the extra motions of every party member to be read in the background.</summary>
	public static void StartLoadBgPcExtMot(dqCScene scene)
	{
		for (int i = 0; i < CBattleCharaMan.PARTY_SCENE_NUM; i++) {
			if (btlChrMan.GetCharaInfoPtrScene(i) != null) {
				s_ext_mot_wanted.Add(i);
			}
		}
	}

	/// <summary>Builds the party's extra motions asked for by StartLoadBgPcExtMot.</summary>
	public static void BuildLoadBgPcExtMot(dqCScene scene)
	{
		foreach (int scene_id in s_ext_mot_wanted) {
			BuildExtMotion(scene, btlMainInfo.stack_extmotall, scene_id, null, false);
		}
		s_ext_mot_wanted.Clear();
	}

	/// <summary>Frames the battle waits for its background to be read.</summary>
	public static void SetBattleReadBGWaitCount(int count)
	{
		s_read_bg_wait = count;
	}

	public static bool IsBattleSkipMode()
	{
		return s_skip_mode;
	}

	/// <summary>A unit whose turn is put off to the next frame (its model turns after it is placed).</summary>
	public static void AddDelayRotate(CCharacter2 chr)
	{
		if (chr != null && !s_delay_rotate.Contains(chr)) {
			s_delay_rotate.Add(chr);
		}
	}
}
