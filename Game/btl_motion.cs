/*
 * Runs battle motion sequences out of a fixed pool of EZMOS_SEQ slots in ez_motion. Setter
 * functions (the EZMOS_SET_* family, chosen through ezmos_seqfunc_tbl or by end state) claim or
 * fill a slot with a mode and step counters. SuperEzMotionSeq is called once per frame and
 * advances each active slot's state machine until the handler sets the mode back to
 * EZMOS_MODE_NONE, which frees the slot. Sequences chain by polling: triple sword queues a
 * team-attack start, which queues a temporary-object load, and each waits in a step until
 * EzMosSearchSeq no longer finds the mode it queued. Shared static state covers the four
 * btl_tmp_obj effect slots, the dress-change phase variables and the read/copy stacks the loader
 * reuses across frames.
 */
using Debug = cpp.Debug;
using UnityEngine;
public static class btl_motion
{
    public delegate int EZMOS_SEQ_FUNC(dqCScene scene, EZMOS_SEQ_ARG seq_arg);

    /// <summary>
    /// Size of btl_tmp_obj. SuperEzMotionLoadTmpObj maps slot n to character scene id 166 + n and
    /// texture block 242 + n, so the slots occupy scene ids 166 to 169 and blocks 242 to 245.
    /// </summary>
    public const int BTL_TEMP_OBJ_NUM = 4;
    /// <summary>
    /// Values stored in EZMOS_SEQ.mode, where NONE marks a free slot. Several of these constants
    /// are also passed in this file as plain numbers, such as frame thresholds (GIGASLASH as 30,
    /// ESCAPE as 10, GUARD as 15), sound ids, a crossfade argument and a scene id in
    /// BouganObjOnOff. Changing a value therefore also changes those timings and ids.
    /// </summary>
    public const int EZMOS_MODE_NONE = 0;
    public const int EZMOS_MODE_ATTACK = 1;
    public const int EZMOS_MODE_DAMAGE = 2;
    public const int EZMOS_MODE_DEAD = 3;
    public const int EZMOS_MODE_DEAD_OFF = 4;
    public const int EZMOS_MODE_FAINT = 5;
    public const int EZMOS_MODE_SPELL = 6;
    public const int EZMOS_MODE_EFFECT = 7;
    public const int EZMOS_MODE_BOOMERANG = 8;
    public const int EZMOS_MODE_BOOMERANG_EFFECT = 9;
    public const int EZMOS_MODE_ESCAPE = 10;
    public const int EZMOS_MODE_ESCAPE2 = 11;
    public const int EZMOS_MODE_WAIT = 12;
    public const int EZMOS_MODE_MEGANTE = 13;
    public const int EZMOS_MODE_DEAD_EFFECT = 14;
    public const int EZMOS_MODE_GUARD = 15;
    public const int EZMOS_MODE_THREATEN = 16;
    public const int EZMOS_MODE_THREATEN_ALL = 17;
    public const int EZMOS_MODE_STATUS_ERROR = 18;
    public const int EZMOS_MODE_TOPO_ATK = 19;
    public const int EZMOS_MODE_ESCAPE3 = 20;
    public const int EZMOS_MODE_DAMAGE_NON = 21;
    public const int EZMOS_MODE_SPELL_MISS = 22;
    public const int EZMOS_MODE_THREATEN_ATK = 23;
    public const int EZMOS_MODE_ITEM_NONE = 24;
    public const int EZMOS_MODE_ITEM_USE = 25;
    public const int EZMOS_MODE_DEMON_SLAYER = 26;
    public const int EZMOS_MODE_SPELL_EACH = 27;
    public const int EZMOS_MODE_FUKKATSU = 28;
    public const int EZMOS_MODE_FUKKATSU_FAIL = 29;
    public const int EZMOS_MODE_GIGASLASH = 30;
    public const int EZMOS_MODE_AYA_MIZUSIBUKI = 31;
    public const int EZMOS_MODE_EFF_ATTACK = 32;
    public const int EZMOS_MODE_TAME = 33;
    public const int EZMOS_MODE_STAY_ATTACK = 34;

    /// <summary>
    /// The values are not in declaration order here: 36 is declared ahead of 35 and 37.
    /// </summary>
    public const int EZMOS_MODE_DORAGON_SLASH = 36;

