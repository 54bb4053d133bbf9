/*
 * Turns a tag script into effect definitions: effm_tag pairs each tag name with a handler that
 * reads its arguments from an SPI_STACK in script order and stores them. BUFFER_SIZE, WAIT_FRAME
 * and IMG_NAME write to the manager in g_tmp_effm, which callers must set before the script runs.
 * Every other handler except EFFECT_START and EFFECT_END writes to the control held in g_tmp_effc.
 * EFFECT_START creates a fresh control and the tags after it fill that control in. EFFECT_END
 * gives the control to the manager under g_tmp_eff_name when g_eff_entry_flag is set, then drops
 * it, so per-effect tags only work between a start and its end. The class also holds a copyable
 * parameter record with its defaults, a degree-to-radian helper and two random spread helpers.
 */
using UnityEngine;

public static class Effect
{
	/// <summary>
	/// Field record that one instance can overwrite from another through Memcpy. A new instance has
	/// eight null tex_rect rows until InitEffectParam allocates them.
	/// </summary>
	public class EFFECT_PARAM : CppClass, IMemcpy<Effect.EFFECT_PARAM>
	{
		public int count;

		public float width;

		public float height;

		public int up_dir;

		public Vector3 pos;

		public Vector3 velo;

		public Vector3 acc;

		public Vector3 velo_mul;

		public Vector3 acc_mul;

		public int move_type_x;

		public int move_type_y;

		public int move_type_z;

		public Vector3 move_param1;

		public Vector3 move_param2;

		public int scale_type_x;

		public int scale_type_y;

		public int scale_type_z;

		public Vector3 scale;

		public Vector3 svelo;

		public Vector3 s_param1;

		public Vector3 s_param2;

		public int alpha_blend;

		public int alpha_type;

		public float alpha;

		public float a_param1;

		public float a_param2;

		public mgCTexture texture;

		/// <summary>
		/// Eight rows of four ints. The rows start null, and InitEffectParam expects at least eight
		/// rows when it fills them.
		/// </summary>
		public int[][] tex_rect = new int[8][];

		public int get_type;

		public int change_frm;

		public bool gravity_flag;

		public Vector3 gravity_pos;

		public float gravity_pow;

		public float gravity_mass;

		/// <summary>
		/// Overwrites every field of this object from src. tex_rect is replaced by a new outer
		/// array as long as src's, so this object's old rows are dropped. A null row in src stays
		/// null here. src.tex_rect itself must not be null, because Array.ConvertAll throws on a
		/// null array.
		/// </summary>
		public void Memcpy(Effect.EFFECT_PARAM src)
		{
			this.count = src.count;
			this.width = src.width;
			this.height = src.height;
			this.up_dir = src.up_dir;
			this.pos = src.pos;
			this.velo = src.velo;
			this.acc = src.acc;
			this.velo_mul = src.velo_mul;
			this.acc_mul = src.acc_mul;
			this.move_type_x = src.move_type_x;
			this.move_type_y = src.move_type_y;
			this.move_type_z = src.move_type_z;
			this.move_param1 = src.move_param1;
			this.move_param2 = src.move_param2;
			this.scale_type_x = src.scale_type_x;
			this.scale_type_y = src.scale_type_y;
			this.scale_type_z = src.scale_type_z;
			this.scale = src.scale;
			this.svelo = src.svelo;
			this.s_param1 = src.s_param1;
			this.s_param2 = src.s_param2;
			this.alpha_blend = src.alpha_blend;
			this.alpha_type = src.alpha_type;
			this.alpha = src.alpha;
			this.a_param1 = src.a_param1;
			this.a_param2 = src.a_param2;
			this.texture = src.texture;
			// Each int[4] row is cloned as well, so writing a rectangle in either object leaves the
			// other as it was.
			this.tex_rect = System.Array.ConvertAll(src.tex_rect, row => (int[])row?.Clone());
			this.get_type = src.get_type;
			this.change_frm = src.change_frm;
			this.gravity_flag = src.gravity_flag;
			this.gravity_pos = src.gravity_pos;
			this.gravity_pow = src.gravity_pow;
			this.gravity_mass = src.gravity_mass;
		}

