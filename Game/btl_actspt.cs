using System;
using Debug = System.Diagnostics.Debug;
using Random = UnityEngine.Random;
using EXT_CALL_ARG = bact.EXT_CALL_ARG;
using EXT_CALL_NAME = bact.EXT_CALL_NAME;
using EXT_CALL_INFO = bact.EXT_CALL_INFO;
using Lex = bact.Lex;
using ExecuteCode = bact.ExecuteCode;

public static class btl_actspt
{
	/// <summary>
	/// Number of ExecuteCode slots, and so the deepest nesting bactRunScript allows. Once
	/// reflexive_cnt is reset to -1, runs at depths 0 through 3 go ahead and a fifth nested call is
	/// refused.
	/// </summary>
	public const int REFLEXIVE_NUM = 4;

	/// <summary>
	/// Script-visible names, handed to Lex by bactSptCompileStart. Changing a string here changes
	/// what scripts must write. The EXC_E id is what ties each name to its delegate in call_info,
	/// so the two tables must agree on ids. The table ends with an EXC_NONE entry that has an empty
	/// name.
	/// </summary>
	public static EXT_CALL_NAME[] call_name = new EXT_CALL_NAME[]
	{
		new EXT_CALL_NAME(EXC_E.EXC_GET_CUR_DMG, "dmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_BASEDMG, "基本dmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_tHP, "tHP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_tMHP, "tMHP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_tMMP, "tMMP"),
		new EXT_CALL_NAME(EXC_E.EXC_tSPELL_PROB, "t呪文確率"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tDEAD, "tIs死亡"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_tTAME, "tため回数"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tNEMU_MAHI, "tIs眠りマヒ"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tDRAGON, "tIsドラゴン系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tMETAL, "tIsメタル系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tZOMBI, "tIsゾンビ系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tFLY, "tIs空系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tSLIME, "tIsスライム系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tDEVIL, "tIsデビル系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tMATERIAL, "tIs物質系"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tBEAST, "tIs獣系"),
		new EXT_CALL_NAME(EXC_E.EXC_tSPELL_DEF, "t呪文守備値"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tEITO, "tIs主人公"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tYANGASU, "tIsヤンガス"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tZESHIKA, "tIsゼシカ"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tKUKUHRU, "tIsククール"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tPLAYER, "tIsプレイヤー"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tPLAYERSIDE, "tIsプレイヤーサイド"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tOKOBORE, "tIsおこぼれ"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_tMIKATA, "tIs味方"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_tUNITID, "tUnitID"),
		new EXT_CALL_NAME(EXC_E.EXC_TARGET_NUM, "対象者数"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_FIRST_T, "Is対象最初"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_LAST_T, "Is対象最後"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_FIRST_TECH, "Is必殺技最初"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_LAST_TECH, "Is必殺技最後"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_cntMPdmg, "cntMPdmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_cntHPdmg, "cntHPdmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_cntMPheal, "cntMPheal"),
		new EXT_CALL_NAME(EXC_E.EXC_cntIS_DMG_REF, "cntIsダメージ反射"),
		new EXT_CALL_NAME(EXC_E.EXC_cntOFF_DMG_REF, "cntダメージ反射OFF"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_T_RDMG, "総予約dmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_A_RDMG, "平予約dmg"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aLV, "aLV"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aHP, "aHP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aMHP, "aMHP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aUSEDMP, "a消費MP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aMP, "aMP"),
		new EXT_CALL_NAME(EXC_E.EXC_GET_aATK_PTS, "a攻撃力"),
		new EXT_CALL_NAME(EXC_E.EXC_aTAME_RATE, "aため倍率"),
		new EXT_CALL_NAME(EXC_E.EXC_PROB, "確率"),
		new EXT_CALL_NAME(EXC_E.EXC_PROB_RANGE, "確率範囲"),
		new EXT_CALL_NAME(EXC_E.EXC_MIN, "min"),
		new EXT_CALL_NAME(EXC_E.EXC_DAMAGE, "ダメージ"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_ACTMOD, "ダメージ修正"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_DEFENSE, "ダメージ防修"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_FIX, "ダメージ一定"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_DIRECT, "ダメージ直"),
		new EXT_CALL_NAME(EXC_E.EXC_HPHEAL_MAX, "HP全回復"),
		new EXT_CALL_NAME(EXC_E.EXC_REVIVE, "復活"),
		new EXT_CALL_NAME(EXC_E.EXC_HPHEAL_DIRECT, "HP回復直"),
		new EXT_CALL_NAME(EXC_E.EXC_HPHEAL, "HP回復"),
		new EXT_CALL_NAME(EXC_E.EXC_ZAORARU, "ザオラル"),
		new EXT_CALL_NAME(EXC_E.EXC_MPDMG_DIRECT, "MPダメージ直"),
		new EXT_CALL_NAME(EXC_E.EXC_MPHEAL_DIRECT, "MP回復直"),
		new EXT_CALL_NAME(EXC_E.EXC_MPDMG, "MPダメージ"),
		new EXT_CALL_NAME(EXC_E.EXC_MPHEAL, "MP回復"),
		new EXT_CALL_NAME(EXC_E.EXC_TAME_ADD, "ためる"),
		new EXT_CALL_NAME(EXC_E.EXC_TAME_RESET, "ため解除"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_SLEEP, "眠り"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_PARALYZE, "マヒ"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_POISON, "毒"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_D_POISON, "猛毒"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_SKIP_TURN, "１ターン休み"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_PANIC, "混乱"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_MANUSA, "マヌーサ"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_MAHOTON, "マホトーン"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_DIV_SPELL, "ディバインスペル"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_BUKIMI, "ぶきみな光"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_RUKANI, "ルカニ"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_HUBAHA, "フバーハ"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_MBARRIER, "マジックバリア"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_RUKANAN, "ルカナン"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_SUKURUTO, "スクルト"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_DARK_SONG, "暗闇の歌"),
		new EXT_CALL_NAME(EXC_E.EXC_RST_POISON, "毒解除"),
		new EXT_CALL_NAME(EXC_E.EXC_RST_PARALYZE, "マヒ解除"),
		new EXT_CALL_NAME(EXC_E.EXC_RST_PARA_SLEEP, "マヒ＆眠り解除"),
		new EXT_CALL_NAME(EXC_E.EXC_RST_PANIC, "混乱解除"),
		new EXT_CALL_NAME(EXC_E.EXC_ST_CHANGE, "状態変化"),
		new EXT_CALL_NAME(EXC_E.EXC_DEATH, "即死"),
		new EXT_CALL_NAME(EXC_E.EXC_ZIBAKU, "自爆"),
		new EXT_CALL_NAME(EXC_E.EXC_FAILED, "失敗"),
		new EXT_CALL_NAME(EXC_E.EXC_ATK_MISS, "攻撃ミス"),
		new EXT_CALL_NAME(EXC_E.EXC_STEAL_ITEM, "アイテム盗む"),
		new EXT_CALL_NAME(EXC_E.EXC_STEAL_GOLD, "ゴールド盗む"),
		new EXT_CALL_NAME(EXC_E.EXC_STEAL_GOLD_D, "ゴールド盗む直"),
		new EXT_CALL_NAME(EXC_E.EXC_ESCAPE, "逃げる"),
		new EXT_CALL_NAME(EXC_E.EXC_MOD_KAISHIN, "会心補正"),
		new EXT_CALL_NAME(EXC_E.EXC_FINISH_ACTION, "行動終了"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_J_SUCCESS, "Is判定成功"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_REFLECT, "ダメージ反射"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_RESERVE, "ダメージ予約"),
		new EXT_CALL_NAME(EXC_E.EXC_DMG_RRESERVE, "ダメージ予約解除"),
		new EXT_CALL_NAME(EXC_E.EXC_IS_ACT_ENABLE, "actIs○"),
		new EXT_CALL_NAME(EXC_E.EXC_NONE, ""),
	};

