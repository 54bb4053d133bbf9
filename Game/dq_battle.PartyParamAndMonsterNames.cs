// Piece of dq_battle: moving data between the save data and the battle, names and motions.
public static partial class dq_battle
{
	/// <summary>Whether the party struck first in this battle (kept in the battle record).</summary>
	public static bool first_attack;

	static int s_read_bg_wait;
	static bool s_skip_mode;
	static readonly System.Collections.Generic.List<int> s_delay_rotate = new System.Collections.Generic.List<int>();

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
		int party_num = user_param.CheckNowPartyExistNum();
		for (int i = 0; i < party_num && i < CBattleCharaMan.PARTY_SCENE_NUM; i++) {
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
	/// them into the battle with a poisoning, mode 1 writes the HP and MP left after the battle back, and a poisoning.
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
			// Strength, agility, resilience, wisdom, luck with the equipment and skills added (the
			// battle reads them as power, agility, defence...), the bare values as tikara/stamina.
			int[] vol = new int[7];
			user.GetCharaParam(cid, vol, 1);
			sp.power[0] = sp.power[1] = vol[(int)CHARA_PARAM.POWER];
			sp.agility[0] = sp.agility[1] = (short)vol[(int)CHARA_PARAM.SPEED];
			sp.defence[0] = sp.defence[1] = vol[(int)CHARA_PARAM.MAMORI];
			sp.wisdom[0] = sp.wisdom[1] = (short)vol[(int)CHARA_PARAM.WISDOM];
			sp.luck[0] = sp.luck[1] = (short)vol[(int)CHARA_PARAM.LUCK];
			sp.tikara[0] = sp.tikara[1] = prm.GetCharaParam((int)CHARA_PARAM.POWER);
			sp.stamina[0] = sp.stamina[1] = prm.GetCharaParam((int)CHARA_PARAM.MAMORI);
			for (int e = 0; e < sp.equip_item_no.Length; e++) {
				sp.equip_item_no[e] = (short)user.GetNowEquipNo(cid, e);
			}
			info.ai_params.status_flag |= prm.GetStatusInfo() & (btlseqfunc.BTLSTAT_POISON | btlseqfunc.BTLSTAT_POISON_HIGH);
		} else {
			prm.SetHp(sp.hp[1], 0);
			prm.SetMp(sp.mp[1], 0);
			prm.SetStatusInfo(info.ai_params.status_flag & (btlseqfunc.BTLSTAT_POISON | btlseqfunc.BTLSTAT_POISON_HIGH), 1);	// a poisoning outlasts the battle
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

	/// <summary>Frames the battle waits for its background to be read.</summary>
	public static void SetBattleReadBGWaitCount(int count)
	{
		s_read_bg_wait = count;
	}

	public static bool IsBattleSkipMode()
	{
		return s_skip_mode;
	}

	/// <summary>A unit (by scene id) whose turn is put off to the next frame (its model turns after it is placed).</summary>
	public static void AddDelayRotate(int scene_id)
	{
		if (scene_id >= 0 && !s_delay_rotate.Contains(scene_id)) {
			s_delay_rotate.Add(scene_id);
		}
	}
}