		public EFFECT_PARAM()
		{
		}
	}

	public enum EFF_RAND_FLAG
	{
		EFF_RAND_NON,
		EFF_RAND_UNIFORMITY,
		EFF_RAND_REGULARITY,
		EFF_RAND_MAX
	}

	public enum TEX_GETTYPE
	{
		RAND,
		PATTERN,
		MAX
	}

	public const int EFF_MV_NORMAL = 0;

	public const int EFF_MV_ADD = 1;

	public const int EFF_MV_SUB = 2;

	public const int EFF_MV_ADDE = 3;

	public const int EFF_MV_ESUB = 4;

	public const int EFF_MV_ADDESUB = 5;

	public const int EFF_MV_SWING = 6;

	public const int EFF_ALPHA_ADD = 1;

	public const int EFF_ALPHA_SUB = 2;

	/// <summary>
	/// Manager that BUFFER_SIZE, WAIT_FRAME, IMG_NAME and EFFECT_END call into. Nothing in this
	/// class assigns it, so it must be set before any of those tags run.
	/// </summary>
	public static CEffectManager g_tmp_effm;

	/// <summary>
	/// Control under construction. It is null until EFFECT_START and becomes null again after
	/// EFFECT_END, so a per-effect tag outside that span dereferences null.
	/// </summary>
	public static CEffectCtrl g_tmp_effc;

	/// <summary>
	/// Name captured by EFFECT_START and passed to the manager together with the control when
	/// EFFECT_END enters it.
	/// </summary>
	public static string g_tmp_eff_name;

	/// <summary>
	/// Only EFFECT_END reads this flag, and this class never sets it. While it is false, each
	/// finished control is dropped without being entered into the manager.
	/// </summary>
	public static bool g_eff_entry_flag;

