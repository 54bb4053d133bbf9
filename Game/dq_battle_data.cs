/// <summary>
/// Holds battle data file names, buffer size limits, character id ranges, and action frame and flag
/// constants, plus one shared instance of each battle data table. LoadEnemyDataFile fills those
/// instances and several other modules' tables in a fixed order. It hands the same read buffer to
/// every loader and switches the file directory between groups. cmpMONSTER_MEM_SIZE orders memory
/// size entries by id.
/// </summary>
public static class dq_battle_data {
    public const string BTL_DATAPACK_FILEPATH = "chara/battle.pac";

    public const string BTL_MONSTER_ENCOUNT_FILENAME = "TileData_10.bin";

    /// <summary>
    /// CMonsterID.Load raises an assertion when the monster id file reaches this many bytes.
    /// </summary>
    public const int BTL_MONSTER_ID_BUFFSIZE = 81920;

    /// <summary>
    /// This is the capacity of the memory size table that CMonsterID.SecureMemory allocates.
    /// mons_mem.txt may hold at most this many entries before its END line.
    /// </summary>
    public const int BTL_MONSTER_MEM_TABLE_NUM = 700;

    public const int BTL_ACTION_PARAM_BUFFSIZE = 43008;

    public const int BTL_MONSTER_PARAM_BUFFSIZE = 98304;

    public const int BTL_MONSTER_TEAM_EX_BUFFSIZE = 16384;

    public const int BTL_MONSTER_TECH_FILESIZE = 40960;

    public const int BTL_MONSTER_OWNER_FILESIZE = 4096;

    public const int BTL_MONSTER_ENCOUNT_FILESIZE = 30720;

    public const int BTL_MONSTER_HABITAT_FILESIZE = 4096;

    public const int BTL_MONSTER_SLAY_LIST_FILESIZE = 137216;

    public const int BTL_EVENT_BATTLE_INFO_FILESIZE = 1024;

    public const int BTL_MONS_SPELL_COLOR_FILESIZE = 1024;

    public const string BTL_MONSTER_ID_FILEPATH = "btl_monster_id_6.bin";

    public const string BTL_MONSTER_MEM_FILEPATH = "mons_mem.txt";

    public const string BTL_MOTION_PARAM_FILEPATH = "btl_motion_8.bin";

    public const string BTL_MONSTER_PARAM_FILEPATH = "btl_monster_param_10.bin";

    public const string BTL_ACTION_DEF_FILEPATH = "btl_action_def_18.bin";

    public const string BTL_MONSTER_TEAM_EX_FILEPATH = "btl_monster_team_ex_5.bin";

    public const string BTL_MONSTER_TECH_FILEPATH = "mos_tec_6.bin";

    public const string BTL_MONSTER_OWNER_FILEPATH = "mos_owner_1.bin";

    public const string BTL_MONSTER_ENCOUNT_FILEPATH = "bin_ext/TileData_10.bin";

    public const string BTL_MONSTER_HABITAT_FILEPATH = "Habitat_2.bin";

    public const string BTL_MONSTER_SLAY_LIST_FILEPATH = "bin_ext/slay_monster_list_3.bin";

    public const string BTL_EVENT_BATTLE_INFO_FILEPATH = "btl_eventinfo.bin";

    public const string BTL_MONS_SPELL_COLOR_FILEPATH = "btl_splcolor.bin";

    /// <summary>
    /// Each TOPID is the first id of its group: monsters start at 100, the extended group at 500,
    /// animals at 601, special at 801, NPCs at 901 and heroes at 1000. Heroes run from 1000 through
    /// 1003 inclusive.
    /// </summary>
    public const int BTL_CHR_ID_UNKNOWN = -1;

    public const int BTL_CHR_TOPID_MONSTER = 100;

    public const int BTL_CHR_TOPID_MONSTER_EX = 500;

    public const int BTL_CHR_TOPID_ANIMAL = 601;

    public const int BTL_CHR_TOPID_SPECIAL = 801;

    public const int BTL_CHR_TOPID_NPC = 901;

    public const int BTL_CHR_TOPID_HERO = 1000;

    public const int BTL_CHR_ENDID_HERO = 1003;

    /// <summary>
    /// The four party members have both a character id (1000 to 1003) and a scene id (0 to 3),
    /// listed in the same order.
    /// </summary>
    public const int BTL_CHR_ID_PLAYER = 1000;

    public const int BTL_CHR_ID_YANGASU = 1001;

    public const int BTL_CHR_ID_ZESICA = 1002;

    public const int BTL_CHR_ID_KUKURU = 1003;

    public const int BTL_SCENE_ID_PLAYER = 0;

    public const int BTL_SCENE_ID_YANGASU = 1;

    public const int BTL_SCENE_ID_ZESICA = 2;

    public const int BTL_SCENE_ID_KUKURU = 3;

    public const int DQ_ACTION_ESC_NORMAL = 0;

    public const int DQ_ACTION_ESC_TURN = 1;

    public const int DQ_ACTION_ESC_NIGE_TURN = 2;

    public const int DQ_ACTION_ESC_NIGE_LOOP = 3;

    public const int DQ_ACTION_FRM_WAIT = 0;

    public const int DQ_ACTION_FRM_STEP = 2;

    public const int DQ_ACTION_FRM_IMPACT = 4;