	/// <summary>
	/// bactSetExtCallInfoTable installs this handler table into every ExecuteCode slot, and
	/// compiled calls reach their delegates through it by EXC_E id. _call_kouka is defined below
	/// but has no entry here, so scripts cannot reach it through this table. The table ends with an
	/// EXC_NONE entry that has a null delegate.
	/// </summary>
	public static EXT_CALL_INFO[] call_info = new EXT_CALL_INFO[]
	{
		new EXT_CALL_INFO(EXC_E.EXC_GET_CUR_DMG, _call_dmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_BASEDMG, _call_get_base_dmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_tHP, _call_tHP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_tMHP, _call_tMHP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_tMMP, _call_tMMP),
		new EXT_CALL_INFO(EXC_E.EXC_tSPELL_PROB, _call_tSpellProb),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tDEAD, _call_tIsDead),
		new EXT_CALL_INFO(EXC_E.EXC_GET_tTAME, _call_tTame),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tNEMU_MAHI, _call_tIsNemuMahi),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tDRAGON, _call_tIsDragon),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tMETAL, _call_tIsMetal),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tZOMBI, _call_tIsZombi),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tFLY, _call_tIsFly),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tSLIME, _call_tIsSlime),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tDEVIL, _call_tIsDevil),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tMATERIAL, _call_tIsMaterial),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tBEAST, _call_tIsBeast),
		new EXT_CALL_INFO(EXC_E.EXC_tSPELL_DEF, _call_tSpellDef),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tEITO, _call_tIsEito),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tYANGASU, _call_tIsYangasu),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tZESHIKA, _call_tIsZeshika),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tKUKUHRU, _call_tIsKukuhru),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tPLAYER, _call_tIsPlayer),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tPLAYERSIDE, _call_tIsPlayerSide),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tOKOBORE, _call_tIsOkobore),
		new EXT_CALL_INFO(EXC_E.EXC_IS_tMIKATA, _call_tIsMikata),
		new EXT_CALL_INFO(EXC_E.EXC_GET_tUNITID, _call_tGetUnitID),
		new EXT_CALL_INFO(EXC_E.EXC_TARGET_NUM, _call_TargetNum),
		new EXT_CALL_INFO(EXC_E.EXC_IS_FIRST_T, _call_IsFirstT),
		new EXT_CALL_INFO(EXC_E.EXC_IS_LAST_T, _call_IsLastT),
		new EXT_CALL_INFO(EXC_E.EXC_IS_FIRST_TECH, _call_IsFirstTech),
		new EXT_CALL_INFO(EXC_E.EXC_IS_LAST_TECH, _call_IsLastTech),
		new EXT_CALL_INFO(EXC_E.EXC_GET_cntMPdmg, _call_cntMPdmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_cntHPdmg, _call_cntHPdmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_cntMPheal, _call_cntMPheal),
		new EXT_CALL_INFO(EXC_E.EXC_cntIS_DMG_REF, _call_cnt_is_dmg_ref),
		new EXT_CALL_INFO(EXC_E.EXC_cntOFF_DMG_REF, _call_cntdmg_ref_off),
		new EXT_CALL_INFO(EXC_E.EXC_GET_T_RDMG, _call_total_rdmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_A_RDMG, _call_ave_rdmg),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aLV, _call_aLV),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aHP, _call_aHP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aMHP, _call_aMHP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aUSEDMP, _call_aUSEDMP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aMP, _call_aMP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aMP, _call_aMP),
		new EXT_CALL_INFO(EXC_E.EXC_GET_aATK_PTS, _call_aAtkPts),
		new EXT_CALL_INFO(EXC_E.EXC_aTAME_RATE, _call_aTAME_RATE),
		new EXT_CALL_INFO(EXC_E.EXC_PROB, _call_prob),
		new EXT_CALL_INFO(EXC_E.EXC_PROB_RANGE, _call_prob_range),
		new EXT_CALL_INFO(EXC_E.EXC_MIN, _call_min),
		new EXT_CALL_INFO(EXC_E.EXC_DAMAGE, _call_damage),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_ACTMOD, _call_dmg_actmod),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_DEFENSE, _call_dmg_defense),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_FIX, _call_dmg_fix),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_DIRECT, _call_dmg_direct),
		new EXT_CALL_INFO(EXC_E.EXC_HPHEAL_MAX, _call_hpheal_max),
		new EXT_CALL_INFO(EXC_E.EXC_REVIVE, _call_revive),
		new EXT_CALL_INFO(EXC_E.EXC_HPHEAL_DIRECT, _call_hpheal_direct),
		new EXT_CALL_INFO(EXC_E.EXC_HPHEAL, _call_hpheal),
		new EXT_CALL_INFO(EXC_E.EXC_ZAORARU, _call_zaoraru),
		new EXT_CALL_INFO(EXC_E.EXC_MPDMG_DIRECT, _call_mpdmg_direct),
		new EXT_CALL_INFO(EXC_E.EXC_MPHEAL_DIRECT, _call_mpheal_direct),
		new EXT_CALL_INFO(EXC_E.EXC_MPDMG, _call_mpdmg),
		new EXT_CALL_INFO(EXC_E.EXC_MPHEAL, _call_mpheal),
		new EXT_CALL_INFO(EXC_E.EXC_TAME_ADD, _call_tame_add),
		new EXT_CALL_INFO(EXC_E.EXC_TAME_RESET, _call_tame_reset),
		new EXT_CALL_INFO(EXC_E.EXC_ST_SLEEP, _call_st_sleep),
		new EXT_CALL_INFO(EXC_E.EXC_ST_PARALYZE, _call_st_paralyze),
		new EXT_CALL_INFO(EXC_E.EXC_ST_POISON, _call_st_poison),
		new EXT_CALL_INFO(EXC_E.EXC_ST_D_POISON, _call_st_d_poison),
		new EXT_CALL_INFO(EXC_E.EXC_ST_SKIP_TURN, _call_st_skip_turn),
		new EXT_CALL_INFO(EXC_E.EXC_ST_PANIC, _call_st_medapani),
		new EXT_CALL_INFO(EXC_E.EXC_ST_MANUSA, _call_st_manusa),
		new EXT_CALL_INFO(EXC_E.EXC_ST_MAHOTON, _call_st_mahoton),
		new EXT_CALL_INFO(EXC_E.EXC_ST_DIV_SPELL, _call_st_div_spell),
		new EXT_CALL_INFO(EXC_E.EXC_ST_BUKIMI, _call_st_bukimi),
		new EXT_CALL_INFO(EXC_E.EXC_ST_RUKANI, _call_st_rukani),
		new EXT_CALL_INFO(EXC_E.EXC_ST_HUBAHA, _call_st_hubaha),
		new EXT_CALL_INFO(EXC_E.EXC_ST_MBARRIER, _call_st_mbarrier),
		new EXT_CALL_INFO(EXC_E.EXC_ST_RUKANAN, _call_st_rukanan),
		new EXT_CALL_INFO(EXC_E.EXC_ST_SUKURUTO, _call_st_sukuruto),
		new EXT_CALL_INFO(EXC_E.EXC_ST_DARK_SONG, _call_st_dark_song),
		new EXT_CALL_INFO(EXC_E.EXC_RST_POISON, _call_rst_poison),
		new EXT_CALL_INFO(EXC_E.EXC_RST_PARALYZE, _call_rst_paralyze),
		new EXT_CALL_INFO(EXC_E.EXC_RST_PARA_SLEEP, _call_rst_parasleep),
		new EXT_CALL_INFO(EXC_E.EXC_RST_PANIC, _call_rst_panic),
		new EXT_CALL_INFO(EXC_E.EXC_DEATH, _call_death),
		new EXT_CALL_INFO(EXC_E.EXC_ZIBAKU, _call_zibaku),
		new EXT_CALL_INFO(EXC_E.EXC_ST_CHANGE, _call_st_change),
		new EXT_CALL_INFO(EXC_E.EXC_FAILED, _call_failed),
		new EXT_CALL_INFO(EXC_E.EXC_ATK_MISS, _call_atk_miss),
		new EXT_CALL_INFO(EXC_E.EXC_STEAL_ITEM, _call_steal_ietm),
		new EXT_CALL_INFO(EXC_E.EXC_STEAL_GOLD, _call_steal_gold),
		new EXT_CALL_INFO(EXC_E.EXC_STEAL_GOLD_D, _call_steal_gold_d),
		new EXT_CALL_INFO(EXC_E.EXC_ESCAPE, _call_escape),
		new EXT_CALL_INFO(EXC_E.EXC_MOD_KAISHIN, _call_mod_kaishin),
		new EXT_CALL_INFO(EXC_E.EXC_FINISH_ACTION, _call_fin_action),
		new EXT_CALL_INFO(EXC_E.EXC_IS_J_SUCCESS, _call_j_success),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_REFLECT, _call_dmg_ref),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_RESERVE, _call_dmg_reserve),
		new EXT_CALL_INFO(EXC_E.EXC_DMG_RRESERVE, _call_dmg_rreserve),
		new EXT_CALL_INFO(EXC_E.EXC_IS_ACT_ENABLE, _call_is_act_maru),
		new EXT_CALL_INFO(EXC_E.EXC_NONE, null),
	};

	//==================================================================================
	// static 
	//==================================================================================
	public static Lex Compiler =new Lex();
	/// <summary>
	/// Current nesting depth of bactRunScript, which is also the index of the ExecuteCode slot in
	/// use. After bactSetExtCallInfoTable resets it, -1 means no script is running.
	/// </summary>
	public static int reflexive_cnt = 0;
	/// <summary>
	/// Slot index of the most recently finished run, read by bactRetValOK and the bactGetRet*
	/// readers. It is -1 after the reset until a run completes, and those readers then return their
	/// defaults.
	/// </summary>
	public static int ret_execode_id = 0;

	/// <summary>
	/// One interpreter per nesting level, so a script started from inside a handler loads into its
	/// own slot instead of the slot of the script that called it.
	/// </summary>
	public static ExecuteCode[] ExeCode = mg_memory.NEW_TABLE<ExecuteCode>(null, REFLEXIVE_NUM);

	/// <summary>
	/// s_GetMagicSort returns a name's position in this list, cast to SPELL_DEFENCE, so the order
	/// must follow that enum. There are 25 names, indexes 0 through 24.
	/// </summary>
	private static readonly string[] spell_list_for_GetMagicSort = new[]
	{
		"１００％", "メラ", "ギラ", "イオ", "バギ", "デイン", "ヒャド", "マヌーサ",
		"ラリホー", "ザキ", "マホトラ", "マホトーン", "メダパニ", "ルカニ", "ボミオス", "毒",
		"１ターン休み", "踊り封じ", "ほのお", "ふぶき", "たたき", "マヒ", "ぐんたい", "モシャス",
		"メガンテ"
	};

	/// <summary>
	/// s_GetSubEffect casts a name's position in this list directly to ACTION_SUBEFFECT_E, so the
	/// order must follow that enum. There are 20 names.
	/// </summary>
	private static readonly string[] str_list_for_GetSubEffect = new[]
	{
		"なし", "腰抜／すくみ", "うっとり…", "みぶるい", "わらう", "腰を抜かす",
		"竜神の封印", "呪い", "もがく", "首輪", "いばらしばり", "うっとり！", "とまどう",
		"おどる", "立ち上がれない", "すくみあがる", "凍りつき", "みとれる", "愛のものがたり",
		"装備アイテムの呪い"
	};

	public static void Release()
	{
		// Frees the shared compiler first and then each of the REFLEXIVE_NUM interpreter slots;
		// the static arrays themselves stay allocated.
		Compiler.Release();

		for (var i = 0; i < REFLEXIVE_NUM; i++)
		{
			ExeCode[i].Release();
		}
	}

	//==================================================================================
	// ファイルスコープ関数
	//==================================================================================
	public static CBtlActionAnalyze.ActScriptInfo s_get_param(EXT_CALL_ARG arg)
	{
		// The as cast yields null when param is any other type. Every handler tests the returned
		// value and reports -1 when that test fails.
		return arg.param as CBtlActionAnalyze.ActScriptInfo;
	}

	public static BTL_TARGET_INFO s_get_target(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		// The target, actor, extra, base extra, random generator and counter helpers all read
		// through the same calc info, so within one handler call they describe the same
		// calculation.
		return sinfo.GetCalcInfo().GetTarget();
	}

	public static BTL_TARGET_INFO s_get_actor(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		return sinfo.GetCalcInfo().GetActor();
	}

	public static BTL_EXTRA_INFO s_get_extra(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		return sinfo.GetCalcInfo().GetExtra();
	}

	public static BTL_EXTRA_INFO s_get_base_extra(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		// Base extra rather than extra. The first/last target and first/last technique queries
		// read this one, while the target count and used MP read s_get_extra.
		return sinfo.GetCalcInfo().GetBaseExtra();
	}

	public static bcalcRand s_get_rnd(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		return sinfo.GetCalcInfo().GetGenRnd();
	}

	public static CounterActionInfo s_get_counter_info(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		return sinfo.GetCalcInfo().GetCounterInfo();
	}

	public static bool s_TargetIsDead(CBtlActionAnalyze.ActScriptInfo sinfo)
	{
		// Shared early exit for the effect handlers. When it is true they return 0 without
		// recording anything, so a dead target counts as a successful no-op rather than an error.
		var target = s_get_target(sinfo);
		return target.IsDead();
	}

	//==================================================================================
	// ヘルパー関数

	//==================================================================================
	public static SPELL_DEFENCE s_GetMagicSort(string str)
	{
		// Linear search by exact string comparison; the index of the first match becomes the enum
		// value.
		for (var i = 0; i < spell_list_for_GetMagicSort.Length; i++)
		{
			var s = spell_list_for_GetMagicSort[i];
			if (0 == Conversion.strcmp(s, str))
			{
				return (SPELL_DEFENCE)i;
			}
		}
		// An unknown name falls back to P100 instead of failing, so a misspelled spell name in a
		// script quietly uses that defense class.
		return SPELL_DEFENCE.P100;
	}

	public static MAGIC_TYPE s_GetMagicType(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return MAGIC_TYPE.A_DIGITAL;
		}
		// Only the first character counts. Codes 65 to 80, the capital letters A through P, map to
		// 0 to 15: a type string starting with C gives 2. A null or empty string, or any other
		// first character, yields A_DIGITAL.
		int c = str[0];
		if ((c < 65) || (c >= (65 + 16)))
		{
			return MAGIC_TYPE.A_DIGITAL;
		}
		return (MAGIC_TYPE)(c - 65);
	}

	public static UInt32 s_GetActEffectFlag(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return 0;
		}
		// Only these two names are recognised, and each maps to a single flag bit. Every other
		// name, like an empty one, gives 0.
		if (0 == Conversion.strcmp(str, "たたき系"))
		{
			return 1u;
		}
		if (0 == Conversion.strcmp(str, "マホカンタ有効"))
		{
			return 4096u;
		}
		return 0;
	}

	public static ACTION_SUBEFFECT_E s_GetSubEffect(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return ACTION_SUBEFFECT_E.NULL;
		}
		// Same linear search as s_GetMagicSort. An unmatched or empty name gives NULL, so the
		// status effect is then applied with no sub effect.
		for (var i = 0; i < str_list_for_GetSubEffect.Length; i++)
		{
			var s = str_list_for_GetSubEffect[i];
			if (0 == Conversion.strcmp(s, str))
			{
				return (ACTION_SUBEFFECT_E)i;
			}
		}
		return ACTION_SUBEFFECT_E.NULL;
	}

	//==================================================================================
	// 外部呼び出し関数
	//==================================================================================

	/// <summary>
	/// 基本ダメージ
	/// </summary>
	public static int _call_get_base_dmg(EXT_CALL_ARG arg)
	{
		// Works out the action's base damage from the current action data and calc info, then
		// pushes it as a float and logs it. _call_dmg falls back to this path.
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var base_dmg = action_analyze.GetBaseDamage(act_data, calc_info);
		arg.pstack.ret_float(base_dmg);
		btl_act.Log($"Base dmg = {base_dmg}");
		return 0;
	}

	/// <summary>
	/// 現在ダメージ
	/// </summary>
	public static int _call_dmg(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}

		// A current damage value recorded earlier takes priority; the ダメージ修正, ダメージ防修, ダメージ一定 and
		// ダメージ直 handlers store one through SetCurrentDmg. Otherwise the base damage is worked out
		// again and its return code passed on.
		if (sinfo.CurrentDmgEnable())
		{
			arg.pstack.ret_float(sinfo.GetCurrentDmg());
		}
		else
		{
			return _call_get_base_dmg(arg);
		}

		return 0;
	}

	/// <summary>
	/// 対象者の現在ＨＰ
	/// </summary>
	public static int _call_tHP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// The t-prefixed getters all take the target from the calc info in the same way; they
		// differ only in which value they push and whether it is an int or a float.
		var target = s_get_target(sinfo);
		arg.pstack.ret_float(target.GetHP());
		return 0;
	}

	/// <summary>
	/// 対象者の最大ＨＰ
	/// </summary>
	public static int _call_tMHP(EXT_CALL_ARG arg)
	{
		CBtlActionAnalyze.ActScriptInfo sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_float(target.GetMaxHP());
		return 0;
	}

	/// <summary>
	/// 対象者の最大ＭＰ
	/// </summary>
	public static int _call_tMMP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_float(target.GetMaxMP());
		return 0;
	}

	/// <summary>
	/// 対象者の状態異常確率
	/// </summary>
	public static int _call_tSpellProb(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var action = sinfo.GetActData();
		var target = s_get_target(sinfo);
		var arg_num = arg.arg_num;
		var prob = 0f;

		// The argument count decides which action is measured. One argument is an integer action
		// id, two are a spell name and a type string, and any other count, zero or three or more,
		// measures the running action itself.
		if (arg_num == 1)
		{
			//======================
			// 特技：呪文を単体で引数指定
			//======================
			var action_id = (ACTION_LIST_E)arg.pstack.pop_int(0);

			// A temporary action built from the id, so the probability describes that action
			// rather than the one being executed.
			var act_data = new CActionData();
			act_data.SetActionData(action_id);

			prob = action_analyze.GetStatusChangeProb(act_data, sinfo.GetCalcInfo());
		}
		else if (arg_num == 2)
		{
			//======================
			// 特技：呪文にためを付加して評価
			//======================
			var mag = arg.pstack.pop_string(0);
			// Second argument is the type string, of which s_GetMagicType reads only the first
			// letter.
			var type = arg.pstack.pop_string(1);

			var sort = (MAGIC_SORT) s_GetMagicSort(mag);
			var magic_type = s_GetMagicType(type);

			// ためレベル２固定
			prob = action_analyze.GetStatusChangeProb(sort, magic_type, ACTION_TAME.LV2,
				sinfo.GetCalcInfo());
		}
		else
		{
			//======================
			// 特技
			//======================
			prob = action_analyze.GetStatusChangeProb(action, sinfo.GetCalcInfo());
		}

		arg.pstack.ret_float(prob);
		return 0;
	}

	/// <summary>
	/// 対象者の死亡判定
	/// </summary>
	public static int _call_tIsDead(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.IsDead() ? (1) : 0);
		return 0;
	}

	/// <summary>
	/// 対象者の行動ため回数
	/// </summary>
	public static int _call_tTame(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.GetTameLevel());
		return 0;
	}

	/// <summary>
	/// 対象者のかかっている状態：眠り／マヒ
	/// </summary>
	public static int _call_tIsNemuMahi(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		// CheckStatus is asked about this constant mask, and its bool answer is pushed as 1 or 0.
		var sts = 24L;
		var ret = target.CheckStatus(sts);
		arg.pstack.ret_int(ret ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象者が種族[race]か
	/// </summary>
	public static int is_race(EXT_CALL_ARG arg, SERIES_FLAGS race)
	{
		// Shared by the eight race wrappers below, each of which passes one SERIES_FLAGS value. It
		// pushes 1 when CheckRace accepts the value and 0 otherwise.
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		var ret = target.CheckRace(race);
		arg.pstack.ret_int(ret ? 1 : 0);
		return 0;
	}

	public static int _call_tIsDragon(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.DRAGON); }
	public static int _call_tIsMetal(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.METAL); }
	public static int _call_tIsZombi(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.ZOMBIE); }
	public static int _call_tIsFly(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.FLY); }
	public static int _call_tIsSlime(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.SLIME); }
	public static int _call_tIsDevil(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.DEVIL); }
	public static int _call_tIsMaterial(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.MATERIAL); }
	public static int _call_tIsBeast(EXT_CALL_ARG arg) { return is_race(arg, SERIES_FLAGS.BEAST); }

	/// <summary>
	/// 対象者の呪文抵抗度
	/// </summary>
	public static int _call_tSpellDef(EXT_CALL_ARG arg)
	{
		// The spell name is required. With no argument nothing is pushed and -1 is returned,
		// before the param is even examined.
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);

		var mag = arg.pstack.pop_string(0);
		var sort = s_GetMagicSort(mag);

		// The name is resolved by s_GetMagicSort, so an unknown name reads the target's P100
		// defense value; the result is pushed as an int.
		var det = target.GetSpellDefense(sort);
		arg.pstack.ret_int(det);
		return 0;
	}

	/// <summary>
	/// 対象者がユニットＩＤ[unit_id]か
	/// </summary>
	public static int check_unit_id(EXT_CALL_ARG arg, int unit_id)
	{
		// Shared by the four wrappers below, each of which passes a constant id. It pushes 1 only
		// when the target's unit ID matches exactly.
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.GetUnitID() == unit_id ? 1 : 0);
		return 0;
	}

	public static int _call_tIsEito(EXT_CALL_ARG arg) { return (check_unit_id(arg, 1000)); }
	public static int _call_tIsYangasu(EXT_CALL_ARG arg) { return (check_unit_id(arg, 1001)); }
	public static int _call_tIsZeshika(EXT_CALL_ARG arg) { return (check_unit_id(arg, 1002)); }
	public static int _call_tIsKukuhru(EXT_CALL_ARG arg) { return (check_unit_id(arg, 1003)); }

	/// <summary>
	/// 対象者がプレイヤーか
	/// </summary>
	public static int _call_tIsPlayer(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.IsPlayer() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象者が主人公サイドか
	/// </summary>
	public static int _call_tIsPlayerSide(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.IsPlayerSide() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象者がおこぼれか
	/// </summary>
	public static int _call_tIsOkobore(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		// The answer comes from IsStandby, so this query is true for a target in standby.
		arg.pstack.ret_int(target.IsStandby() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象者が味方か
	/// </summary>
	public static int _call_tIsMikata(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		var target = s_get_target(sinfo);
		// Pushes 1 when the target and the actor report the same IsSide value, so an actor aimed
		// at itself also gets 1.
		arg.pstack.ret_int(target.IsSide() == actor.IsSide() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象者のユニットＩＤ
	/// </summary>
	public static int _call_tGetUnitID(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		arg.pstack.ret_int(target.GetUnitID());
		return 0;
	}

	/// <summary>
	/// 対象者の数
	/// </summary>
	public static int _call_TargetNum(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_extra(sinfo);
		// The group count comes from extra, not from base extra as in the first/last queries
		// below.
		arg.pstack.ret_int(extra.GetTargetGroupNum());
		return 0;
	}

	/// <summary>
	/// 対象ターゲットの最初か？
	/// </summary>
	public static int _call_IsFirstT(EXT_CALL_ARG arg)
	{
		CBtlActionAnalyze.ActScriptInfo sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_base_extra(sinfo);
		arg.pstack.ret_int(extra.IsFirstTarget() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 対象ターゲットの最後か？
	/// </summary>
	public static int _call_IsLastT(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_base_extra(sinfo);
		arg.pstack.ret_int(extra.IsLastTarget() ? 1 : 0);
		return 0;
	}

	/// <summary>
	/// 必殺技の最初の行動か？
	/// </summary>
	public static int _call_IsFirstTech(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_base_extra(sinfo);
		arg.pstack.ret_int(extra.IsFirstTechAct() ? 1 : 0);
		return 0;
	}


	/// <summary>
	/// 必殺技の最後の行動か？
	/// </summary>
	public static int _call_IsLastTech(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_base_extra(sinfo);
		arg.pstack.ret_int(extra.IsLastTechAct() ? 1 : 0);
		return 0;
	}

	/// <summary>
	///MP反射ダメージ
	/// </summary>
	public static int _call_cntMPdmg(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Counter info holds the HP and MP amounts and the reflect flag recorded for a counter.
		// The cnt handlers only read them, except cntダメージ反射OFF, which clears dmg_reflect.
		var cdata = s_get_counter_info(sinfo);

		arg.pstack.ret_float(cdata.mpdmg_pts);
		return 0;
	}

	/// <summary>
	///HP反射ダメージ
	/// </summary>
	public static int _call_cntHPdmg(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var cdata = s_get_counter_info(sinfo);

		arg.pstack.ret_float(cdata.dmg_pts);
		return 0;
	}

	/// <summary>
	///MP反射回復
	/// </summary>
	public static int _call_cntMPheal(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var cdata = s_get_counter_info(sinfo);

		arg.pstack.ret_float(cdata.mpheal_pts);
		return 0;
	}
	public static int _call_cnt_is_dmg_ref(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var cdata = s_get_counter_info(sinfo);
		arg.pstack.ret_int(cdata.dmg_reflect ? 1 : 0);
		return 0;
	}

	public static int _call_cntdmg_ref_off(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var cdata = s_get_counter_info(sinfo);
		// Clears the counter's reflect flag and pushes nothing, returning 0.
		cdata.dmg_reflect = false;
		return 0;
	}

	public static int _call_total_rdmg(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// The total reserved damage is read from the action analyzer, and _call_ave_rdmg reads the
		// average the same way. The damage handlers pass their reserve flag into DamageAction.
		var aa = sinfo.GetActAna();
		arg.pstack.ret_float(aa.GetReserveDmgTotal());
		return 0;
	}

	public static int _call_ave_rdmg(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var aa = sinfo.GetActAna();
		arg.pstack.ret_float(aa.GetReserveDmgAve());
		return 0;
	}


	public static int _call_aLV(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		arg.pstack.ret_float(actor.GetNowLevel());
		return 0;
	}

	public static int _call_aHP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		arg.pstack.ret_float(actor.GetHP());
		return 0;
	}

	public static int _call_aMHP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		arg.pstack.ret_float(actor.GetMaxHP());
		return 0;
	}

	public static int _call_aUSEDMP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var extra = s_get_extra(sinfo);
		// Used MP comes from extra and is pushed as an int, unlike the other a-prefixed getters,
		// which read the actor and push floats.
		arg.pstack.ret_int(extra.GetUsedMP());
		return 0;
	}


	public static int _call_aMP(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		arg.pstack.ret_float(actor.GetMP());
		return 0;
	}

	public static int _call_aAtkPts(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		arg.pstack.ret_float(actor.GetNowAttackPts());
		return 0;
	}

	public static int _call_aTAME_RATE(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var actor = s_get_actor(sinfo);
		var tame_lv = actor.GetEffectiveTameLevel();
		// 1.0 is what an action with a tame effect receives. Only actions with ACTION_TAME.NONE
		// get a rate from bcalcActorTameRate, which takes the actor's effective tame level and
		// whether the actor is on the player side.
		var rate = 1.0f;
		var act_data = sinfo.GetActData();

		// ため技の場合は既にかかっているので計算しない
		if (act_data.GetTameEffect() == ACTION_TAME.NONE)
		{
			rate = btl_calc.bcalcActorTameRate(tame_lv, actor.IsPlayerSide());
		}

		arg.pstack.ret_float(rate);
		return 0;
	}


	public static int _call_prob(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			// Pushes 0 before failing, so a missing argument still leaves a result for the script
			// that reads as a failed roll. _call_prob_range likewise pushes 0.0.
			arg.pstack.ret_int(0);
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var rnd = s_get_rnd(sinfo);

		var prob = arg.pstack.pop_float(0);
		// One roll against the action's generator; success pushes 1 and failure pushes 0. The
		// probability and the outcome are logged.
		var ret = btl_calc.bcalcProbability(rnd, prob) ? 1 : 0;
		btl_act.Log($"Prob={prob}  {ret}\n");
		arg.pstack.ret_int(ret);
		return 0;
	}

	public static int _call_prob_range(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 2)
		{
			arg.pstack.ret_float(0.0f);
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var rnd = s_get_rnd(sinfo);
		var prob_min = arg.pstack.pop_float(0);
		var prob_max = arg.pstack.pop_float(1);

		// The first argument goes to bcalcProbRange as the minimum and the second as the maximum,
		// and its float result is pushed.
		arg.pstack.ret_float(btl_calc.bcalcProbRange(rnd, prob_min, prob_max));
		return 0;
	}

	public static int _call_min(EXT_CALL_ARG arg)
	{
		// With no arguments the result is 0.0. Otherwise the smallest argument wins: arguments 5,
		// 3 and 8 give 3. This call needs no param, so it never returns -1.
		var ans = 0.0f;
		var n = arg.arg_num;
		if (n > 0)
		{
			ans = arg.pstack.pop_float(0);
		}
		for (var i = 1; i < n; i++)
		{
			var tmp = arg.pstack.pop_float(i);
			if (tmp < ans)
			{
				ans = tmp;
			}
		}
		arg.pstack.ret_float(ans);
		return 0;
	}

	public static int _call_damage(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		// The action result storage must exist before any effect can be recorded. Without it the
		// handler reports -1.
		if (!result)
		{
			return -1;
		}


		// A dead target ends the call with 0 before the kaishin and reserve state below is
		// touched, so those settings carry over to the next damage call.
		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		// The kaishin modifier and reserve flag are read first and then cleared, so each one
		// applies to exactly one damage call. For example, ダメージ予約 followed by two ダメージ calls
		// reserves only the first.
		var mod_kaishin = sinfo.GetModKaishinProb();
		var reserve = sinfo.GetReserveDmgFlag();
		sinfo.SetReserveDmgFlag(false);
		sinfo.ResetKaishinProb();

		// A new damage result is created from result and info on every call and passed to
		// DamageAction together with the action data and calc info.
		var action = action_analyze.NewDamageResult(result, info);

		// Starts at DMG_BASE with a base value of 0. The other damage handlers differ only in
		// their start stage, in the base value they pop and in whether a kaishin modifier is
		// passed.
		return action_analyze.DamageAction(action, act_data, calc_info, 0.0f,
			CBtlActionAnalyze.DMG_START.DMG_BASE, mod_kaishin, reserve);
	}

	public static int _call_dmg_actmod(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		// The script's number becomes both the starting damage for DamageAction and the current
		// damage that a later dmg call reports.
		var base_dmg = arg.pstack.pop_float(0);
		sinfo.SetCurrentDmg(base_dmg);
		var mod_kaishin = sinfo.GetModKaishinProb();
		var reserve = sinfo.GetReserveDmgFlag();
		sinfo.SetReserveDmgFlag(false);
		sinfo.ResetKaishinProb();

		var action = action_analyze.NewDamageResult(result, info);

		// Same sequence as ダメージ, but it starts from the script's value at the DMG_WEAPON stage.
		return action_analyze.DamageAction(action, act_data, calc_info, base_dmg,
			CBtlActionAnalyze.DMG_START.DMG_WEAPON, mod_kaishin, reserve);
	}


	public static int _call_dmg_defense(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}

		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		var base_dmg = arg.pstack.pop_float(0);
		sinfo.SetCurrentDmg(base_dmg);
		var mod_kaishin = sinfo.GetModKaishinProb();
		var reserve = sinfo.GetReserveDmgFlag();
		sinfo.SetReserveDmgFlag(false);
		sinfo.ResetKaishinProb();

		var action = action_analyze.NewDamageResult(result, info);

		// Same sequence again, starting from the script's value at the DMG_DEFENSE stage.
		return action_analyze.DamageAction(action, act_data, calc_info, base_dmg,
			CBtlActionAnalyze.DMG_START.DMG_DEFENSE, mod_kaishin, reserve);
	}

	public static int _call_dmg_fix(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		// Constant damage reads and clears the reserve flag but never touches the kaishin
		// modifier. It passes -1 in the modifier's place and leaves any pending modifier for a
		// later ダメージ, 修正 or 防修 call.
		var reserve = sinfo.GetReserveDmgFlag();
		sinfo.SetReserveDmgFlag(false);

		var base_dmg = arg.pstack.pop_float(0);
		sinfo.SetCurrentDmg(base_dmg);

		var action = action_analyze.NewDamageResult(result, info);

		return action_analyze.DamageAction(action, act_data, calc_info, base_dmg,
			CBtlActionAnalyze.DMG_START.DMG_FIX, -1, reserve);
	}

	public static int _call_dmg_direct(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}

		var reserve = sinfo.GetReserveDmgFlag();
		sinfo.SetReserveDmgFlag(false);

		var base_dmg = arg.pstack.pop_float(0);
		sinfo.SetCurrentDmg(base_dmg);

		var action = action_analyze.NewDamageResult(result, info);

		// Mirrors ダメージ一定 but starts at DMG_DIRECT; the kaishin modifier is likewise left pending
		// and -1 is passed.
		return action_analyze.DamageAction(action, act_data, calc_info, base_dmg,
			CBtlActionAnalyze.DMG_START.DMG_DIRECT, -1, reserve);
	}

	public static int _call_hpheal_max(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();

		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		var heal_pts = 0f;

		var action = action_analyze.NewHealResult(result, info);

		// Full heal passes 0 points from DMG_BASE with true as the last argument. _call_hpheal
		// makes the same call with false.
		return action_analyze.HealAction(action, act_data, calc_info, heal_pts,
			CBtlActionAnalyze.DMG_START.DMG_BASE, true);
	}

	public static int _call_hpheal_direct(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();

		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}

		// The heal amount is the script's first argument, applied from the DMG_DIRECT stage with
		// false as the last argument.
		var base_dmg = arg.pstack.pop_float(0);

		var action = action_analyze.NewHealResult(result, info);

		return action_analyze.HealAction(action, act_data, calc_info, base_dmg,
			CBtlActionAnalyze.DMG_START.DMG_DIRECT, false);
	}

	public static int _call_hpheal(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();

		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}

		var action = action_analyze.NewHealResult(result, info);

		// Plain heal passes 0 points from DMG_BASE with false, leaving the amount to HealAction.
		return action_analyze.HealAction(action, act_data, calc_info, 0,
			CBtlActionAnalyze.DMG_START.DMG_BASE, false);
	}

	public static int _call_revive(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		// There is no dead-target check here, unlike the other HP handlers, so the revival is
		// recorded whatever state the target is in.
		if (!result)
		{
			return -1;
		}
		// The HP rate defaults to 1.0 when the script gives no argument; a given value is passed
		// to RevivalAction as it is.
		var hp_rate = 1.0f;
		if (arg.arg_num > 0)
		{
			hp_rate = arg.pstack.pop_float(0);
		}

		var action = action_analyze.NewRevivalResult(result, info);
		var ret = action.GetRevivalResult();
		// The revival result is marked successful with the judgment probability before
		// RevivalAction runs; no roll is made in this handler.
		ret.SetResult(true, sinfo.GetJudgProb());
		return action_analyze.RevivalAction(action, hp_rate, calc_info);
	}

	public static int _call_zaoraru(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		var action = action_analyze.NewRevivalResult(result, info);
		var ret = action.GetRevivalResult();
		var prob = 1.0f;
		var hp_rate = 0.5f;
		// Both the probability and the HP rate come from bcalcGetZaoraruProbHpRate. This
		// RevivalAction overload receives the probability rather than a preset success, and there
		// is again no dead-target check.
		btl_calc.bcalcGetZaoraruProbHpRate(out prob, out hp_rate);
		return action_analyze.RevivalAction(action, prob, hp_rate, calc_info);
	}


	/// <summary>
	/// Shared by MPダメージ直 (DMG_DIRECT) and MPダメージ (DMG_FIX). With an argument, that value is the
	/// base for the given start stage. With none, the stage is forced to DMG_BASE from 0, so both
	/// script names then behave the same.
	/// </summary>
	public static int mpdamage(EXT_CALL_ARG arg, CBtlActionAnalyze.DMG_START dmg_start)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		var base_pts = 0f;
		if (arg.arg_num >= 1)
		{
			base_pts = arg.pstack.pop_float(0);
		}
		else
		{
			dmg_start = CBtlActionAnalyze.DMG_START.DMG_BASE;
		}
		var action = action_analyze.NewMpDamageResult(result, info);

		return action_analyze.MpDamageAction(action, act_data, calc_info, base_pts, dmg_start);
	}

	public static int _call_mpdmg_direct(EXT_CALL_ARG arg)
	{
		return (mpdamage(arg, CBtlActionAnalyze.DMG_START.DMG_DIRECT));
	}
	public static int _call_mpdmg(EXT_CALL_ARG arg)
	{
		return (mpdamage(arg, CBtlActionAnalyze.DMG_START.DMG_FIX));
	}

	public static int _call_mpheal_direct(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}

		// The first argument is the MP to restore, applied from DMG_DIRECT. _call_mpheal passes 0
		// from DMG_BASE instead and needs no argument.
		var heal_pts = arg.pstack.pop_float(0);

		var action = action_analyze.NewMpHealResult(result, info);

		return action_analyze.MpHealAction(action, act_data, calc_info, heal_pts,
			CBtlActionAnalyze.DMG_START.DMG_DIRECT);
	}

	public static int _call_mpheal(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}

		var action = action_analyze.NewMpHealResult(result, info);

		return action_analyze.MpHealAction(action, act_data, calc_info, 0,
			CBtlActionAnalyze.DMG_START.DMG_BASE);
	}

	public static int _call_tame_add(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// The dead check comes before the result check here, so a dead target returns 0 even when
		// the result storage is missing.
		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		// The first argument is the tame level. The second is an optional power that defaults to 0
		// when only one argument is given.
		var tame_lv = arg.pstack.pop_int(0);

		var pow = 0;
		if (arg.arg_num >= 2)
		{
			pow = arg.pstack.pop_int(1);
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		var action = action_analyze.NewTameResult(result, info);
		return action_analyze.TameAction(action, act_data, calc_info, tame_lv, pow);
	}

	public static int _call_tame_reset(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		var action = action_analyze.NewTameResult(result, info);
		// Reset needs only the new tame result and the calc info; the action data is fetched but
		// not passed.
		return action_analyze.TameResetAction(action, calc_info);
	}

	/// <summary>
	/// Common path for every status on/off call. Without arguments the effect is recorded as
	/// succeeding, with the earlier judgment probability. A first argument replaces that
	/// probability and a roll decides success. A second argument names a sub effect through
	/// s_GetSubEffect.
	/// </summary>
	public static int _call_st_sub(ACTION_EFFECT_E effect_type, ACTION_DAMAGE_E damage_type,
		EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}
		var target = s_get_target(sinfo);
		if (target.IsDead())
		{
			return 0;
		}
		var prob = sinfo.GetJudgProb();
		var succ = true;
		var sub = ACTION_SUBEFFECT_E.NULL;
		if (arg.arg_num >= 1)
		{
			prob = arg.pstack.pop_float(0);
			// When BATTLE_100P_BADSTATUS is on, the || short-circuits, so no roll is made and
			// success is forced. With the switch off and a probability of 0.3, success is whatever
			// bcalcProbability returns for 0.3.
			succ = DebugDefs.BATTLE_100P_BADSTATUS ||
			       btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob);
		}
		if (arg.arg_num >= 2)
		{
			var subname = arg.pstack.pop_string(1);
			sub = s_GetSubEffect(subname);
		}
		var action = action_analyze.NewStatusOnOffResult(result, info);
		var ret = action.GetStatusOnOffResult();
		// The outcome and probability are stored on the result before StatusOnOffAction runs. That
		// call receives calc_info by ref and false as its last argument.
		ret.SetResult(succ, prob);

		return action_analyze.StatusOnOffAction(action, effect_type, damage_type, sub,
			ref calc_info, false);
	}

	public static int _call_st_sleep(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.NEMURI, ACTION_DAMAGE_E.NONE, arg);
	}

	public static int _call_st_paralyze(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MAHI, ACTION_DAMAGE_E.NONE, arg);
	}

	// 毒
	public static int _call_st_poison(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.DOKU, ACTION_DAMAGE_E.NONE, arg);
	}

	// 猛毒
	public static int _call_st_d_poison(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MOUDOKU, ACTION_DAMAGE_E.NONE, arg);
	}

	// １ターン休み
	public static int _call_st_skip_turn(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.PATH_1, ACTION_DAMAGE_E.NONE, arg);
	}

	// メダパニ
	public static int _call_st_medapani(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.KONRAN, ACTION_DAMAGE_E.NONE, arg);
	}

	// マヌーサ
	public static int _call_st_manusa(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MANUSA, ACTION_DAMAGE_E.NONE, arg);
	}

	// マホトーン
	public static int _call_st_mahoton(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MAHOTON, ACTION_DAMAGE_E.NONE, arg);
	}

	// ディバインスペル
	public static int _call_st_div_spell(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.DIVINE_SPELL, ACTION_DAMAGE_E.NONE, arg);
	}

	// ぶきみな光
	public static int _call_st_bukimi(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.BUKIMI_HIKARI, ACTION_DAMAGE_E.NONE, arg);
	}

	// ルカニ
	public static int _call_st_rukani(EXT_CALL_ARG arg)
	{
		// ルカニ and ルカナン share the DEFENCE_DOWN effect; only the damage type, RUIKANI or RUKANAN,
		// tells them apart.
		return _call_st_sub(ACTION_EFFECT_E.DEFENCE_DOWN, ACTION_DAMAGE_E.RUIKANI, arg);
	}

	// フバーハ
	public static int _call_st_hubaha(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.FUBAHA, ACTION_DAMAGE_E.NONE, arg);
	}

	// マジックバリア
	public static int _call_st_mbarrier(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MAGIC_BARRIER, ACTION_DAMAGE_E.NONE, arg);
	}

	// ルカナン
	public static int _call_st_rukanan(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.DEFENCE_DOWN, ACTION_DAMAGE_E.RUKANAN, arg);
	}

	// スクルト
	public static int _call_st_sukuruto(EXT_CALL_ARG arg)
	{
		// スクルト pairs DEFENCE_UP with the SUKURUTO damage type, the raising counterpart of the two
		// lowering calls above.
		return _call_st_sub(ACTION_EFFECT_E.DEFENCE_UP, ACTION_DAMAGE_E.SUKURUTO, arg);
	}

	// 暗闇の歌
	public static int _call_st_dark_song(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.DARK_SONG, ACTION_DAMAGE_E.NONE, arg);
	}

	// 毒解除
	public static int _call_rst_poison(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.DOKU_KAIJYO, ACTION_DAMAGE_E.NONE, arg);
	}

	// マヒ解除
	public static int _call_rst_paralyze(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MAHI_KAIJYO, ACTION_DAMAGE_E.NONE, arg);
	}

	// マヒ＆眠り解除
	public static int _call_rst_parasleep(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO, ACTION_DAMAGE_E.NONE, arg);
	}

	// 混乱解除
	public static int _call_rst_panic(EXT_CALL_ARG arg)
	{
		return _call_st_sub(ACTION_EFFECT_E.KONRAN_KAIJO, ACTION_DAMAGE_E.NONE, arg);
	}

	// 状態のスイッチ
	public static int _call_st_change(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		// The integer argument is an action id. The action data built from it supplies both the
		// effect type and the damage type handed to _call_st_sub.
		var action_id = (ACTION_LIST_E)arg.pstack.pop_int(0);
		var act_data = new CActionData();
		act_data.SetActionData(action_id);
		return _call_st_sub(act_data.GetEffectType(), act_data.GetDamageType(), arg);
	}

	// 死亡
	// 自爆
	public static int death_act(EXT_CALL_ARG arg, bool zibaku)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var info = sinfo.GetNewActInfo();
		var calc_info = sinfo.GetCalcInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		// The defaults mirror _call_st_sub: the judgment probability and a success, replaced by a
		// roll when the script gives a probability.
		var prob = sinfo.GetJudgProb();
		var succ = true;

		if (arg.arg_num >= 1)
		{
			prob = arg.pstack.pop_float(0);
			succ = btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob);
		}

		var action = action_analyze.NewDeathResult(result, info);
		var ret = action.GetDeathResult();

		// BATTLE_PRETENSE takes effect after the roll, forcing failure with probability 0 whatever
		// the roll gave.
		if (DebugDefs.BATTLE_PRETENSE)
		{
			succ = false;
			prob = 0;
		}
		ret.SetResult(succ, prob);
		// DeathAction receives the zibaku flag, which is the only difference between 即死 and 自爆.
		return action_analyze.DeathAction(action, calc_info, zibaku);
	}

	public static int _call_death(EXT_CALL_ARG arg)
	{
		return (death_act(arg, false));
	}

	public static int _call_zibaku(EXT_CALL_ARG arg)
	{
		return (death_act(arg, true));
	}

	// 失敗
	// 攻撃ミス
	public static int act_failed(EXT_CALL_ARG arg, BTL_TARGET_STAT stat)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action_analyze = sinfo.GetActAna();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		// No dead-target check here: a failure or a miss is recorded whatever the target's state.
		// The stat is JUDGE for 失敗 and MISS for 攻撃ミス.
		var action = action_analyze.NewFailedResult(result, info);

		var calc_info = sinfo.GetCalcInfo();
		return action_analyze.FailedAction(action, calc_info, stat);
	}

	public static int _call_failed(EXT_CALL_ARG arg)
	{
		return (act_failed(arg, BTL_TARGET_STAT.JUDGE));
	}

	public static int _call_atk_miss(EXT_CALL_ARG arg)
	{
		return (act_failed(arg, BTL_TARGET_STAT.MISS));
	}

	// アイテム盗む
	public static int _call_steal_ietm(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// The probability is popped before the result storage is checked. None of the steal
		// handlers check for a dead target.
		var prob = arg.pstack.pop_float(0);
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		var action = action_analyze.NewStealResult(result, info);
		return action_analyze.StealItemAction(action, calc_info, prob);
	}

	// ゴールド盗む
	public static int _call_steal_gold(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 2)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var prob = arg.pstack.pop_float(0);
		// The second argument is the base gold amount, read as an int, and passed to
		// StealGoldAction together with the probability.
		var base_pts = arg.pstack.pop_int(1);
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}


		var action = action_analyze.NewStealResult(result, info);
		return action_analyze.StealGoldAction(action, calc_info, prob, base_pts);
	}

	// ゴールド盗む
	public static int _call_steal_gold_d(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var base_pts = arg.pstack.pop_int(0);
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		var action = action_analyze.NewStealResult(result, info);
		// This StealGoldAction overload takes only the base amount and no probability.
		return action_analyze.StealGoldAction(action, calc_info, base_pts);
	}

	// 逃げる
	public static int _call_escape(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Escape is skipped with 0 for a dead target, before the analyzer and result are fetched.
		if (s_TargetIsDead(sinfo))
		{
			return 0;
		}
		var action_analyze = sinfo.GetActAna();
		var calc_info = sinfo.GetCalcInfo();
		var act_data = sinfo.GetActData();
		var info = sinfo.GetNewActInfo();
		var result = sinfo.GetActRsult();
		if (!result)
		{
			return -1;
		}

		var action = action_analyze.NewEscapeResult(result, info);
		return action_analyze.EscapeAction(action, calc_info);
	}


	// 会心補正
	public static int _call_mod_kaishin(EXT_CALL_ARG arg)
	{
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var prob = arg.pstack.pop_float(0);
		// Stored on sinfo and consumed by the next ダメージ, ダメージ修正 or ダメージ防修 call, each of which
		// reads the modifier and then resets it.
		sinfo.ModKaishinProb(prob);
		return 0;
	}

	// 行動終了
	public static int _call_fin_action(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Marks the action as finished on sinfo; nothing is pushed.
		sinfo.FinishAction();
		return 0;
	}

	public static int _call_j_success(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Pushes the outcome of the earlier judgment as 1 or 0.
		arg.pstack.ret_int(sinfo.GetJudgSuccess() ? 1 : 0);
		return 0;
	}

	// ダメージ反射
	public static int _call_dmg_ref(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Sets the reflect flag on sinfo. No handler here clears it; cntダメージ反射OFF clears the
		// counter info's own flag instead.
		sinfo.SetDmgReflectFlag(true);
		return 0;
	}

	// ダメージ予約
	public static int _call_dmg_reserve(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		// Arms reservation for the next damage call, which reads the flag and clears it. ダメージ予約解除
		// clears it without a damage call.
		sinfo.SetReserveDmgFlag(true);
		return 0;
	}

	// ダメージ予約解除
	public static int _call_dmg_rreserve(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		sinfo.SetReserveDmgFlag(false);
		return 0;
	}

	// 行動フラグ
	public static int _call_is_act_maru(EXT_CALL_ARG arg)
	{
		var sinfo = s_get_param(arg);
		if (!sinfo)
		{
			return -1;
		}
		var action = sinfo.GetActData();

		// The argument check comes after the action lookup. With no argument, -1 is returned and
		// nothing is pushed.
		if (arg.arg_num < 1)
		{
			return -1;
		}
		var flg_name = arg.pstack.pop_string(0);
		var flg = s_GetActEffectFlag(flg_name);
		// Pushes 1 when CheckEffectFlag accepts the bit that s_GetActEffectFlag mapped from the
		// name.
		arg.pstack.ret_int((action.CheckEffectFlag(flg)) ? 1 : 0);
		return 0;
	}

	//==================================================================================
	// デバッグ
	//==================================================================================
	public static int _call_kouka(EXT_CALL_ARG arg)
	{
		// Logs every argument after the 効果 label and pushes a constant float. It has no entry in
		// call_info.
		var num = arg.arg_num;
		var str = "効果";
		for (var i = 0; i < num; i++)
		{
			str += " " + arg.pstack.pop_float(i);
		}
		btl_act.Log(str);
		arg.pstack.ret_float(12.9f);
		return 0;
	}

	//==================================================================================
	// コンパイル
	//==================================================================================
	public static void bactSptCompileStart()
	{
		var lex = Compiler;
		// Opens a compile session on the shared Lex, with call_name as its name table.
		// bactSptCompileEnd closes the session.
		lex.StartCompile(call_name);
	}


	public static void bactSptCompileEnd()
	{
		var lex = Compiler;
		lex.EndCompile();
	}

	// 設定
	public static void bactSetExtCallInfoTable()
	{
		// Installs call_info into every slot and resets both counters to -1. The first
		// bactRunScript then uses slot 0, and the result readers return defaults until a run
		// completes.
		for (var i = 0; i < REFLEXIVE_NUM; i++)
		{
			ExeCode[i].SetExtCallInfoTable(call_info);
		}
		reflexive_cnt = -1;
		ret_execode_id = -1;
	}


	// 実行
	public static void bactRunScript(CBtlActionAnalyze.ActScriptInfo param, BytePtr bin)
	{
		// A bin that fails its truth test is ignored, leaving ret_execode_id pointing at the last
		// completed run.
		if (!bin)
		{
			return;
		}

		// Each run gets its own 64-entry value stack, so nested runs never share stack space.
		const int STACK_SIZE = 64;
		var stack = new bact.STACKDATA[STACK_SIZE];

		// Depth check. Starting from -1, runs at depths 0 through 3 proceed. A call made while
		// depth 3 is active gives 3 + 1 = 4, which is not below REFLEXIVE_NUM, so it logs an error
		// and returns without running.
		if ((reflexive_cnt + 1) >= REFLEXIVE_NUM)
		{
			BattleDebug.LogError("再帰呼び出しエラー\n");
			return;
		}

		reflexive_cnt++;
		btl_act.Log($"execode {reflexive_cnt} \n");
		// Loads and runs on this depth's slot. A handler invoked during run may call bactRunScript
		// again, and that call uses the next slot up.
		ExeCode[reflexive_cnt].load(bin, stack, STACK_SIZE);
		ExeCode[reflexive_cnt].run(param);
		// Recorded after run returns. Once nested calls have unwound, this level, the last to
		// finish, overwrites their index, and then the depth drops back.
		ret_execode_id = reflexive_cnt;
		reflexive_cnt--;
	}

	// 実行後の結果取得
	public static bool bactRetValOK()
	{
		// An index outside 0 to REFLEXIVE_NUM - 1, including -1 before any completed run, gives
		// false; the float and int readers return 0 in the same case.
		if (ret_execode_id < 0 || ret_execode_id >= REFLEXIVE_NUM)
		{
			return false;
		}
		return ExeCode[ret_execode_id].retval_ok();
	}

	// 浮動小数型
	public static float bactGetRetFloat()
	{
		if (ret_execode_id < 0 || ret_execode_id >= REFLEXIVE_NUM)
		{
			return 0.0f;
		}
		return ExeCode[ret_execode_id].get_retf();
	}

	// 整数
	public static int bactGetRetInt()
	{
		if (ret_execode_id < 0 || ret_execode_id >= REFLEXIVE_NUM)
		{
			return 0;
		}
		return ExeCode[ret_execode_id].get_reti();
	}


	/// <summary>
	/// Equipment scripts share the same slots, depth counter and result index as action scripts.
	/// These wrappers only forward the call.
	/// </summary>
	public static void bactRunEquipScript(CBtlActionAnalyze.ActScriptInfo param, BytePtr bin)
	{
		bactRunScript(param, bin);
	}

	// 実行後の結果取得
	public static bool bactEquipRetValOK()
	{
		return (bactRetValOK());
	}

	// 浮動小数型
	public static float bactGetEquipRetFloat()
	{
		return (bactGetRetFloat());
	}

	// 整数
	public static int bactGetEquipRetInt()
	{
		return (bactGetRetInt());
	}

	//==================================================================================
	// コンパイル
	//==================================================================================
	public static int bactSptCompile(string str, ref BytePtr bin_buff, int buff_size)
	{
		// Null or empty source compiles nothing and reports a size of 0.
		if (string.IsNullOrEmpty(str))
		{
			return 0;
		}
		var lex = Compiler;
		var res = lex.Compile(str, ref bin_buff, buff_size);

		// Rounds the size up past the next multiple of 4, always adding room: 10 becomes 12, 12
		// becomes 16 and 0 becomes 4.
		res = (res / 4 + 1) * 4;
		return res;
	}


	public static int bactSptCompile(dq_Action_Effect act_eff, bactEffScriptCode code,
		BytePtr bin_buff, int buff_size)
	{
		var lex = Compiler;
		var res = 0;

		// Clears code, then copies the judgment, success, failure and actor-effect binaries from
		// act_eff, and returns 0.
		code.Null();
		code.judg_bin = act_eff.bin_judgment;
		code.success_bin = act_eff.bin_success;
		code.failed_bin = act_eff.bin_failure;
		code.actor_eff_bin = act_eff.bin_actor_effect;

		return 0;
	}
}