	/// <summary>
	/// Lookup table from script tag names to handlers. The order of entries has no effect on how
	/// arguments are read, because each handler consumes its own arguments from the stack it
	/// receives.
	/// </summary>
	public static SPI_TAG_PARAM[] effm_tag = new SPI_TAG_PARAM[]
	{
		new SPI_TAG_PARAM("BUFFER_SIZE", new SPI_FUNC(Effect.__BUFFER_SIZE)),
		new SPI_TAG_PARAM("EFFECT_START", new SPI_FUNC(Effect.__EFFECT_START)),
		new SPI_TAG_PARAM("EFFECT_END", new SPI_FUNC(Effect.__EFFECT_END)),
		new SPI_TAG_PARAM("WAIT_FRAME", new SPI_FUNC(Effect.__WAIT_FRAME)),
		new SPI_TAG_PARAM("IMG_NAME", new SPI_FUNC(Effect.__IMG_NAME)),
		new SPI_TAG_PARAM("SIZE", new SPI_FUNC(Effect.__SIZE)),
		new SPI_TAG_PARAM("DIR", new SPI_FUNC(Effect.__DIR)),
		new SPI_TAG_PARAM("NUM", new SPI_FUNC(Effect.__NUM)),
		new SPI_TAG_PARAM("NUM_RAND", new SPI_FUNC(Effect.__NUM_RAND)),
		new SPI_TAG_PARAM("COUNT", new SPI_FUNC(Effect.__COUNT)),
		new SPI_TAG_PARAM("CNT_RAND", new SPI_FUNC(Effect.__CNT_RAND)),
		new SPI_TAG_PARAM("REPEAT", new SPI_FUNC(Effect.__REPEAT)),
		new SPI_TAG_PARAM("__REP_RAND", new SPI_FUNC(Effect.__REP_RAND)),
		new SPI_TAG_PARAM("POS", new SPI_FUNC(Effect.__POS)),
		new SPI_TAG_PARAM("POS_RAND", new SPI_FUNC(Effect.__POS_RAND)),
		new SPI_TAG_PARAM("VELO", new SPI_FUNC(Effect.__VELO)),
		new SPI_TAG_PARAM("VELO_RAND", new SPI_FUNC(Effect.__VELO_RAND)),
		new SPI_TAG_PARAM("VELO_MUL", new SPI_FUNC(Effect.__VELO_MUL)),
		new SPI_TAG_PARAM("ACC", new SPI_FUNC(Effect.__ACC)),
		new SPI_TAG_PARAM("ACC_RAND", new SPI_FUNC(Effect.__ACC_RAND)),
		new SPI_TAG_PARAM("ACC_MUL", new SPI_FUNC(Effect.__ACC_MUL)),
		new SPI_TAG_PARAM("MOVE_TYPE", new SPI_FUNC(Effect.__MOVE_TYPE)),
		new SPI_TAG_PARAM("MOVE_P1", new SPI_FUNC(Effect.__MOVE_P1)),
		new SPI_TAG_PARAM("MOVE_P1_RAND", new SPI_FUNC(Effect.__MOVE_P1_RAND)),
		new SPI_TAG_PARAM("MOVE_P2", new SPI_FUNC(Effect.__MOVE_P2)),
		new SPI_TAG_PARAM("MOVE_P2_RAND", new SPI_FUNC(Effect.__MOVE_P2_RAND)),
		new SPI_TAG_PARAM("SCALE_TYPE", new SPI_FUNC(Effect.__SCALE_TYPE)),
		new SPI_TAG_PARAM("SCALE", new SPI_FUNC(Effect.__SCALE)),
		new SPI_TAG_PARAM("SCALE_RAND", new SPI_FUNC(Effect.__SCALE_RAND)),
		new SPI_TAG_PARAM("SVELO", new SPI_FUNC(Effect.__SVELO)),
		new SPI_TAG_PARAM("SVELO_RAND", new SPI_FUNC(Effect.__SVELO_RAND)),
		new SPI_TAG_PARAM("SCALE_P1", new SPI_FUNC(Effect.__SCALE_P1)),
		new SPI_TAG_PARAM("SCALE_P1_RAND", new SPI_FUNC(Effect.__SCALE_P1_RAND)),
		new SPI_TAG_PARAM("SCALE_P2", new SPI_FUNC(Effect.__SCALE_P2)),
		new SPI_TAG_PARAM("SCALE_P2_RAND", new SPI_FUNC(Effect.__SCALE_P2_RAND)),
		new SPI_TAG_PARAM("ALPHA_BLEND", new SPI_FUNC(Effect.__ALPHA_BLEND)),
		new SPI_TAG_PARAM("ALPHA_TYPE", new SPI_FUNC(Effect.__ALPHA_TYPE)),
		new SPI_TAG_PARAM("ALPHA", new SPI_FUNC(Effect.__ALPHA)),
		new SPI_TAG_PARAM("ALPHA_RAND", new SPI_FUNC(Effect.__ALPHA_RAND)),
		new SPI_TAG_PARAM("ALPHA_P1", new SPI_FUNC(Effect.__ALPHA_P1)),
		new SPI_TAG_PARAM("ALPHA_P1_RAND", new SPI_FUNC(Effect.__ALPHA_P1_RAND)),
		new SPI_TAG_PARAM("ALPHA_P2", new SPI_FUNC(Effect.__ALPHA_P2)),
		new SPI_TAG_PARAM("ALPHA_P2_RAND", new SPI_FUNC(Effect.__ALPHA_P2_RAND)),
		new SPI_TAG_PARAM("TEX_GET_RECT", new SPI_FUNC(Effect.__TEX_GET_RECT)),
		new SPI_TAG_PARAM("TEX_GET_TYPE", new SPI_FUNC(Effect.__TEX_GET_TYPE)),
		new SPI_TAG_PARAM("TEX_NAME", new SPI_FUNC(Effect.__TEX_NAME)),
		new SPI_TAG_PARAM("GRAVITY", new SPI_FUNC(Effect.__GRAVITY))
	};

	/// <summary>
	/// Converts degrees to radians by multiplying by pi/180. For example, 90 gives about 1.5708 and
	/// 180 gives about 3.1416.
	/// </summary>
	public static float RADI(float s)
	{
		return s * 0.017453292f;
	}

