/*
 * Holds the shared constants, lookup tables and static state for per-action battle effect
 * sequences. Four delegate arrays, sized by ACTION_LIST_E.SRC_MAX and indexed by action value,
 * hold the preload, postload, start and run functions. def_name gives each action index a
 * two-digit string, and g_chr_mot lists character motion names.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// 技の個別演出関数

public static partial class btl_playseqfunc
{
    /// <summary>
    /// Impact flags form three states rather than a boolean: IMPACT_SUICIDE (2) is a third outcome
    /// beside false (0) and true (1).
    /// </summary>
    public const int IMPACT_false = 0;
    public const int IMPACT_true = 1;
    public const int IMPACT_SUICIDE = 2;

    // 技演出関数返値
    public const int BPS_RET_true = 0;
    /// <summary>
    /// BPS_RET_true is 0 and BPS_RET_false is 1, the reverse of the usual bool-to-int mapping, so
    /// callers must compare against these constants rather than treat the value as truthy.
    /// </summary>
    public const int BPS_RET_false = 1;
    public const int BPS_RET_WAIT = 2;
    public const int BPS_RET_EXIT = 3;

    // リソースなし＝座標、回転のみにおける ターゲット住所指定
    public const int EFF_POS_TGT = 0;
    /// <summary>
    /// Position target selectors take the values 0 to 3; the _CTR variants and the _F variants each
    /// form a pair.
    /// </summary>
    public const int EFF_POS_TGT_F = 1;
    public const int EFF_POS_TGT_CTR = 2;
    public const int EFF_POS_TGT_CTR_F = 3;

    /// <summary>
    /// Rotation selectors reuse the values 0 and 1 from the position selectors, so a raw number
    /// means something only together with the parameter it is passed to.
    /// </summary>
    public const int EFF_ROT_TGT = 0;
    public const int EFF_ROT_TGT_R = 1;


    // ============================================================================================
    private static bool bUsePreload = false;

    /// <summary>
    /// Static fields are shared by every sequence call and start as false and null.
    /// </summary>
    private static bool bPreload = false;
    private static BIC_COMMAND play_bic_com = null;

    // プリロード可能技テーブル
    static ACTION_LIST_E[] usePreloadActions =
    {
        ACTION_LIST_E.BACK,
        ACTION_LIST_E.MOTION_EXT,
    };


    //============================================================================================
    // 技演出 初期化処理
    //============================================================================================

    public static BTL_PLAY_SEQ_FUNC[] btl_preload_seq_start = new BTL_PLAY_SEQ_FUNC[(int)ACTION_LIST_E.SRC_MAX];
    /// <summary>
    /// Each slot is indexed by (int)ACTION_LIST_E and stays null until a function is assigned, so
    /// lookups must allow for empty entries.
    /// </summary>
    public static BTL_PLAY_SEQ_FUNC[] btl_postload_seq_start = new BTL_PLAY_SEQ_FUNC[(int)ACTION_LIST_E.SRC_MAX];
    public static BTL_PLAY_SEQ_FUNC[] btl_play_seq_start = new BTL_PLAY_SEQ_FUNC[(int)ACTION_LIST_E.SRC_MAX];
    public static BTL_PLAY_SEQ_RUN[] btl_play_seq_run = new BTL_PLAY_SEQ_RUN[(int)ACTION_LIST_E.SRC_MAX];


    /// <summary>
    /// Entry i is the zero-padded form of i ("03" at index 3), as the trailing comments map it to
    /// actions. The 33 strings are followed by a null entry, so index 33 yields null.
    /// </summary>
    private static readonly string[] def_name = new string[]{
        "00", //ACTION_LIST_E.BACK = 0,
        "01", //ACTION_LIST_E.AVOID,
        "02", //ACTION_LIST_E.MAGIC,
        "03", //ACTION_LIST_E.PHY,
        "04", //ACTION_LIST_E.USE_ITEM,
        "05", //ACTION_LIST_E.SKILL,
        "06", //ACTION_LIST_E.DEATH,
        "07", //ACTION_LIST_E.DELETE,
        "08", //ACTION_LIST_E.ESCAPE,
        "09", //ACTION_LIST_E.ESCAPE_HEDGE,
        "10", //ACTION_LIST_E.FLICK,
        "11", //ACTION_LIST_E.FLICK_DOWN,
        "12", //ACTION_LIST_E.FLOAT,
        "13", //ACTION_LIST_E.GO_DAMAGE,
        "14", //ACTION_LIST_E.HEDGE,
        "15", //ACTION_LIST_E.JUMP,
        "16", //ACTION_LIST_E.JUMP_BASE,
        "17", //ACTION_LIST_E.KNOCK_DOWN,
        "18", //ACTION_LIST_E.MOTION,
        "19", //ACTION_LIST_E.MOTION_EXT,
        "20", //ACTION_LIST_E.NONE,
        "21", //ACTION_LIST_E.POINT_BASE,
        "22", //ACTION_LIST_E.POINT_MELEE,
        "23", //ACTION_LIST_E.POINT_RANGE,
        "24", //ACTION_LIST_E.REACTION,
        "25", //ACTION_LIST_E.RET_BASE,
        "26", //ACTION_LIST_E.RSV_POS_BACK,
        "27", //ACTION_LIST_E.RUSH_BASE,
        "28", //ACTION_LIST_E.RUSH_RET_BASE,
        "29", //ACTION_LIST_E.STAND_UP,
        "30", //ACTION_LIST_E.STEP_BASE,
        "31", //ACTION_LIST_E.STEP_RET_BASE,
        "32", //ACTION_LIST_E.WIN,
        null,
    };


    //============================================================================================
    // 技演出 システム関数
    //============================================================================================

    public static sbyte gImpactCounter = 0;

    /// <summary>
    /// Holds 31 motion names; the array is public and writable.
    /// </summary>
    public static string[] g_chr_mot = new string[]
    {
        "STD_steppy",
        "STD_kneel",
        "STD_kneel_b1",
        "STD_avoid",
        "STD_blown",
        "STD_climb",
        "STD_crawl",
        "STD_damage",
        "STD_damage2",
        "STD_damage3",
        "STD_dead",
        "STD_defend",
        "STD_down",
        "STD_draw0",
        "STD_draw1",
        "STD_draw2",
        "STD_draw3",
        "STD_drop",
        "STD_eat",
        "STD_effect",
        "STD_item",
        "STD_jump",
        "STD_loop",
        "STD_sheath0",
        "STD_sheath1",
        "STD_sheath2",
        "STD_stand",
        "STD_stand1",
        "STD_stand2",
        "STD_win",
        "STD_cheers",
    };

    /// <summary>
    /// As readonly static fields, these can be assigned only in this class's static initializers or
    /// static constructor.
    /// </summary>
    private static readonly int[] idx_lst_BPS_SLIME_COMBINE_RUN;
    private static readonly UnityEngine.Vector3[] pos_lst_BPS_SLIME_COMBINE_RUN;
}