    public const int DQ_ACTION_FRM_BACK = 6;

    public const int DQ_ACTION_FRM_END = 8;

    /// <summary>
    /// These are indices into DQ_ACTION_MOT_ATKINFO.frame, whose seven entries are 0 to 6.
    /// </summary>
    public const int DQ_ACTION_FRM_ATK_MOTION = 0;

    public const int DQ_ACTION_FRM_BACK_MOTION = 1;

    public const int DQ_ACTION_FRM_MOVE_START = 2;

    public const int DQ_ACTION_FRM_MOVE_END = 3;

    public const int DQ_ACTION_FRM_BACK_START = 4;

    public const int DQ_ACTION_FRM_BACK_END = 5;

    public const int DQ_ACTION_FRM_END_WAIT = 6;

    /// <summary>
    /// Each flag is a single bit, so they combine with bitwise or without overlap.
    /// </summary>
    public const int BTL_MPRM_FLAG_CENTER = 1;

    public const int BTL_MPRM_FLAG_METAL_SE = 2;

    public const int BTL_MPRM_FLAG_IMPACT_ROT = 4;

    public const int BTL_MPRM_FLAG_CLIP_OFF = 8;

    public const int BTL_MPRM_FLAG_RESET_PUT = 16;

    /// <summary>
    /// These shared tables are created at class initialization and filled by LoadEnemyDataFile.
    /// </summary>
    public static CMonsterID btlMonsterID = new CMonsterID();

    public static CBattleMotionParam btlActParam = new CBattleMotionParam();

    public static CMonsterParam btlMonsterParam = new CMonsterParam();

    public static CMonsterTeamInfoEx btlMonsterTeamInfoEx = new CMonsterTeamInfoEx();

    public static CEventBattleInfo btlEventInfo = new CEventBattleInfo();

    public static CMonsterHabitat btlMonsterHabitat = new CMonsterHabitat();

    public static CMonsterOwner btlMonsterOwner = new CMonsterOwner();

    public static CMonsSpelColorInfo btlSplColor = new CMonsSpelColorInfo();

    public static void LoadEnemyDataFile(BytePtr read_buff) {
	// A null buffer skips every load and leaves the shared tables as they were.
	if (read_buff.isNull) {
	    return;
	}
	// These two files load from whatever directory is current on entry.
	dq_battle_data.btlEventInfo.Load((FileBytePtr)read_buff);
	dq_battle_data.btlSplColor.Init(null);
	dq_battle_data.btlSplColor.Load((FileBytePtr)read_buff);
	// The motion and monster id files come from bin/.
	@file.ChangeDir("bin/");
	dq_battle_data.btlActParam.Load((FileBytePtr)read_buff);
	// SecureMemory must come before Load, because it allocates the memory size table that Load
	// fills from mons_mem.txt.
	dq_battle_data.btlMonsterID.SecureMemory(null);
	dq_battle_data.btlMonsterID.Load((FileBytePtr)read_buff);
	// The directory is reset, then bin_ext/ is selected for the remaining files.
	@file.ChangeDir(null);
	@file.ChangeDir("bin_ext/");
	dq_battle_data.btlMonsterParam.Load(read_buff);
	dq_battle_data.btlMonsterTeamInfoEx.Load((FileBytePtr)read_buff);
	dq_battle_data.btlMonsterHabitat.Load((FileBytePtr)read_buff, null);
	dq_battle_data.btlMonsterOwner.Load((FileBytePtr)read_buff, null);
	place_mons_data.LoadHaikaiMonsterNameFile((FileBytePtr)read_buff, null);
	// Monster AI receives btlMonsterParam, so the parameter load above must come first.
	dq_battle.monsterAI.Load(read_buff, dq_battle_data.btlMonsterParam);
	action_name.LoadActionNameEx((FileBytePtr)read_buff, null);
	@file.ChangeDir("bin_ext/");
	btl_msg_act.LoadActionMessageData((FileBytePtr)read_buff, null);
	btl_msg_act.LoadActionEffMessageData((FileBytePtr)read_buff, null);
	btl_msg_act.LoadActionMessageText((FileBytePtr)read_buff, null);
	btl_msg_act.LoadActionEffMessageText((FileBytePtr)read_buff, null);
	btl_msg_act.LoadActionExtMessageText((FileBytePtr)read_buff, null);
	// Message work and level-up info are set up between the message texts and the monster
	// techniques. The directory is reset to null at the end.
	dq_battle.BtlMess.AllocWork(null);
	btl_playdata.AssignLvUpInfo(null);
	mons_tech.MonsterTech.Initialize();
	mons_tech.MonsterTech.Load((FileBytePtr)read_buff, null);
	@file.ChangeDir(null);
    }

    /// <summary>
    /// Orders entries by ascending id, the same order MONSTER_MEM_SIZE_COMPARER gives.
    /// </summary>
    public static int cmpMONSTER_MEM_SIZE(MONSTER_MEM_SIZE a, MONSTER_MEM_SIZE b) {
	MONSTER_MEM_SIZE first = a;
	MONSTER_MEM_SIZE second = b;
	if (first.id > second.id) {
	    return 1;
	} else if (first.id < second.id) {
	    return -1;
	} else {
	    return 0;
	}
    }
};