	/// <summary>
	/// Returns a value spread evenly around orig. When the ratio below lies in 0..1, the result
	/// lies in orig ± dispersion/2. For example, orig 10 and dispersion 4 give 8 at ratio 0, 10 at
	/// ratio 0.5 and 12 at ratio 1.
	/// </summary>
	public static float UniformityRand(float orig, float dispersion)
	{
		float spread = 0f;
		// Divides a raw random draw by 32767f to get a fraction. The fraction stays within 0..1
		// only if rand() returns values in 0..32767.
		spread = Conversion.rand() / 32767f;
		spread *= dispersion;
		return orig + spread - dispersion / 2f;
	}

	/// <summary>
	/// Returns orig plus an averaged spread. Each loop pass adds the difference of two fractions,
	/// which lies in -1..1 for fractions in 0..1. Averaging over convergence passes pulls results
	/// toward orig as convergence grows, and the result stays within orig ± dispersion. For
	/// example, with convergence 2, draws of 0.9, 0.1, 0.6 and 0.4, dispersion 4 and orig 10:
	/// spread = 0.8 + 0.2 = 1.0, then 0.5, then 2, giving 12.
	/// </summary>
	public static float RegularityRand(float orig, float dispersion, int convergence)
	{
		float spread = 0f;
		for (int i = 0; i < convergence; i++)
		{
			spread += Conversion.rand() / 32767f;
			spread -= Conversion.rand() / 32767f;
		}
		// Float division by convergence. convergence must be at least 1, because 0 gives 0/0,
		// which is NaN, and NaN then propagates into the result.
		spread /= convergence;
		spread *= dispersion;
		return orig + spread;
	}

	/// <summary>
	/// Resets param to neutral defaults. Offsets, velocities and types become zero, while the
	/// multipliers, scale and alpha become one so they leave values unchanged when applied. texture
	/// is not touched and keeps whatever it held.
	/// </summary>
	public static void InitEffectParam(Effect.EFFECT_PARAM param)
	{
		param.count = 0;
		param.up_dir = 0;
		param.width = (param.height = 0f);
		param.pos = Vector3.zero;
		param.velo = Vector3.zero;
		param.velo_mul = Vector3.one;
		param.acc = Vector3.zero;
		param.acc_mul = Vector3.one;
		param.move_type_x = 0;
		param.move_type_y = 0;
		param.move_type_z = 0;
		param.move_param1 = Vector3.zero;
		param.move_param2 = Vector3.zero;
		param.scale_type_x = 0;
		param.scale_type_y = 0;
		param.scale_type_z = 0;
		param.scale = Vector3.one;
		param.svelo = Vector3.zero;
		param.s_param1 = Vector3.zero;
		param.s_param2 = Vector3.zero;
		param.alpha_blend = 0;
		param.alpha_type = 0;
		param.alpha = 1f;
		param.a_param1 = 0f;
		param.a_param2 = 0f;
		// Allocates any missing row before zeroing it. This makes the function the point where a
		// freshly constructed EFFECT_PARAM gets usable rectangle storage. Existing rows are reused
		// rather than replaced.
		for (int i = 0; i < 8; i++)
		{
			if (param.tex_rect[i] == null)
			{
				param.tex_rect[i] = new int[4];
			}
			for (int j = 0; j < 4; j++)
			{
				param.tex_rect[i][j] = 0;
			}
		}
		param.get_type = 0;
		param.change_frm = 0;
		param.gravity_flag = false;
		param.gravity_pos.x = (param.gravity_pos.y = (param.gravity_pos.z = 0f));
		// 9.80665 is standard gravity. The gravity values only apply once gravity_flag is set,
		// which stays false here.
		param.gravity_pow = 9.80665f;
		param.gravity_mass = 10f;
	}

	/// <summary>
	/// Like every handler in the table, this reads arguments from st in script order, moving st
	/// forward after each read, ignores n and returns 1. Here the two ints are passed straight to
	/// the manager's SetEffectNums.
	/// </summary>
	public static int __BUFFER_SIZE(SPI_STACK st, int n)
	{
		int inum = strinput.spiGetStackInt(st++);
		int rnum = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effm.SetEffectNums(inum, rnum);
		return 1;
	}

