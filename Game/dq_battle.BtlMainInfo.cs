/*
 * Holds the battle-wide state as one shared BTL_MAIN_INFO object reached through btlMainInfo:
 * battle mode and round progress, camera command flags, field and world transforms, each side's
 * forward direction, sound ids, memory stacks, pools of effect characters with flag arrays, and
 * rethis and camera objects. The class only declares fields with their starting values; it does no
 * work itself.
 */
using UnityEngine;

// Piece of dq_battle: the battle-wide state of the show (models, camera, effects).
public static partial class dq_battle
{
	/// <summary>Battle-wide state shared by the play sequences, effects and script commands.</summary>
	public class BTL_MAIN_INFO : CppClass
	{
		// The hit effect's pool is the largest its callers fill (btl_ext_func.BuildHitEffect, CDqHitEffect: 16).
		public const int EFFECT_CHARA_NUM = 16;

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
		/// <summary>
		/// Both transforms start as identity because a default Matrix4x4 is all zeros, which would
		/// collapse every position it multiplies.
		/// </summary>
		public Matrix4x4 field_trans = Matrix4x4.identity;
		public Matrix4x4 world_trans = Matrix4x4.identity;
		// Forward direction of each side (GROUP_ABSID): [0] the party's, [1] the monsters'.
		public Vector4[] abs_dir = new Vector4[(int)GROUP_ABSID.NUM];

		public SND_ID BasicSndID;
		public SND_ID BasicBtlSndID;
		public SND_ID snd_se_id;

		public mgCStack stack_read;
		public mgCStack stack_cmn_eff;
		public mgCStack stack_extmotall;
		public short[] texb_no = new short[2];

		/// <summary>
		/// Each effect pool and each flag array has EFFECT_CHARA_NUM (16) slots, so valid indexes
		/// run 0 to 15.
		/// </summary>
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

	/// <summary>
	/// Built once, together with dq_battle's static fields. Its values stay until something assigns
	/// to them.
	/// </summary>
	public static BTL_MAIN_INFO btlMainInfo = new BTL_MAIN_INFO();
}