    public const int EZMOS_MODE_DMY_SEQ = 35;
    public const int EZMOS_MODE_TAME_OFF = 37;
    public const int EZMOS_MODE_DAMAGE_NON_GRD = 38;
    public const int EZMOS_MODE_NONE_ACTION = 39;
    public const int EZMOS_MODE_TEAM_CALL = 40;
    public const int EZMOS_MODE_TEAM_RETURN = 41;
    public const int EZMOS_MODE_TEAM_ATTACK_START = 42;
    public const int EZMOS_MODE_TRIPLE_SWORD = 43;
    public const int EZMOS_MODE_LOAD_TMP_OBJ = 44;
    /// <summary>
    /// Every loop over ez_motion stops at this bound, so it also fixes the number of sequence slots
    /// in the pool, not only the count of modes.
    /// </summary>
    public const int EZMOS_SEQ_NUM = 45;
    /// <summary>
    /// A static readonly initializer, evaluated once when the class is first initialized, so it
    /// captures texb_no[0] as it stands at that moment, plus 12.
    /// </summary>
    public static readonly int SPELL_TEX_BEGIN_NO = dq_battle.btlMainInfo.texb_no[0] + EZMOS_MODE_WAIT;
    /// <summary>
    /// The four temporary-object slots shared by the team-attack and triple-sword sequences and
    /// filled by the loader sequence.
    /// </summary>
    public static BTL_TMP_OBJ[] btl_tmp_obj = mg_memory.NEW_TABLE<BTL_TMP_OBJ>(null, BTL_TEMP_OBJ_NUM);
    /// <summary>
    /// Character targeted by the dress-change loader. LoopDressChangeBase only reloads ids 0 to 3
    /// and jumps straight to its finished phase for anything else, and IsDressChangingPlayer tests
    /// this value for being non-negative.
    /// </summary>
    public static int recover_scene_id;
    /// <summary>
    /// Phase of LoopDressChangeBase: 0 idle, 1 start the file read, 2 wait for the read, 3 rebuild
    /// the skin, 4 finished. InitDressChangeBase restarts it at 1.
    /// </summary>
    public static int recover_skin_phase;
    /// <summary>
    /// Must be assigned an array of at least EZMOS_SEQ_NUM slots before any EzMos method runs,
    /// because each of them indexes ez_motion from 0 to 44 without a null check.
    /// </summary>
    public static EZMOS_SEQ[] ez_motion = null;
    /// <summary>
    /// Indexed by action tag id; BTL_END_STAT_OK_ACTION and EZMOS_ENDSTAT_ERR_ACTION map ids
    /// at or below 0 or past the end of the table to ACTION_LIST_E.NULL before indexing.
    /// Unassigned actions fall to EZMOS_SET_NONE, which only plays the impacts.
    /// </summary>
    public static EZMOS_SEQ_FUNC[] ezmos_seqfunc_tbl = new EZMOS_SEQ_FUNC[]
	{
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_TRIPLE_SWORD),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE),
		new EZMOS_SEQ_FUNC(EZMOS_SET_NONE)
	};
    /// <summary>
    /// Motion data ids tried in this order by _GetMotionKey. The first one that holds the named
    /// motion wins.
    /// </summary>
    private static readonly int[] mot_data_id_GetMotionKey = new int[] { 0, 3 };
    /// <summary>
    /// Holds the motion chosen at step 4 of SuperEzMotionStatusError so the end of that sequence,
    /// reached on a later call, can tell whether the damage motion was played.
    /// </summary>
    private static string old_motion_name_ptr = null;
    /// <summary>
    /// read_stack receives the background file read and the character build. copy_stack covers the
    /// same memory and is used only to find a spot near its end for the moved file bytes.
    /// </summary>
    private static mgCStack read_stack = new mgCStack();
    private static mgCStack copy_stack = new mgCStack();
    /// <summary>
    /// The address and byte size of the last background read. They are kept in statics because
    /// steps 1 and 2 of SuperEzMotionLoadTmpObj run on separate calls.
    /// </summary>
    private static FileBytePtr adr;
    private static int size;
    /// <summary>
    /// Scene id of the last character actually loaded from file, used as the copy source when the
    /// next slot names the same file.
    /// </summary>
    private static int src_id;
    /// <summary>
    /// Address where LoopDressChangeBase phase 1 starts the dress file read. Phase 3 reads the skin
    /// from it two or more calls later.
    /// </summary>
    private static FileBytePtr read_buf = (FileBytePtr)BytePtr.Null;

    /// <summary>
    /// Resets all four slots. Callers then fill slots with Set before queuing
    /// EZMOS_SET_LOAD_TMP_OBJ. The loader walks from slot 0 and stops at the first slot whose
    /// filename equals string.Empty, so filled slots must be contiguous from 0.
    /// </summary>
    public static void InitBtlTmpObj(dqCScene scene)
    {
        for (int i = 0; i < BTL_TEMP_OBJ_NUM; i++)
        {
            btl_tmp_obj[i].Init(scene);
        }
    }

    /// <summary>
    /// Delete then Init, so each slot is released and immediately ready for a later Set and load.
    /// </summary>
    public static void DeleteBtlTmpObj(dqCScene scene)
    {
        for (int i = 0; i < BTL_TEMP_OBJ_NUM; i++)
        {
            btl_tmp_obj[i].Delete(scene);
            btl_tmp_obj[i].Init(scene);
        }
    }

    public static void SetWaitBattle(int delay = 0)
    {

    }

    /// <summary>
    /// Clears every slot and marks it free. This must run before any setter, since EzMosGetSeq
    /// finds free slots only by mode.
    /// </summary>
    public static void EzMosInitAll()
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            ez_motion[i].ZeroClear();
            ez_motion[i].mode = EZMOS_MODE_NONE;
        }
    }

    /// <summary>
    /// Returns true when every slot is free, dead or dead-off, so any other running mode, skipped
    /// or not, counts as still busy.
    /// </summary>
    public static bool EzMosSearchRunSeqAll()
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE | seq.mode == EZMOS_MODE_DEAD | seq.mode == EZMOS_MODE_DEAD_OFF)
            { }
            else
            {
                return false;
            }
        }
        return true;
    }

    public static int EzMosIsEmpty()
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return 0;
    }

    public static int EzMosIsEmpty(EZMOS_SEQ now_seq)
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return 0;
    }

    /// <summary>
    /// Like EzMosSearchRunSeqAll, but a slot with skip_flag set also counts as finished, so skipped
    /// sequences do not hold the caller up.
    /// </summary>
    public static bool EzMosSearchRunSeq()
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE || seq.mode == EZMOS_MODE_DEAD)
            { }
            else if (seq.mode != EZMOS_MODE_DEAD_OFF && !seq.skip_flag)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For each active slot whose unit1_id appears among the first num entries of list, clears
    /// skip_flag so the search helpers wait for it again. num must not exceed list.Length.
    /// </summary>
    public static void EzMosClearSkipSeq(int[] list, int num)
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode != EZMOS_MODE_NONE)
            {
                for (int p = 0; p < num; p++)
                {
                    if (seq.unit1_id == list[p])
                    {
                        seq.skip_flag = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches on mode only. Sequences use it to wait for a mode they queued, for example looping
    /// while EZMOS_MODE_LOAD_TMP_OBJ is still present.
    /// </summary>
    public static bool EzMosSearchSeq(int seq_id)
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode == seq_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first free slot, or null when all EZMOS_SEQ_NUM slots are busy. Only skip_flag
    /// and before_seq are reset here; the caller sets the mode and steps. Until the mode is set,
    /// the slot still reads as free, so two calls in a row return the same slot.
    /// </summary>
    public static EZMOS_SEQ EzMosGetSeq()
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE)
            {
                seq.skip_flag = false;
                seq.before_seq = null;
                return seq;
            }
        }
        return null;
    }

    /// <summary>
    /// Frees every slot whose unit1_id equals scene_id. With mode -1 the slot's mode is ignored;
    /// otherwise only slots in that mode are freed. Returns how many slots were set to NONE.
    /// </summary>
    public static int EzMosDelSeq(int scene_id, int mode = -1)
    {
        int back = 0;
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.unit1_id == scene_id)
            {
                if (mode == -1 || seq.mode == mode)
                {
                    seq.mode = EZMOS_MODE_NONE;
                    back++;
                }
            }
        }
        return back;
    }

    public static int EzMosDelSeq2(int scene_id, int mode)
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return 0;
    }

    /// <summary>
    /// Two passes. First, if any slot is active while turn_end_flg is set, the action counts as
    /// finished at once. Otherwise the second pass applies the same rule as EzMosSearchRunSeq,
    /// where free, dead, dead-off and skipped slots count as done.
    /// </summary>
    public static bool EzMosCheckActFinish()
    {
        EZMOS_SEQ seq = null;
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE) { continue; }
            if (dq_battle.btlMainInfo.turn_end_flg)
                return true;
        }
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE) { continue; }
            if (seq.mode == EZMOS_MODE_DEAD) { continue; }
            if (seq.mode != EZMOS_MODE_DEAD_OFF && !seq.skip_flag)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Per-frame driver. Each active slot whose predecessor has finished is passed to the handler
    /// for its mode. Modes with no case here, ATTACK among them, are left untouched and stay active
    /// until other code changes them.
    /// </summary>
    public static void SuperEzMotionSeq(dqCScene scene)
    {
        for (int i = 0; i < EZMOS_SEQ_NUM; i++)
        {
            EZMOS_SEQ seq = ez_motion[i];
            if (seq.mode == EZMOS_MODE_NONE) { continue; }

            // A slot chained behind before_seq waits until that slot becomes free. The link is
            // then dropped so later calls skip the check.
            if (seq.before_seq != null)
            {
                if (seq.before_seq.mode != EZMOS_MODE_NONE) { continue; }
                else { seq.before_seq = null; }
            }

            switch (seq.mode)
            {
                case EZMOS_MODE_WAIT:
                    SuperEzMotionWait(scene, seq);
                    break;
                case EZMOS_MODE_STATUS_ERROR:
                    SuperEzMotionStatusError(scene, seq);
                    break;
                case EZMOS_MODE_TAME_OFF:
                    SuperEzMotionTameOff(scene, seq);
                    break;
                case EZMOS_MODE_TEAM_ATTACK_START:
                    SuperEzMotionTeamAttackStart(scene, seq);
                    break;
                case EZMOS_MODE_TRIPLE_SWORD:
                    SuperEzMotionTripleSword(scene, seq);
                    break;
                case EZMOS_MODE_LOAD_TMP_OBJ:
                    SuperEzMotionLoadTmpObj(scene, seq);
                    break;
                case EZMOS_MODE_NONE_ACTION:
                    SuperEzMotionNoneAction(scene, seq);
                    break;
                case EZMOS_MODE_DMY_SEQ:
                    SuperEzMotionDmySeq(scene, seq);
                    break;
                case EZMOS_MODE_ATTACK:
                default:
                    break;
            }

        }

    }

    /// <summary>
    /// Searches motion data group 0 with ids 0 then 3. A data set that is missing, lacks the name
    /// or returns a null key moves the search on to the next id. Returns null if none matches.
    /// </summary>
    public static MOTION_KEY _GetMotionKey(CCharacter2 chr, string motion_name)
    {
        CMotionManager mot_man = chr.GetMotionManager();
        for (int p = 0; p < mot_data_id_GetMotionKey.Length; p++)
        {
            CMotionData mot_data = mot_man.SearchMotionData(0, mot_data_id_GetMotionKey[p]);
            if (mot_data == null) { continue; }
            int idx = mot_data.GetMotionKeyIdx(motion_name);
            if (idx == -1) { continue; }
            MOTION_KEY key = mot_data.GetMotionKey(idx);
            if (key == null) { continue; }
            return key;
        }
        return null;
    }

    /// <summary>
    /// Waits a fixed count of adjusted frames. The count starts at seq_step 0, which is also when
    /// SetWaitBattle is called once.
    /// </summary>
    public static void SuperEzMotionWait(dqCScene scene, EZMOS_SEQ seq)
    {
        if (seq.seq_step == 0)
        {
            SetWaitBattle();
        }
        // The rate is cast to int before adding, so its fraction is lost; a rate of 1.5 adds 1.
        seq.seq_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
        // EZMOS_MODE_GIGASLASH is 30 and is used here as the threshold. At a rate of 2 per call
        // the sequence ends on the fifteenth call.
        if (seq.seq_step >= EZMOS_MODE_GIGASLASH)
        {
            seq.mode = EZMOS_MODE_NONE;
        }
    }

    /// <summary>
    /// Drives a dress-change reload for the acting character, then reloads each party member who
    /// died in the same command. seq_step 0 pumps the loader and seq_step 1 picks the next member.
    /// </summary>
    public static void SuperEzMotionTameOff(dqCScene scene, EZMOS_SEQ seq)
    {
        switch (seq.seq_step)
        {
            case 0:
                // LoopDressChangeBase returns false until its phase 3 finishes. With
                // recover_scene_id at -1 it passes through phase 1 to phase 4 and returns true on
                // the second call.
                if (!LoopDressChangeBase(scene))
                {
                    // While a party member is being reloaded and its character is inactive, a
                    // screen capture and crossfade start on each such call. The crossfade is
                    // passed 20, the value of EZMOS_MODE_ESCAPE3, and 1f.
                    if (IsDressChangingPlayer() && !scene.IsActive(SCNID.CHARA, seq.unit1_id))
                    {
                        scene.CaptureCFadeScreen();
                        scene.CrossFade(EZMOS_MODE_ESCAPE3, 1f);
                    }
                    break;
                }
                // Sets phase 1 with id -1, so if step 1 finds no one, the loader stays idle and
                // harmless.
                InitDressChangeBase(-1);
                seq.seq_step++;
                break;
            case 1:
                bool found_dead = false;
                for (int i = 0; i < dq_battle.btlMainInfo.vis_com_obj.target_idnum; i++)
                {
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_battle.btlMainInfo.vis_com_obj.target_info[i].target_scene_id);
                    if (info_own == null) { continue; }
                    // Only characters with bit 1 of charadata_bit set are considered. When a
                    // reload finishes, LoopDressChangeBase calls SetCharaDataBit for that id with
                    // 1 and value false.
                    if ((info_own.charadata_bit & 1) == 0) { continue; }
                    // Both sides of the non-short-circuit | are evaluated. Either death reaction
                    // selects the target.
                    if (dq_battle.btlMainInfo.vis_com_obj.target_info[i].reaction == BTL_DMG_REACT.DEAD |
                        dq_battle.btlMainInfo.vis_com_obj.target_info[i].reaction == BTL_DMG_REACT.DEAD2
                        )
                    {
                        found_dead = true;
                        // Only the first dead member found in target order is taken. The sequence
                        // returns to step 0 to load it and comes back here afterwards to look for
                        // another.
                        InitDressChangeBase(dq_battle.btlMainInfo.vis_com_obj.target_info[i].target_scene_id);
                        seq.unit1_id = dq_battle.btlMainInfo.vis_com_obj.target_info[i].target_scene_id;
                        break;
                    }
                }
                if (found_dead)
                {
                    seq.seq_step = 0;
                }
                else
                {
                    seq.mode = EZMOS_MODE_NONE;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counts calls, not adjusted frames: the motion is chosen on the fourth call and the sequence
    /// ends once seq_step reaches 40 (EZMOS_MODE_TEAM_CALL's value). seq.val[0] holds the error
    /// action, val[1] the error bit set and val[2] the result bits, as stored by
    /// EZMOS_SET_STATUS_ERROR.
    /// </summary>
    public static void SuperEzMotionStatusError(dqCScene scene, EZMOS_SEQ seq)
    {
        seq.seq_step++;
        if (seq.seq_step == 4)
        {
            old_motion_name_ptr = null;
            MTN motopt = MTN.PLAY;
            string mot_name = null;
            int id = seq.unit1_id;
            // Action 1 applies new errors from val[1]. Each matching bit overwrites mot_name, so
            // the later tests win. With val[1] = 24 (bits 8 and 16), both texture animations turn
            // on and both sounds play, but the sleep motion is the one used.
            if (seq.val[0] == 1)
            {
                if (dq_battle.StatusInfoEffectMan != null)
                {
                    dq_battle.StatusInfoEffectMan.SetStatusEffectScene(id, seq.val[1]);
                }
                if ((seq.val[1] & 8) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.PARALYZE);
                    BattleTexAnimeCtrl(seq.unit1, "マヒ", true);
                    // The sound id passed is 34, EZMOS_MODE_STAY_ATTACK's value used as a number.
                    // The next two blocks likewise pass 33 and 30.
                    snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, EZMOS_MODE_STAY_ATTACK, 0);
                }
                if ((seq.val[1] & 16) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.SLEEP);
                    BattleTexAnimeCtrl(seq.unit1, "ねむり", true);
                    snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, EZMOS_MODE_TAME, 0);
                }
                if ((seq.val[1] & 262144) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.DAMAGE);
                    snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, EZMOS_MODE_GIGASLASH, 0);
                }
                // Any of these three bits forces the stand motion, overriding the earlier bits. It
                // is tested last, so it takes priority over them.
                if ((seq.val[1] & 512) != 0 || (seq.val[1] & 16777216) != 0 || (seq.val[1] & 8388608) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.STAND);
                }
                // When no bit matched, a one-shot damage motion is played without loop or
                // interruption, in place of the looping PLAY option.
                if (mot_name == null)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.DAMAGE);
                    motopt = MTN.NO_LOOP | MTN.NO_INT;
                }
            }
            // Action 3 turns off the texture animations named by the old bits in val[1] and picks
            // the motion from the remaining bits in val[2]. Bit 16 is tested after bit 8, so sleep
            // wins, and stand is used when neither is set.
            if (seq.val[0] == 3)
            {
                if (dq_battle.StatusInfoEffectMan != null)
                {
                    dq_battle.StatusInfoEffectMan.SetStatusEffectScene(id, seq.val[2]);
                }
                mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.STAND);
                if ((seq.val[1] & 8) != 0)
                {
                    BattleTexAnimeCtrl(seq.unit1, "マヒ", false);
                }
                if ((seq.val[1] & 16) != 0)
                {
                    BattleTexAnimeCtrl(seq.unit1, "ねむり", false);
                }
                if ((seq.val[2] & 8) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.PARALYZE);
                }
                if ((seq.val[2] & 16) != 0)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.SLEEP);
                }
                if (mot_name == null)
                {
                    mot_name = btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.STAND);
                }
            }
            old_motion_name_ptr = mot_name;
            // mot_name stays null when val[0] is neither 1 nor 3. Then no motion changes, but
            // old_motion_name_ptr is still cleared to null.
            if (mot_name != null)
            {
                btl_ext_func.BattleChangeMotion(scene, seq.unit1_id, mot_name, motopt);
            }
            if (mot_name != null)
            {
                BattleDebug.Log(string.Format("btl_motion : [{0}],motion name : {1}!!!!!!!!\n", seq.unit1_id, mot_name));
            }
            else
            {
                BattleDebug.Log(string.Format("btl_motion : [{0}],motion name : null!!!!!!!!\n", seq.unit1_id));
            }
        }
        // At the end, a character still in the one-shot damage motion chosen at step 4 is put back
        // to stand. The comparison is by string value against a fresh name lookup.
        if (seq.seq_step >= EZMOS_MODE_TEAM_CALL)
        {
            seq.mode = EZMOS_MODE_NONE;
            if (old_motion_name_ptr == btl_ext_func.GetBtlMotNameSceneID(seq.unit1_id, BTL_MOT_NAME.DAMAGE))
            {
                btl_ext_func.BattleChangeMotion(scene, seq.unit1_id, BTL_MOT_NAME.STAND, MTN.PLAY);
            }
        }
    }

    /// <summary>
    /// Lights up each member of the acting side in turn with a temporary effect, then sends them
    /// all forward with their first attack motion. It is queued by EZMOS_SET_TEAM_ATTACK_START and
    /// waited on by SuperEzMotionTripleSword step 2.
    /// </summary>
    public static void SuperEzMotionTeamAttackStart(dqCScene scene, EZMOS_SEQ seq)
    {
        // Recomputed on every call: abs_dir[0] is the unit direction from field_angle and
        // abs_dir[1] is its opposite. The code indexes them by IsSide(), so the two sides face
        // opposite ways.
        mg_calc.mgSET_VECTOR4(out dq_battle.btlMainInfo.abs_dir[0], Conversion.sin(dq_battle.btlMainInfo.field_angle), 0f, Conversion.cos(dq_battle.btlMainInfo.field_angle), 1f);
        mg_calc.mgVu0ScaleVector(out dq_battle.btlMainInfo.abs_dir[1], dq_battle.btlMainInfo.abs_dir[0], -1f);
        switch (seq.seq_step)
        {
            case 0:
                {
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    // Up to three members of the actor's side, living or dead but not on standby.
                    // Each gets its own effect slot, so slot n belongs to member n.
                    int member_num = (dq_battle.btlChrMan.ChooseSide(info_own.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1));
                    InitBtlTmpObj(scene);
                    for (int i = 0; i < member_num; i++)
                    {
                        btl_tmp_obj[i].Set("effect/mt_hatudo_kira.chr", 4);
                    }
                    // Queues a separate loader slot, and step 1 then waits for it. The return
                    // value is not checked, so if no slot is free, step 1 sees no load mode and
                    // proceeds at once.
                    EZMOS_SET_LOAD_TMP_OBJ(scene);
                    // The map light is darkened here and restored by End in step 5.
                    dq_battle.BtlMapLight.LightAnimeSet(BTLMAP_LIGHT_ANIM.DARK_0);
                    seq.seq_step++;
                    break;
                }
            case 1:
                {
                    if (EzMosSearchSeq(EZMOS_MODE_LOAD_TMP_OBJ))
                        break;
                    btl_script2.btlCamera2.RunScript(scene, 5);
                    dq_battle.btlChrMan.ResetBasePosCmdAll(scene);
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
                    BTL_CHARA_INFO tgt_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit2_id);
                    // Puts the acting group into its base motion and hides the target's side.
                    // SuperEzMotionTripleSword step 3 shows that side again.
                    CheckBaseMotionGroup(scene, info_own.group_id, MTN.NO_INT);
                    dq_battle.btlChrMan.SetCharaDrawSide(scene, tgt_info.IsSide(), visible: false);
                    seq.cnt_step = 0;
                    seq.seq_step++;
                    // val[0] is the member index stepped through by steps 2 and 3.
                    seq.val[0] = 0;
                    break;
                }
            case 2:
                {
                    // Waits here until the loaded effect character exists. ChooseSide runs again
                    // instead of using a cached list, so the member order must not change between
                    // calls for val[0] to keep naming the same member.
                    int tmp_scene_id = btl_tmp_obj[seq.val[0]].scene_id;
                    CCharacter2 tmp_chr = scene.GetCharacter(tmp_scene_id);
                    if (tmp_chr == null) { break; }
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    int member_num = dq_battle.btlChrMan.ChooseSide(info_own.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    members[seq.val[0]].GetBasePosCmd(out UnityEngine.Vector3 pos);
                    // The height added is the acting character's mons_dat height, applied to every
                    // member's effect.
                    if (info_own.mons_dat != null)
                    {
                        pos.y += info_own.mons_dat.height;
                    }
                    tmp_chr.SetPosition(pos);
                    tmp_chr.ResetMotion();
                    tmp_chr.SetMotion("立ち", MTN.NO_LOOP | MTN.NO_INT);
                    scene.SetActive(SCNID.CHARA, tmp_scene_id);
                    // Plays sound 0 of snd_se_id, the sound set that SuperEzMotionTripleSword step
                    // 1 loads before queuing this sequence.
                    snd_mngr.sndSePlay(dq_battle.btlMainInfo.snd_se_id, 0, 0);
                    seq.cnt_step = 0;
                    seq.seq_step++;
                    break;
                }
            case 3:
                // Post-increment: cnt_step 0, 1 and 2 each cause a wait, and the fourth call goes
                // on. cnt_step is left at 4.
                if (seq.cnt_step++ < 3)
                {
                    break;
                }
                {
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    int member_num = dq_battle.btlChrMan.ChooseSide(info_own.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    seq.val[0]++;
                    // After the last member, the sequence moves to step 4. Otherwise it returns to
                    // step 2 for the next effect.
                    if (seq.val[0] >= member_num)
                    {
                        seq.seq_step++;
                    }
                    else
                    {
                        seq.seq_step = 2;
                    }
                    break;
                }
            case 4:
                {
                    seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                    // Continues from the 4 left by step 3. At a rate of 1 it reaches 10
                    // (EZMOS_MODE_ESCAPE) on the sixth call.
                    if (seq.cnt_step < EZMOS_MODE_ESCAPE)
                        break;
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    int member_num = dq_battle.btlChrMan.ChooseSide(info_own.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    float attack_step = 0f;
                    for (int j = 0; j < member_num; j++)
                    {
                        CCharacter2 chr = members[j].GetCharacter(scene);
                        BTL_MOTION_PARAM param = dq_battle_data.btlActParam.GetBattleActionParam(members[j].unit_id);
                        if (param == null) { continue; }
                        if (param.atkinfo_num == 0) { continue; }
                        DQ_ACTION_MOT_ATKINFO atkinfo = param.atk_info[0];
                        UnityEngine.Vector3 pos2;

                        MOTION_KEY key = _GetMotionKey(chr, atkinfo.atk_mot_name);
                        if (key == null) { continue; }

                        // Scale factor from motion keys to frames, then speed-adjusted. The start
                        // and move phases of attack info slot 0 are converted with it.
                        float mot_mul = (key.end_key - key.start_key) / key.step;
                        mot_mul = GameDeltaFrame.TSPEED_ADJUSTRATE_F(mot_mul);
                        float start = atkinfo.GetStartStep() * mot_mul;
                        float move = atkinfo.GetMoveStep() * mot_mul;

                        members[j].GetBasePosCmd(out pos2);

                        // The destination is 100 units along the actor's side direction from the
                        // member's base position. The member waits start frames, then moves over
                        // move frames.
                        mg_calc.mgVu0ScaleVector(out UnityEngine.Vector3 vec, dq_battle.btlMainInfo.abs_dir[(int)info_own.IsSide()], 100f);
                        mg_calc.mgVu0AddVector(out pos2, pos2, vec);
                        chr.SetMotion(atkinfo.atk_mot_name, MTN.NO_LOOP | MTN.NO_INT);
                        members[j].seq.PosDelay((int)start);
                        members[j].seq.Move(pos2, (int)move, 0);
                        // Members skipped by a continue add nothing here but are still counted in
                        // member_num below.
                        attack_step += start;
                    }
                    // The average start delay becomes the closing wait. With starts of 12, 18 and
                    // 24 the result is 18, and step 5 then waits 18 calls and finishes on the
                    // nineteenth.
                    seq.cnt_step = (int)(attack_step / member_num);
                    seq.seq_step++;
                    break;
                }
            case 5:
                // Post-decrement countdown. A count of n causes n waiting calls.
                if (seq.cnt_step-- > 0)
                {
                    break;
                }
                dq_battle.BtlMapLight.End();
                DeleteBtlTmpObj(scene);
                seq.mode = EZMOS_MODE_NONE;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Queues a team-attack start, loads a damage effect, places every member of the acting side
    /// around the first target so their first attacks land together, then plays the hit, the impact
    /// and a reset. It is selected through ezmos_seqfunc_tbl and set up by EZMOS_SET_TRIPLE_SWORD.
    /// </summary>
    public static void SuperEzMotionTripleSword(dqCScene scene, EZMOS_SEQ seq)
    {
        mg_calc.mgSET_VECTOR4(out dq_battle.btlMainInfo.abs_dir[0], Conversion.sin(dq_battle.btlMainInfo.field_angle), 0f, Conversion.cos(dq_battle.btlMainInfo.field_angle), 1f);
        mg_calc.mgVu0ScaleVector(out dq_battle.btlMainInfo.abs_dir[1], dq_battle.btlMainInfo.abs_dir[0], -1f);
        switch (seq.seq_step)
        {
            case 0:
                {
                    // Starts a background read of a sound file into stack_read. Step 1 waits while
                    // dqReadBGSync returns true.
                    @file.StartReadBG();
                    FileBytePtr adr = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
                    @file.LoadFileBG("snd2/sp/SP_403.snd", ref adr, out var _);
                    seq.seq_step++;
                    break;
                }
            case 1:
                {
                    if (dq_main.dqReadBGSync())
                        break;
                    FileBytePtr adr = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
                    // Registers the sound on the SP port. Both this sequence and the team-attack
                    // sequence play sounds from snd_se_id.
                    dq_battle.btlMainInfo.snd_se_id = snd_mngr.sndLoadSound(SND_PORT.SP, adr);
                    EZMOS_SEQ_ARG seq_arg = new EZMOS_SEQ_ARG();
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    seq_arg.visobj = visobj;
                    // Uses a fresh argument object that carries only the command.
                    // EZMOS_SET_TEAM_ATTACK_START claims its own slot.
                    EZMOS_SET_TEAM_ATTACK_START(scene, seq_arg);
                    seq.seq_step++;
                    break;
                }
            case 2:
                // Must wait until the team attack has finished, because its last step calls
                // DeleteBtlTmpObj, which would wipe the slot filled below.
                if (EzMosSearchSeq(EZMOS_MODE_TEAM_ATTACK_START))
                    break;
                InitBtlTmpObj(scene);
                btl_tmp_obj[0].Set("effect/mt_daidamege_h.chr", 4);
                EZMOS_SET_LOAD_TMP_OBJ(scene);
                seq.cnt_step = 0;
                seq.seq_step++;
                break;
            case 3:
                {
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    BTL_CHARA_INFO info_own = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.act_scene_id);
                    BTL_CHARA_INFO tgt_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.target_info[0].target_scene_id);
                    GROUP_ABSID side = tgt_info.IsSide();
                    seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                    // At least 10 counts must pass (EZMOS_MODE_ESCAPE's value) and the effect load
                    // must be finished before anyone is placed.
                    if (seq.cnt_step < EZMOS_MODE_ESCAPE)
                        break;
                    if (EzMosSearchSeq(EZMOS_MODE_LOAD_TMP_OBJ))
                        break;
                    dq_battle.btlChrMan.ResetBasePosAtKAll(scene);
                    dq_battle.btlChrMan.SetCharaDrawSide(scene, side, visible: true);
                    BTL_CHARA_INFO[] bank_info = new BTL_CHARA_INFO[3];
                    int num_other = dq_battle.btlChrMan.ChooseSide(info_own.IsSide(), bank_info, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    // Each attacker after the first stands rotated by 2π divided by the member
                    // count. With three members they are 120 degrees apart around the target.
                    float rot = mg_calc.mgAngleLimit(Mathf.PI * 2f / num_other);
                    mg_calc.mgRotMatrixY(out UnityEngine.Matrix4x4 mtx, rot);
                    UnityEngine.Vector3 dir = dq_battle.btlMainInfo.abs_dir[(int)side];
                    // Motions are advanced to 16 adjusted frames before their first impact frame,
                    // so every attacker reaches impact together about 16 frames later.
                    float start_cmn2 = GameDeltaFrame.TSPEED_ADJUSTRATE_F(16f);
                    float move_mul = 10f;
                    float pos = 100f;
                    for (int i = 0; i < num_other; i++)
                    {
                        if (bank_info[i] == null) { continue; }
                        CCharacter2 attacker = bank_info[i].GetCharacter(scene);
                        bank_info[i].ResetSeq(scene);
                        BTL_MOTION_PARAM param = dq_battle_data.btlActParam.GetBattleActionParam(bank_info[i].unit_id);
                        // These continues come before the rotation at the end of the loop, so a
                        // skipped member does not use up an angle.
                        if (param == null) { continue; }
                        if (param.atkinfo_num == 0) { continue; }
                        DQ_ACTION_MOT_ATKINFO atkinfo = param.atk_info[0];
                        MOTION_KEY key = _GetMotionKey(attacker, atkinfo.atk_mot_name);
                        if (key == null) { continue; }
                        float mot_mul = (key.end_key - key.start_key) / key.step;
                        mot_mul = GameDeltaFrame.TSPEED_ADJUSTRATE_F(mot_mul);
                        float start = atkinfo.GetStartStep() * mot_mul;
                        float move = atkinfo.GetMoveStep() * mot_mul;
                        float start_cmn = atkinfo.impact_frm[0] * mot_mul;
                        float attack = atkinfo.GetAtkStep() * mot_mul;
                        float back = atkinfo.GetBackStep() * mot_mul;
                        attacker.SetMotion(atkinfo.atk_mot_name, MTN.NO_LOOP | MTN.NO_INT);
                        attacker.Step(start_cmn - start_cmn2);
                        UnityEngine.Vector3 attack_pos = UnityEngine.Vector3.zero;
                        float length;
                        // Under CheckRapsoon the anchor is a point 60 units out along the target
                        // frame's local z axis, and the offset is the attacker's own length. If
                        // the frame is missing, attack_pos stays at zero. Otherwise the anchor is
                        // the target's base attack position and the offset is the distance between
                        // the two.
                        if (btl_ext_func.CheckRapsoon())
                        {
                            sceVu0FVECTOR lpos = new sceVu0FVECTOR(0f, 0f, 60f, 1f);
                            CCharacter2 def_chr = scene.GetCharacter(tgt_info.scene_id);
                            mgCFrame frame = null;
                            if (def_chr != null)
                            {
                                frame = def_chr.GetFrame();
                            }
                            if (frame != null)
                            {
                                frame.GetWorldPosition(out attack_pos, lpos);
                            }
                            length = btl_ext_func.GetBtlChrLength(scene, bank_info[i].scene_id) + move_mul;
                        }
                        else
                        {
                            tgt_info.GetBasePosAtk(out attack_pos);
                            length = btl_ext_func.GetBtlDistance(scene, bank_info[i], tgt_info) + move_mul;
                        }
                        mg_calc.mgVu0ScaleVector(out UnityEngine.Vector3 vec, dir, length);
                        mg_calc.mgVu0AddVector(out attack_pos, attack_pos, vec);
                        // Frames of approach still left after the motion skip. Example: start 10,
                        // move 20 and a skip of 24 give 6, so the attacker starts 60 units further
                        // out and closes in over 6 frames. With a skip of 34 the result is -4, so
                        // the attacker starts in place and holds for attack - 4 frames.
                        float start_cmn3 = start + move - (start_cmn - start_cmn2);
                        if (start_cmn3 > 0f)
                        {
                            mg_calc.mgVu0ScaleVector(out UnityEngine.Vector3 start_pos, dir, start_cmn3 * move_mul);
                            mg_calc.mgVu0AddVector(out start_pos, attack_pos, start_pos);
                            attacker.SetPosition(start_pos);
                            bank_info[i].seq.Move(attack_pos, (int)start_cmn3, 0);
                            bank_info[i].seq.PosDelay((int)attack);
                        }
                        else
                        {
                            attacker.SetPosition(attack_pos);
                            bank_info[i].seq.PosDelay((int)(attack + start_cmn3));
                        }
                        // After the attack it retreats 100 units along the same direction over the
                        // back phase.
                        mg_calc.mgVu0ScaleVector(out UnityEngine.Vector3 back_pos, dir, pos);
                        mg_calc.mgVu0AddVector(out back_pos, attack_pos, back_pos);
                        bank_info[i].seq.Move(back_pos, (int)back, 0);
                        // Faces the attacker along -dir, towards the target. The direction is then
                        // rotated for the next attacker.
                        attacker.SetRotation(0f, Conversion.atan2f(0f - dir.x, 0f - dir.z), 0f);
                        dir = mtx.MultiplyVector(dir);
                    }
                    btl_script2.btlCamera2.NextCut();
                    seq.cnt_step = 0;
                    seq.seq_step++;
                    break;
                }
            case 4:
                seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                // EZMOS_MODE_THREATEN's value, 16, is the threshold here, the same count as the
                // base of start_cmn2. The hit plays once it is reached.
                if (seq.cnt_step < EZMOS_MODE_THREATEN)
                {
                    break;
                }
                else
                {
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    if (visobj != null)
                    {
                        btl_playseqfunc.Hit(scene, visobj.act_scene_id, visobj.target_info[0]);
                    }
                    seq.cnt_step = 0;
                    seq.seq_step++;
                }
                break;
            case 5:
                {
                    seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                    // EZMOS_MODE_GUARD's value, 15, is the threshold. The damage effect from slot
                    // 0 is then shown at the target's attack position.
                    if (seq.cnt_step < EZMOS_MODE_GUARD)
                        break;
                    CCharacter2 scene_chr = scene.GetCharacter(btl_tmp_obj[0].scene_id);

                    scene_chr.SetMotion("ダメージ", MTN.NO_LOOP | MTN.NO_INT);
                    scene.SetActive(SCNID.CHARA, btl_tmp_obj[0].scene_id);
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    BTL_CHARA_INFO tgt_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.target_info[0].target_scene_id);
                    tgt_info.GetBasePosAtk(out UnityEngine.Vector3 pos);
                    scene_chr.SetPosition(pos);
                    snd_mngr.sndSePlay(dq_battle.btlMainInfo.snd_se_id, 1, 0);
                    if (dq_battle.btlMainInfo.vis_com_obj != null)
                    {
                        // Impact reads the global vis_com_obj, which EZMOS_SET_TRIPLE_SWORD set to
                        // the same command as seq.vis_obj.
                        btl_playseqfunc.Impact(scene, dq_battle.btlMainInfo.vis_com_obj.act_scene_id, dq_battle.btlMainInfo.vis_com_obj.target_info[0]);
                    }
                    dq_battle.BtlMess.StepNext();
                    seq.cnt_step = 0;
                    seq.seq_step++;
                    break;
                }
            case 6:
                {
                    seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                    // After 20 counts (ESCAPE3's value) the members' sequences are reset, each
                    // character is turned back to its base rotation, positions are reset and the
                    // camera cuts.
                    if (seq.cnt_step < EZMOS_MODE_ESCAPE3)
                        break;
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    BTL_CHARA_INFO act_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.act_scene_id);
                    BTL_CHARA_INFO tgt_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.target_info[0].target_scene_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    int num_side = dq_battle.btlChrMan.ChooseSide(act_info.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    for (int k = 0; k < num_side; k++)
                    {
                        members[k].ResetSeq(scene);
                        CCharacter2 member_chr = members[k].GetCharacter(scene);
                        member_chr.SetRotation(0f, members[k].pos_info.baserot, 0f);
                    }
                    CCharacter2 tgt_chr = tgt_info.GetCharacter(scene);
                    tgt_chr.SetRotation(0f, tgt_info.pos_info.baserot, 0f);
                    dq_battle.btlChrMan.ResetBasePosAtKAll(scene, true);
                    btl_script2.btlCamera2.NextCut();
                    seq.cnt_step = 0;
                    seq.seq_step++;
                    break;
                }
            case 7:
                {
                    VIS_COMMAND_OBJ visobj = seq.vis_obj;
                    BTL_CHARA_INFO act_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(visobj.act_scene_id);
                    BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[3];
                    int num_side = dq_battle.btlChrMan.ChooseSide(act_info.IsSide(), members, 3, choose_live: true, choose_dead: true, choose_standby: false, -1);
                    // Each call moves members whose motion has ended to their base motion, so
                    // nobody freezes on the last frame while the 15-count wait runs.
                    for (int j = 0; j < num_side; j++)
                    {
                        CCharacter2 member_chr = scene.GetCharacter(members[j].scene_id);
                        if (member_chr != null && member_chr.CheckMotionEnd())
                        {
                            btl_ext_func.SetBaseMotion(scene, members[j].scene_id, MTN.NO_INT);
                        }
                    }
                    seq.cnt_step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
                    if (seq.cnt_step < EZMOS_MODE_GUARD)
                        break;
                    // At the end the temporary objects are removed and every member is forced into
                    // its base motion, whatever motion they were still in.
                    DeleteBtlTmpObj(scene);
                    for (int l = 0; l < num_side; l++)
                    {
                        members[l].ResetSeq(scene);
                        btl_ext_func.SetBaseMotion(scene, members[l].scene_id, MTN.NO_INT);
                    }
                    seq.mode = EZMOS_MODE_NONE;
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Loads the files named in btl_tmp_obj into temporary characters, one slot per pass.
    /// seq.cnt_step is the current slot. A slot naming the same file as the slot before it is
    /// copied from the last loaded character instead of being read again.
    /// </summary>
    public static void SuperEzMotionLoadTmpObj(dqCScene scene, EZMOS_SEQ seq)
    {
        int id = seq.cnt_step;
        FileBytePtr pack;
        switch (seq.seq_step)
        {
            case 0:
                dq_battle.btlMainInfo.stack_read.Clear();
                read_stack.Clear();
                copy_stack.Clear();
                // read_stack takes 16384 from the top of stack_read, and copy_stack covers the
                // same memory. Both are detached in step 5.
                read_stack.SetBuffer(dq_battle.btlMainInfo.stack_read.GetTopAddress(), 16384);
                copy_stack.SetBuffer(read_stack.GetTopAddress(), read_stack.GetSize());
                seq.cnt_step = 0;
                seq.seq_step++;
                break;
            case 1:
                @file.StartReadBG();
                adr = (FileBytePtr)read_stack.GetAddress();
                // The file is read at read_stack's current address. adr and size are kept in
                // statics for step 2, which runs on a later call.
                @file.LoadFileBG(btl_tmp_obj[id].filename, ref adr, out size);
                seq.seq_step++;
                break;
            case 2:
                if (dq_main.dqReadBGSync()) { break; }
                // Offset from copy_stack's top of (GetSize() - size / 16 - 1) * 16. For a
                // 1000-byte file, size / 16 is 62, so the offset is (GetSize() - 63) * 16. This
                // moves the bytes away from the front of the buffer, where the read landed, before
                // read_stack is handed to LoadChara.
                pack = (FileBytePtr)(copy_stack.GetTopAddress() + (copy_stack.GetSize() - size / 16 - 1) * 16);
                Conversion.memcpy(pack, adr, size);
                // memcpy moves only the bytes. The path and size fields on the pointer object are
                // copied separately so the moved copy carries them.
                pack.filepath = adr.filepath;
                pack.filesize = adr.filesize;
                mgCTextureManager tm = mglib.mgGetTextureManager();
                int src = 166 + seq.cnt_step;
                int tex = 242 + seq.cnt_step;
                // Any character and texture block left in this slot's ids by an earlier load are
                // removed first.
                scene.DeleteChara(src);
                tm.DeleteBlock(tex);
                scene.LoadChara(src, pack, mloop._chara_build_cfgname, read_stack);
                scene.SetType(SCNID.CHARA, src, (SCN_TYPE)btl_tmp_obj[id].scene_type);
                btl_tmp_obj[id].tex_no = (short)tex;
                btl_tmp_obj[id].scene_id = src;
                src_id = src;
                seq.seq_step++;
                break;
            case 3:
                seq.cnt_step++;
                // Loading stops after slot 3 or at the first slot whose filename equals
                // string.Empty. A slot whose filename equals the previous slot's goes to the copy
                // step.
                if (seq.cnt_step >= BTL_TEMP_OBJ_NUM || btl_tmp_obj[seq.cnt_step].filename == string.Empty)
                {
                    seq.seq_step = 5;
                }
                else if (btl_tmp_obj[seq.cnt_step].filename == btl_tmp_obj[seq.cnt_step - 1].filename)
                {
                    seq.seq_step = 4;
                }
                else
                {
                    seq.seq_step = 1;
                }
                break;
            case 4:
                // Copies from src_id, the last character read from file. For three slots with the
                // same file, slot 0 is loaded into 166 and slots 1 and 2 are copied into 167 and
                // 168. The copied slots' tex_no is left as it was.
                int dst = 166 + seq.cnt_step;
                btl_tmp_obj[id].scene_id = dst;
                scene.CopyChara(dst, src_id, read_stack);
                scene.SetType(SCNID.CHARA, dst, (SCN_TYPE)btl_tmp_obj[id].scene_type);
                seq.seq_step = 3;
                break;
            case 5:
                // The stacks are detached so the next load starts from a clean step 0.
                read_stack.SetBuffer((object)null, 0);
                copy_stack.SetBuffer((object)null, 0);
                seq.mode = EZMOS_MODE_NONE;

                break;
        }
    }

    /// <summary>
    /// Pre-decrement countdown: a cnt_step of 3 ends the sequence on the third call, and a cnt_step
    /// of 1 or less ends it on the first.
    /// </summary>
    public static void SuperEzMotionNoneAction(dqCScene scene, EZMOS_SEQ seq)
    {
        if (--seq.cnt_step < 1)
        {
            seq.mode = EZMOS_MODE_NONE;
        }
    }

    /// <summary>
    /// When the countdown expires, the sequence ends unless the current message list is the one
    /// with unique_id equal to val[0]. While it is, the message is stepped and the countdown
    /// restarts at 30 (EZMOS_MODE_GIGASLASH's value).
    /// </summary>
    public static void SuperEzMotionDmySeq(dqCScene scene, EZMOS_SEQ seq)
    {
        if (--seq.cnt_step < 1)
        {
            CBtlMessage.MESLIST list = dq_battle.BtlMess.GetMesListNow();
            if (!list || list && list.unique_id != seq.val[0])
            {
                seq.mode = EZMOS_MODE_NONE;
                return;
            }
            dq_battle.BtlMess.StepNext();
            seq.cnt_step = EZMOS_MODE_GIGASLASH;
            BattleDebug.Log("btl_motion : dmy step\n");
        }
    }

    /// <summary>
    /// Default table entry. It plays the impact on every target of the command at once and returns
    /// 1 without using a slot.
    /// </summary>
    public static int EZMOS_SET_NONE(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        EZMOS_DMY_SEQUENCE(scene, seq_arg);
        BattleDebug.Log("btl_motion : EZMOS_SET_NONE!!\n");
        return 1;
    }

    /// <summary>
    /// Goes over target_info indices 0 to target_idnum - 1 and applies each hit result with no
    /// motion.
    /// </summary>
    public static int EZMOS_DMY_SEQUENCE(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        for (int i = 0; i < seq_arg.visobj.target_idnum; i++)
        {
            btl_playseqfunc.Impact(scene, seq_arg.visobj.act_scene_id, seq_arg.visobj.target_info[i]);
        }
        BattleDebug.Log("btl_motion : EZMOS_DMY_SEQUENCE!!\n");
        return 1;
    }

    public static void _delete_myseq_info(int scene_id)
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
    }

    public static int EZMOS_SET_THREATEN_ATTACK(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        return 0;
    }

    /// <summary>
    /// Unpacks seq_arg.val: 0 is the character's scene id, 1 the error action, 2 the error bits and
    /// 3 the result bits. seq_arg.seq must already be a slot.
    /// </summary>
    public static int EZMOS_SET_STATUS_ERROR(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        dq_battle.btlChrMan.ResetAngle(scene, (int)seq_arg.val[0]);
        EZMOS_SET_STATUS_ERROR(scene, seq_arg.seq, (int)seq_arg.val[0], btl_ext_func.GetBtlMotionParam((int)seq_arg.val[0]), (int)seq_arg.val[1], (ulong)seq_arg.val[2], (ulong)seq_arg.val[3]);
        return 0;
    }

    /// <summary>
    /// Stores action, bits and result in seq.val[0] to val[2], in the layout
    /// SuperEzMotionStatusError reads. Both counters restart at 0.
    /// </summary>
    public static void EZMOS_SET_STATUS_ERROR(dqCScene scene, EZMOS_SEQ seq, int my, BTL_MOTION_PARAM action, int err_action, ulong err_info, ulong result)
    {
        seq.mode = EZMOS_MODE_STATUS_ERROR;
        seq.seq_step = 0;
        seq.cnt_step = 0;
        seq.unit1_id = my;
        seq.unit1 = scene.GetCharacter(seq.unit1_id);
        seq.act = action;
        seq.val[0] = err_action;
        seq.val[1] = (int)err_info;
        seq.val[2] = (int)result;
    }

    /// <summary>
    /// Reuses the slot passed in. Only mode and seq_step are set, so the 30-count wait starts from
    /// 0.
    /// </summary>
    public static int EZMOS_SET_WAIT(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        seq_arg.seq.mode = EZMOS_MODE_WAIT;
        seq_arg.seq.seq_step = 0;
        return 0;
    }

    /// <summary>
    /// unit1 is the actor and unit2 the first target. The handler uses unit2 to hide the target's
    /// side.
    /// </summary>
    public static int EZMOS_SET_TEAM_ATTACK_START(dqCScene scene, EZMOS_SEQ_ARG seq_arg = null)
    {
        EZMOS_SEQ seq = EzMosGetSeq();
        BTL_CHARA_INFO[] infos = new BTL_CHARA_INFO[3];
        int member_num = 3;
        int my_id = seq_arg.visobj.act_scene_id;
        int act_id = seq_arg.visobj.target_info[0].target_scene_id;
        seq.unit1_id = my_id;
        seq.unit2_id = act_id;
        infos[0] = dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.unit1_id);
        GROUP_ID group = infos[0].group_id;
        member_num = dq_battle.btlChrMan.ChooseGroup(group, infos, member_num, choose_live: true, choose_dead: true, choose_standby: false, -1);
        seq.mode = EZMOS_MODE_TEAM_ATTACK_START;
        seq.seq_step = 0;
        return 0;
    }

    /// <summary>
    /// Stores the command both in the slot and in the global vis_com_obj, which the impact in step
    /// 5 reads.
    /// </summary>
    public static int EZMOS_SET_TRIPLE_SWORD(dqCScene scene, EZMOS_SEQ_ARG seq_arg = null)
    {
        EZMOS_SEQ seq = EzMosGetSeq();
        dq_battle.btlMainInfo.vis_com_obj = seq_arg.visobj;
        seq.vis_obj = seq_arg.visobj;
        seq.mode = EZMOS_MODE_TRIPLE_SWORD;
        seq.seq_step = 0;
        seq.act = btl_ext_func.GetBtlMotionParam((int)dq_battle.btlMainInfo.vis_com_obj.action_tagid);
        seq.def = btl_ext_func.GetBtlMotionParam(dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_scene_id);
        seq.seq_step = 0;
        seq.cnt_step = 0;
        seq.attack_step = 0;
        seq.attack_max = 0;
        seq.val[0] = 0;
        seq.unit1_id = dq_battle.btlMainInfo.vis_com_obj.act_scene_id;
        seq.unit2_id = dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_scene_id;
        seq.unit1 = scene.GetCharacter(seq.unit1_id);
        seq.unit2 = scene.GetCharacter(seq.unit2_id);
        seq.act = btl_ext_func.GetBtlMotionParam(seq.unit1_id);
        seq.def = btl_ext_func.GetBtlMotionParam(seq.unit2_id);
        // Cleared so EzMosCheckActFinish does not report the action as finished while this
        // sequence is still running.
        dq_battle.btlMainInfo.turn_end_flg = false;
        return 0;
    }

    /// <summary>
    /// Returns -1 when no slot is free and 0 otherwise. The handler's step 0 resets cnt_step, so a
    /// stale count does not matter.
    /// </summary>
    public static int EZMOS_SET_LOAD_TMP_OBJ(dqCScene scene, EZMOS_SEQ_ARG seq_arg = null)
    {
        EZMOS_SEQ seq = EzMosGetSeq();
        if (seq == null) { return -1; }
        seq.mode = EZMOS_MODE_LOAD_TMP_OBJ;
        seq.seq_step = 0;
        return 0;
    }

    /// <summary>
    /// Dispatches only when action_result is 0, and returns 0 otherwise. The action id comes from
    /// the global vis_com_obj, not from seq_arg.visobj.
    /// </summary>
    public static int BTL_END_STAT_OK_ACTION(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        int ret = 0;
        BTL_CHECK_ACTSTS status = seq_arg.visobj.action_result;
        if (status == 0)
        {
            ACTION_LIST_E what_action = dq_battle.btlMainInfo.vis_com_obj.action_tagid;
            // Ids at or below 0, or at or past the table length, fall back to the NULL entry
            // before indexing.
            if ((int)dq_battle.btlMainInfo.vis_com_obj.action_tagid <= 0 ||
                ezmos_seqfunc_tbl.Length <= (int)dq_battle.btlMainInfo.vis_com_obj.action_tagid)
            {
                what_action = ACTION_LIST_E.NULL;
                BattleDebug.Log("btl_motion : func over\n");
            }
            if (ezmos_seqfunc_tbl[(int)what_action] == null)
            {
                what_action = ACTION_LIST_E.NULL;
            }
            ret = ezmos_seqfunc_tbl[(int)what_action](scene, seq_arg);
        }
        return ret;
    }

    /// <summary>
    /// Picks a sequence from the end state. Paralysis, sleep and their recoveries (confusion's too)
    /// set up a status-error sequence. A failed run-away does nothing. The listed status states set
    /// up the wait sequence. Any other state dispatches through ezmos_seqfunc_tbl like
    /// BTL_END_STAT_OK_ACTION.
    /// </summary>
    public static int EZMOS_ENDSTAT_ERR_ACTION(dqCScene scene, EZMOS_SEQ_ARG seq_arg, BTL_END_STAT end_state)
    {
        int ret;
        switch (end_state)
        {
            case BTL_END_STAT.RUNAWAY_NG:
                ret = 0;
                break;
            case BTL_END_STAT.PARALYSIS:
            case BTL_END_STAT.SLEEP:
                dq_battle.btlChrMan.ResetAngle(scene, seq_arg.visobj.act_scene_id);
                // Packs the fields into seq_arg.val in the layout the val-based
                // EZMOS_SET_STATUS_ERROR unpacks.
                seq_arg.val[0] = seq_arg.visobj.act_scene_id;
                seq_arg.val[1] = seq_arg.visobj.status_error_action;
                seq_arg.val[2] = seq_arg.visobj.status_error_info;
                seq_arg.val[3] = seq_arg.visobj.status_error_info_result;
                ret = EZMOS_SET_STATUS_ERROR(scene, seq_arg);
                break;
            case BTL_END_STAT.ODORI:
            case BTL_END_STAT.KOROBI:
            case BTL_END_STAT.SUKUMI:
            case BTL_END_STAT.UTTORI:
            case BTL_END_STAT.UTTORI2:
            case BTL_END_STAT.MITORE:
            case BTL_END_STAT.MIBURUI:
            case BTL_END_STAT.WARAI:
            case BTL_END_STAT.RYUUJIN:
            case BTL_END_STAT.NOROI:
            case BTL_END_STAT.KUBIWA:
            case BTL_END_STAT.IBARA:
            case BTL_END_STAT.TOMADOI:
                ret = 0;
                ret = EZMOS_SET_WAIT(scene, seq_arg);
                break;
            case BTL_END_STAT.PARALYSIS_RECOVER:
            case BTL_END_STAT.SLEEP_RECOVER:
            case BTL_END_STAT.CONFUSE_RECOVER:
                dq_battle.btlChrMan.ResetAngle(scene, seq_arg.visobj.act_scene_id);
                seq_arg.val[0] = seq_arg.visobj.act_scene_id;
                seq_arg.val[1] = seq_arg.visobj.status_error_action;
                seq_arg.val[2] = seq_arg.visobj.status_error_info;
                seq_arg.val[3] = seq_arg.visobj.status_error_info_result;
                ret = EZMOS_SET_STATUS_ERROR(scene, seq_arg);
                break;
            default:
                ACTION_LIST_E what_action = dq_battle.btlMainInfo.vis_com_obj.action_tagid;
                if ((int)dq_battle.btlMainInfo.vis_com_obj.action_tagid <= 0 ||
                    ezmos_seqfunc_tbl.Length <= (int)dq_battle.btlMainInfo.vis_com_obj.action_tagid)
                {
                    what_action = ACTION_LIST_E.NULL;
                }
                if (ezmos_seqfunc_tbl[(int)what_action] == null)
                {
                    what_action = ACTION_LIST_E.NULL;
                }
                ret = ezmos_seqfunc_tbl[(int)what_action](scene, seq_arg);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Turns seq_arg.seq into a TAME_OFF sequence for the actor. The dress-change loader is primed
    /// only when sub_bit 1 of the global command is set and CheckLoadBaseSkin returns true for the
    /// actor. Otherwise it is reset with -1, and step 0 of the handler then passes through.
    /// </summary>
    public static int EZMOS_SET_TAME_DOWN(dqCScene scene, EZMOS_SEQ_ARG seq_arg)
    {
        int scene_id = seq_arg.visobj.act_scene_id;
        EZMOS_SEQ seq = seq_arg.seq;
        seq.mode = EZMOS_MODE_TAME_OFF;
        seq.seq_step = 0;
        seq.unit1_id = scene_id;
        seq.unit1 = scene.GetCharacter(scene_id);
        InitDressChangeBase(-1);
        if ((dq_battle.btlMainInfo.vis_com_obj.sub_bit & 1) != 0)
        {
            if (dq_battle.btlChrMan.CheckLoadBaseSkin(scene_id))
            {
                InitDressChangeBase(scene_id);
            }
            // Sound id 40, EZMOS_MODE_TEAM_CALL's value, played from the basic sound set.
            snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, EZMOS_MODE_TEAM_CALL);
        }
        // This test reads seq_arg.visobj, while the one above reads the global vis_com_obj.
        if ((seq_arg.visobj.sub_bit & 2) != 0)
        {
            dq_battle.BtlMess.StepNext();
        }
        return 0;
    }

    /// <summary>
    /// Works on the character at scene id 18, EZMOS_MODE_STATUS_ERROR's value used as an id. Frames
    /// that are not found are skipped. Each found frame gets draw attribute 2, then 1 when onoff is
    /// true.
    /// </summary>
    public static void BouganObjOnOff(dqCScene scene, bool onoff)
    {
        CCharacter2 player = scene.GetCharacter(EZMOS_MODE_STATUS_ERROR);
        if (!player) { return; }
        mgCFrame frame = player.GetFrame();
        if (!frame) { return; }
        mgCFrame[] obj_frame = new mgCFrame[]{
			frame.SearchFrame("migi"),
			frame.SearchFrame("hidari"),
		};
        for (int i = 0; i < obj_frame.Length; i++)
        {
            if (obj_frame[i])
            {
                obj_frame[i].SetDrawAttr(2);
                if (onoff)
                {
                    obj_frame[i].SetDrawAttr(1);
                }
            }
        }
    }

    /// <summary>
    /// Sets the base motion for up to 32 members of the group, living or dead, not standby.
    /// </summary>
    public static void CheckBaseMotionGroup(CScene scene, GROUP_ID group_id, MTN mottype)
    {
        BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[32];
        int member_num = dq_battle.btlChrMan.ChooseGroup(group_id, members, 32, choose_live: true, choose_dead: true, choose_standby: false, -1);
        for (int i = 0; i < member_num; i++)
        {
            btl_ext_func.SetBaseMotion((dqCScene)scene, members[i].scene_id, mottype);
        }
    }

    /// <summary>
    /// Nothing happens for a null character or a null name.
    /// </summary>
    public static void BattleTexAnimeCtrl(CCharacter2 chr, string anime_name, bool flag)
    {
        if (!chr || anime_name == null) { return; }
        if (flag)
        {
            chr.TexAnimeOn(anime_name);
        }
        else
        {
            chr.TexAnimeOff(anime_name);
        }

    }

    /// <summary>
    /// Midpoint of the two characters' positions. If only one exists its position is returned. With
    /// neither, or with no scene, the result is the zero vector.
    /// </summary>
    public static void getCharaCenter(out UnityEngine.Vector3 pos, dqCScene scene, int id, int id2)
    {
        pos = UnityEngine.Vector3.zero;
        if (!scene) { return; }
        CCharacter2 chr1 = scene.GetCharacter(id);
        CCharacter2 chr2 = scene.GetCharacter(id2);
        if (!chr1 || !chr2)
        {
            if (chr1)
            {
                pos = chr1.GetPosition();
            }
            if (chr2)
            {
                pos = chr2.GetPosition();
            }
            return;
        }
        UnityEngine.Vector3 pos1 = chr1.GetPosition();
        UnityEngine.Vector3 pos2 = chr2.GetPosition();
        mg_calc.mgVu0AddVector(out pos, pos1, pos2);
        mg_calc.mgVu0ScaleVector(out pos, pos, 0.5f);
    }

    public static void BeginCharaRotInterpolate(int scene_id, int flg = 1)
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
    }

    public static SND_ID BtlEasySndTranslate(int port, BytePtr data_adr, mgCStack stack, bool initport = true)
    {
        Debug.AssertMsg(false, "未使用との予測が外れた！？");
        return (SND_ID)0u;
    }

    /// <summary>
    /// The same stack serves both model and motion data.
    /// </summary>
    public static void make_loadchrinfo_battle(LoadChrSndInfo info, FileBytePtr load_adr, mgCStack stack)
    {
        info.pack = load_adr;
        info.info = mloop._chara_build_cfgname;
        info.model_stack = stack;
        info.motion_stack = stack;
    }
    /// <summary>
    /// Restarts the loader at phase 1. An id of -1 makes the next LoopDressChangeBase call jump to
    /// the finished phase.
    /// </summary>
    public static void InitDressChangeBase(int scene_id)
    {
        recover_scene_id = scene_id;
        recover_skin_phase = 1;
    }

    /// <summary>
    /// Reloads the dress skin for recover_scene_id over several calls and returns true once phase 3
    /// completes, and on every call after. Phase 0 returns false on each call, so a caller that
    /// never calls InitDressChangeBase would wait forever.
    /// </summary>
    public static bool LoopDressChangeBase(dqCScene scene)
    {
        switch (recover_skin_phase)
        {
            case 0:
                break;
            case 1:
                if (recover_scene_id < 0 || 3 < recover_scene_id)
                {
                    recover_skin_phase = 4;
                    break;
                }
                dq_battle.btlMainInfo.stack_read.Clear();
                read_buf = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
                string chr_file;
                string file_name = string.Empty;
                // The dress file name depends on whether CheckDressChange reports a dress change
                // for this character. It is read as chara/<name>.chr.
                dq_mainchara.GetDressFileName(ref file_name, recover_scene_id, dq_mainchara.CheckDressChange(recover_scene_id));
                chr_file = string.Format("chara/{0}.chr", file_name);
                @file.StartReadBG();
                @file.LoadFileBG(chr_file, ref read_buf);
                recover_skin_phase++;
                break;
            case 2:
                if (dq_main.dqReadBGSync()) { break; }
                // The character is deactivated after the read. Phase 3 repeats ResetActive until
                // IsActive reports false before touching the model.
                scene.ResetActive(SCNID.CHARA, recover_scene_id);
                recover_skin_phase++;
                break;
            case 3:
                if (scene.IsActive(SCNID.CHARA, recover_scene_id))
                {
                    scene.ResetActive(SCNID.CHARA, recover_scene_id);
                    break;
                }
                CCharacter2 chr = scene.GetCharacter(recover_scene_id);
                chr.DeleteImage();
                btl_pcinfo.BtlPCAddPartsDelete(recover_scene_id);
                mgCStack model_stack = dq_mainchara.GetDressStack(recover_scene_id);
                model_stack.Clear();
                btl_cmn.sLoadInfo.Init();
                make_loadchrinfo_battle(btl_cmn.sLoadInfo, read_buf, model_stack);
                btl_cmn.sLoadInfo.ol_flag = true;
                // The current motion, its play type and its time are captured before LoadSkinFile
                // and restored after it, so the character carries on from the same frame.
                string now_motion = chr.GetNowMotionName();
                MTN motopt = chr.unityCharacter.playMotionType;
                float mot_time = chr.unityCharacter.nowMotionTime;
                chr.LoadSkinFile(btl_cmn.sLoadInfo);
                chr.RebuildTexAnime(3);
                chr.MoveImageList(0, 1);
                chr.MoveImageList(3, 0);
                chr.SetTexAnimeFlag(f: true);
                chr.SetMotion(now_motion, motopt);
                chr.unityCharacter.SetNowMotionTime(mot_time);
                // Equipment is attached again only for ids below PARTY_SCENE_NUM.
                if (-1 < recover_scene_id && recover_scene_id < CBattleCharaMan.PARTY_SCENE_NUM)
                {
                    dq_mainchara.AttachMainCharaEquipment(scene, recover_scene_id);
                }
                scene.SetActive(SCNID.CHARA, recover_scene_id);
                scene.SetWindChara(recover_scene_id);
                // Clears data bit 1 for this character. The death scan in SuperEzMotionTameOff
                // skips characters without bit 1.
                dq_battle.btlChrMan.SetCharaDataBit(recover_scene_id, 1, value: false);
                dq_battle.ShtAuraEffectMan.SetEnable(recover_scene_id, isEnable: false);
                recover_skin_phase++;
                return true;
            case 4:
                return true;
            default:
                return true;
        }
        return false;
    }

    /// <summary>
    /// True for any recover_scene_id of 0 or more. It stays true after a reload finishes, until
    /// InitDressChangeBase(-1) is called.
    /// </summary>
    public static bool IsDressChangingPlayer()
    {
        return 0 <= recover_scene_id;
    }
}