	/// <summary>
	/// Replaces any control still under construction with a new one, without entering the old one
	/// anywhere. A missing EFFECT_END therefore silently loses the previous effect. The name is
	/// stored separately until EFFECT_END.
	/// </summary>
	public static int __EFFECT_START(SPI_STACK st, int n)
	{
		string name = strinput.spiGetStackString(st++);
		Conversion.strcpy(out Effect.g_tmp_eff_name, name);
		Effect.g_tmp_effc = new CEffectCtrl();
		return 1;
	}

	/// <summary>
	/// Clears g_tmp_effc whether or not the control was entered. This stops later tags from
	/// modifying a control the manager may already hold.
	/// </summary>
	public static int __EFFECT_END(SPI_STACK st, int n)
	{
		if (Effect.g_eff_entry_flag)
		{
			Effect.g_tmp_effm.EnterEffectCtrl(Effect.g_tmp_effc, Effect.g_tmp_eff_name);
		}
		Effect.g_tmp_effc = null;
		return 1;
	}

	/// <summary>
	/// Frame pair forwarded unchanged to the manager's SetWaitFrame. It applies to the manager, not
	/// to the current control.
	/// </summary>
	public static int __WAIT_FRAME(SPI_STACK st, int n)
	{
		int prog_frm = strinput.spiGetStackInt(st++);
		int next_frm = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effm.SetWaitFrame(prog_frm, next_frm);
		return 1;
	}

	public static int __IMG_NAME(SPI_STACK st, int n)
	{
		string name = strinput.spiGetStackString(st++);
		Effect.g_tmp_effm.SetImgName(name);
		return 1;
	}

	/// <summary>
	/// Two floats: width, then height.
	/// </summary>
	public static int __SIZE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.width = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.height = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __DIR(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.up_dir = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __NUM(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.num = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Three arguments in order: mode int, dispersion float, convergence int. The vector *_RAND
	/// tags use the same layout but put one dispersion per axis between mode and convergence.
	/// </summary>
	public static int __NUM_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.num_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.num_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.num_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __COUNT(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.count = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __CNT_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.count_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.count_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.count_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Takes three arguments: a flag (any non-zero value means true), a frame count and a repeat
	/// count. For example, REPEAT 1 30 5 gives repeat true, kp_rep_frame 30, rep_frame 30 and
	/// rep_num 5.
	/// </summary>
	public static int __REPEAT(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.repeat = (strinput.spiGetStackInt(st++) != 0 && true);
		// Reads the current slot without advancing st, so the next line reads the same frame value
		// into rep_frame. Advancing here would shift rep_num onto the wrong argument.
		Effect.g_tmp_effc.kp_rep_frame = strinput.spiGetStackInt(st);
		Effect.g_tmp_effc.rep_frame = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.rep_num = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Same mode, dispersion, convergence layout as the other scalar *_RAND tags. The table
	/// registers this handler under the name "__REP_RAND".
	/// </summary>
	public static int __REP_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.rep_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.rep_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.rep_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __POS(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.pos.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.pos.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.pos.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	/// <summary>
	/// Five arguments: mode int, x, y and z dispersions, then convergence int.
	/// </summary>
	public static int __POS_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.pos_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.pos_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.pos_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.pos_dispersion.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.pos_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __VELO(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.velo.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __VELO_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.velo_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.velo_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo_dispersion.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __VELO_MUL(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.velo_mul.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo_mul.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.velo_mul.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __ACC(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.acc.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __ACC_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.acc_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.acc_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc_dispersion.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ACC_MUL(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.acc_mul.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc_mul.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.acc_mul.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	/// <summary>
	/// One int per axis, in x, y, z order.
	/// </summary>
	public static int __MOVE_TYPE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.move_type_x = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.move_type_y = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.move_type_z = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __MOVE_P1(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.move_param1.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param1.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param1.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __MOVE_P1_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.move_param1_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.move_param1_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param1_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param1_dispersion.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param1_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __MOVE_P2(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.move_param2.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param2.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param2.z = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __MOVE_P2_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.move_param2_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.move_param2_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param2_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param2_dispersion.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.move_param2_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Only x and y are read. scale_type_z keeps whatever the control already holds, and the same
	/// two-axis pattern holds for every scale tag below.
	/// </summary>
	public static int __SCALE_TYPE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.scale_type_x = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.scale_type_y = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __SCALE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.scale.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.scale.y = strinput.spiGetStackFloat(st++);
		return 1;
	}

	/// <summary>
	/// Four arguments: mode int, x and y dispersions, then convergence int.
	/// </summary>
	public static int __SCALE_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.scale_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.scale_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.scale_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.scale_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Two floats for x and y. The z component is left unchanged.
	/// </summary>
	public static int __SVELO(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.svelo.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.svelo.y = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __SVELO_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.svelo_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.svelo_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.svelo_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.svelo_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __SCALE_P1(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.s_param1.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param1.y = strinput.spiGetStackFloat(st++);
		return 1;
	}

	/// <summary>
	/// Two-axis form of the *_RAND layout: mode, x and y dispersions, then convergence.
	/// </summary>
	public static int __SCALE_P1_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.s_param1_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.s_param1_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param1_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param1_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __SCALE_P2(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.s_param2.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param2.y = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __SCALE_P2_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.s_param2_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.s_param2_dispersion.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param2_dispersion.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.s_param2_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ALPHA_BLEND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.alpha_blend = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ALPHA_TYPE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.alpha_type = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ALPHA(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.alpha = strinput.spiGetStackFloat(st++);
		return 1;
	}

	/// <summary>
	/// Scalar *_RAND layout: mode int, dispersion float, convergence int.
	/// </summary>
	public static int __ALPHA_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.alpha_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.alpha_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.alpha_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ALPHA_P1(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.a_param1 = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __ALPHA_P1_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.a_param1_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.a_param1_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.a_param1_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	public static int __ALPHA_P2(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.a_param2 = strinput.spiGetStackFloat(st++);
		return 1;
	}

	public static int __ALPHA_P2_RAND(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.a_param2_rand = strinput.spiGetStackInt(st++);
		Effect.g_tmp_effc.a_param2_dispersion = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.a_param2_convergence = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Reads a count, then four ints per rectangle. For example, a count of 2 consumes 1 + 2×4 = 9
	/// arguments. The count must not exceed the number of get_rect rows, and a count of zero or
	/// less reads nothing further.
	/// </summary>
	public static int __TEX_GET_RECT(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.rect_num = strinput.spiGetStackInt(st++);
		// Each rectangle fills get_rect[i][0..3] in argument order, so the rows must already hold
		// at least four ints.
		for (int i = 0; i < Effect.g_tmp_effc.rect_num; i++)
		{
			Effect.g_tmp_effc.get_rect[i][0] = strinput.spiGetStackInt(st++);
			Effect.g_tmp_effc.get_rect[i][1] = strinput.spiGetStackInt(st++);
			Effect.g_tmp_effc.get_rect[i][2] = strinput.spiGetStackInt(st++);
			Effect.g_tmp_effc.get_rect[i][3] = strinput.spiGetStackInt(st++);
		}
		return 1;
	}

	public static int __TEX_GET_TYPE(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.get_type = strinput.spiGetStackInt(st++);
		return 1;
	}

	/// <summary>
	/// Reads the name without advancing st, since it is the only argument. A null name leaves the
	/// control's texture unchanged.
	/// </summary>
	public static int __TEX_NAME(SPI_STACK st, int n)
	{
		string vname = strinput.spiGetStackString(st);
		if (vname == null)
		{
			return 1;
		}
		// Looks up the texture through the shared texture manager. Whatever GetTexture returns is
		// stored on the current control.
		mgCTextureManager txm = mglib.mgGetTextureManager();
		Effect.g_tmp_effc.texture = txm.GetTexture(vname, -1);
		return 1;
	}

	/// <summary>
	/// Five floats: position x, y, z, then power and mass. Unlike the other tags, this one also
	/// switches gravity on, so any GRAVITY line enables it even if the values match the defaults.
	/// </summary>
	public static int __GRAVITY(SPI_STACK st, int n)
	{
		Effect.g_tmp_effc.gravity_pos.x = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.gravity_pos.y = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.gravity_pos.z = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.gravity_pow = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.gravity_mass = strinput.spiGetStackFloat(st++);
		Effect.g_tmp_effc.gravity_flag = true;
		return 1;
	}
}
