/*
 * Spawns bursts of particles into a caller-supplied array of CEffect slots, using the public
 * fields as the recipe. The caller fills the fields, calls SetUsed(true) and Run, and then calls
 * Ctrl once per frame. Ctrl returns at once unless both flags are set. It then decides from the
 * repeat counters whether this frame emits. For each particle it builds an EFFECT_PARAM,
 * randomising fields by their *_rand mode and offsetting by the origin, and hands it to the first
 * free slot through SetEffect. The counters rep_cnt, kp_rep_frame and rep_num_cnt carry state from
 * one Ctrl call to the next.
 */
using UnityEngine;

/// <summary>
/// An emitter. Each burst it spawns randomised particles into free CEffect slots. For each *_rand
/// field, 0 means the value is used as is, 1 means UniformityRand around it with *_dispersion, and
/// 2 means RegularityRand, which also takes *_convergence.
/// </summary>
public class CEffectCtrl
{
	/// <summary>
	/// Gate checked at the top of Ctrl alongside m_run_flag. It changes only through SetUsed and
	/// Initialize, so Run alone never makes Ctrl emit.
	/// </summary>
	private bool m_used;

	/// <summary>
	/// Set by Run. Cleared by Stop, by any burst when repeat is off, and by the burst that reaches
	/// rep_num when repeat is on.
	/// </summary>
	private bool m_run_flag;

	/// <summary>
	/// Read only when a particle is built, so particles already spawned keep the origin that was
	/// current at their spawn.
	/// </summary>
	private Vector3 m_origin;

	public float width;

	public float height;

	public int up_dir;

	/// <summary>
	/// Base particle count per burst. Random modes truncate the result to an int, and zero or a
	/// negative result spawns nothing because the spawn loop never runs.
	/// </summary>
	public int num;

	public int num_rand;

	public float num_dispersion;

	public int num_convergence;

	/// <summary>
	/// Base lifetime in steps, copied into each particle's count. With get_type nonzero it is also
	/// the dividend for change_frm.
	/// </summary>
	public int count;

	public int count_rand;

	public float count_dispersion;

	public int count_convergence;

	public bool repeat;

	public int rep_frame;

	/// <summary>
	/// Frames to wait before the next repeated burst. Initialize never sets it, so on a fresh
	/// object it is 0 and the first Ctrl call after Run emits at once, because rep_cnt becomes 1
	/// and 1 &gt;= 0.
	/// </summary>
	public int kp_rep_frame;

	public int rep_cnt;

	public int rep_rand;

	public float rep_dispersion;

	public int rep_convergence;

	/// <summary>
	/// Number of bursts before a repeating run stops itself. The check runs after the count
	/// increments, so rep_num 3 gives exactly three bursts, and rep_num 0 still gives one.
	/// </summary>
	public int rep_num;

	public int rep_num_cnt;

	public Vector3 pos;

	public int pos_rand;

	public Vector3 pos_dispersion;

	public int pos_convergence;

	public int move_type_x;

	public int move_type_y;

	public int move_type_z;

	public Vector3 velo;

	public Vector3 acc;

	public Vector3 velo_mul;

	public Vector3 acc_mul;

	public Vector3 move_param1;

	public Vector3 move_param2;

	public int velo_rand;

	public int acc_rand;

	public int move_param1_rand;

	public int move_param2_rand;

	public Vector3 velo_dispersion;

	public Vector3 acc_dispersion;

	public Vector3 move_param1_dispersion;

	public Vector3 move_param2_dispersion;

	public int velo_convergence;

	public int acc_convergence;

	public int move_param1_convergence;

	public int move_param2_convergence;

	public int scale_type_x;

	public int scale_type_y;

	public int scale_type_z;

	public Vector3 scale;

	public Vector3 svelo;

	public Vector3 s_param1;

	public Vector3 s_param2;

	public int scale_rand;

	public int svelo_rand;

	public int s_param1_rand;

	public int s_param2_rand;

	public Vector3 scale_dispersion;

	public Vector3 svelo_dispersion;

	public Vector3 s_param1_dispersion;

	public Vector3 s_param2_dispersion;

	public int scale_convergence;

	public int svelo_convergence;

	public int s_param1_convergence;

	public int s_param2_convergence;

	public int alpha_blend;

	public int alpha_type;

	public float alpha;

	public float a_param1;

	public float a_param2;

	public int alpha_rand;

	public int a_param1_rand;

	public int a_param2_rand;

	public float alpha_dispersion;

	public float a_param1_dispersion;

	public float a_param2_dispersion;

	public int alpha_convergence;

	public int a_param1_convergence;

	public int a_param2_convergence;

	/// <summary>
	/// Eight texture rectangles of four ints each. Initialize allocates a row only when it is null
	/// and zeroes every entry.
	/// </summary>
	public int[][] get_rect = new int[8][];

	/// <summary>
	/// Number of usable entries in get_rect. It bounds the random pick when get_type is 0 and
	/// divides the lifetime into frames otherwise.
	/// </summary>
	public int rect_num;

	/// <summary>
	/// Handed to every particle unchanged. CEffect.Step retires a particle on its first step when
	/// this tests false, and Initialize sets it to null.
	/// </summary>
	public mgCTexture texture;

	/// <summary>
	/// 0 gives each particle one fixed rectangle chosen at spawn. Any other value animates through
	/// all eight rectangles over the particle's life.
	/// </summary>
	public int get_type;

	/// <summary>
	/// When set, each particle is pulled every frame toward gravity_pos plus the origin, as applied
	/// in CEffect.Step.
	/// </summary>
	public bool gravity_flag;

	public Vector3 gravity_pos;

	public float gravity_pow;

	public float gravity_mass;

	public CEffectCtrl()
	{
		this.Initialize();
	}

	~CEffectCtrl()
	{
	}

	/// <summary>
	/// Restores every recipe field to a neutral default: multipliers and scale of one, alpha 1, and
	/// convergence 1. It also clears both flags, so Ctrl stays inert until SetUsed(true) and Run
	/// are called again. kp_rep_frame is not touched and keeps its last value.
	/// </summary>
	public void Initialize()
	{
		this.m_used = false;
		this.m_run_flag = false;
		this.m_origin = Vector3.zero;
		this.width = 1f;
		this.height = 1f;
		this.up_dir = 0;
		this.num = 0;
		this.num_rand = 0;
		this.num_dispersion = 0f;
		this.num_convergence = 1;
		this.count = 0;
		this.count_rand = 0;
		this.count_dispersion = 0f;
		this.count_convergence = 1;
		this.repeat = false;
		this.rep_frame = 0;
		this.rep_cnt = 0;
		this.rep_rand = 0;
		this.rep_dispersion = 0f;
		this.rep_convergence = 1;
		this.rep_num_cnt = 0;
		// -1 means the repeat never ends on its own. Only Stop, SetUsed(false) or Initialize end
		// it.
		this.rep_num = -1;
		this.move_type_x = 0;
		this.move_type_y = 0;
		this.move_type_z = 0;
		this.pos = Vector3.zero;
		this.pos_rand = 0;
		this.pos_dispersion = Vector3.zero;
		this.pos_convergence = 1;
		this.velo = Vector3.zero;
		// A multiplier of one on each axis, as with acc_mul, is the neutral default for the
		// per-frame damping in CEffect.Step.
		this.velo_mul = Vector3.one;
		this.velo_rand = 0;
		this.velo_dispersion = Vector3.zero;
		this.velo_convergence = 1;
		this.acc = Vector3.zero;
		this.acc_mul = Vector3.one;
		this.acc_rand = 0;
		this.acc_dispersion = Vector3.zero;
		this.acc_convergence = 1;
		this.move_param1 = Vector3.zero;
		this.move_param1_rand = 0;
		this.move_param1_dispersion = Vector3.zero;
		this.move_param1_convergence = 1;
		this.move_param2 = Vector3.zero;
		this.move_param2_rand = 0;
		this.move_param2_dispersion = Vector3.zero;
		this.move_param2_convergence = 1;
		this.scale_type_x = 0;
		this.scale_type_y = 0;
		this.scale_type_z = 0;
		this.scale = Vector3.one;
		this.scale_rand = 0;
		this.scale_dispersion = Vector3.zero;
		this.scale_convergence = 1;
		this.svelo = Vector3.zero;
		this.svelo_rand = 0;
		this.svelo_dispersion = Vector3.zero;
		this.svelo_convergence = 1;
		this.s_param1 = Vector3.zero;
		this.s_param1_rand = 0;
		this.s_param1_dispersion = Vector3.zero;
		this.s_param1_convergence = 1;
		this.s_param2 = Vector3.zero;
		this.s_param2_rand = 0;
		this.s_param2_dispersion = Vector3.zero;
		this.s_param2_convergence = 1;
		this.alpha_type = 0;
		this.alpha_blend = 1;
		this.alpha = 1f;
		this.alpha_rand = 0;
		this.alpha_dispersion = 0f;
		this.alpha_convergence = 1;
		this.a_param1 = 0f;
		this.a_param2 = 0f;
		this.a_param1_rand = 0;
		this.a_param2_rand = 0;
		this.a_param1_dispersion = 0f;
		this.a_param2_dispersion = 0f;
		this.a_param1_convergence = 1;
		this.a_param2_convergence = 1;
		this.rect_num = 0;
		// Existing rows are reused rather than replaced, so repeated Initialize calls keep the
		// same row arrays and only zero them.
		for (int i = 0; i < 8; i++)
		{
			if (this.get_rect[i] == null)
			{
				this.get_rect[i] = new int[4];
			}
			for (int j = 0; j < 4; j++)
			{
				this.get_rect[i][j] = 0;
			}
		}
		this.get_type = 0;
		this.texture = null;
		this.gravity_flag = false;
		this.gravity_pos = Vector3.zero;
		// Default pull strength and mass. Their product divided by distance squared gives each
		// frame's pull.
		this.gravity_pow = 9.80665f;
		this.gravity_mass = 10f;
	}

	public void Ctrl(CEffect[] eff, int eff_num)
	{
		// One parameter object serves every particle of this call. It is reset by InitEffectParam
		// at the top of each iteration, so fields left unset, such as scale.z in random scale
		// modes, take the reset value rather than the previous particle's.
		Effect.EFFECT_PARAM param = new Effect.EFFECT_PARAM();
		int i = 0;
		int spawnNum = 0;
		// A single run emits once. With repeat set, it emits every time rep_cnt reaches
		// kp_rep_frame. kp_rep_frame is set from rep_frame after each burst, randomised when
		// rep_rand is 1 or 2. A rep_num of -1 repeats without end.
		if (!this.m_run_flag || !this.m_used)
		{
			return;
		}
		if (this.repeat)
		{
			this.rep_cnt++;
			// Worked case with rep_frame 3 and rep_rand 0: after a burst rep_cnt is 0. The next
			// two calls reach 1 and 2 and return, and the third reaches 3 and emits, so a burst
			// comes every third call.
			if (this.rep_cnt >= this.kp_rep_frame)
			{
				// A rep_rand outside 0 to 2 leaves kp_rep_frame at its previous value.
				switch (this.rep_rand)
				{
				case 0:
					this.kp_rep_frame = this.rep_frame;
					break;
				case 1:
					// The int cast drops the fraction, so a random wait between 0 and 1 becomes 0
					// and the next burst comes on the following call.
					this.kp_rep_frame = (int)Effect.UniformityRand(this.rep_frame, this.rep_dispersion);
					break;
				case 2:
					this.kp_rep_frame = (int)Effect.RegularityRand(this.rep_frame, this.rep_dispersion, this.rep_convergence);
					break;
				}
				this.rep_cnt = 0;
				this.rep_num_cnt++;
				// The current burst still spawns below even when this clears the run flag.
				if (this.rep_num != -1 && this.rep_num_cnt >= this.rep_num)
				{
					this.m_run_flag = false;
				}
			}
			else
			{
				// Frames between bursts end here, before any particle is built.
				return;
			}
		}
		else
		{
			// A run without repeat spawns this one burst and then stops.
			this.m_run_flag = false;
		}
		// A num_rand outside 0 to 2 leaves spawnNum at 0, so the burst spawns nothing but still
		// counts toward rep_num.
		switch (this.num_rand)
		{
		case 0:
			spawnNum = this.num;
			break;
		case 1:
			spawnNum = (int)Effect.UniformityRand(this.num, this.num_dispersion);
			break;
		case 2:
			spawnNum = (int)Effect.RegularityRand(this.num, this.num_dispersion, this.num_convergence);
			break;
		}
		for (i = 0; i < spawnNum; i++)
		{
			Effect.InitEffectParam(param);
			// A count_rand outside 0 to 2 leaves count at the value InitEffectParam gave it.
			switch (this.count_rand)
			{
			case 0:
				param.count = this.count;
				break;
			case 1:
				param.count = (int)Effect.UniformityRand(this.count, this.count_dispersion);
				break;
			case 2:
				param.count = (int)Effect.RegularityRand(this.count, this.count_dispersion, this.count_convergence);
				break;
			}
			param.width = this.width;
			param.height = this.height;
			param.up_dir = this.up_dir;
			// Random modes draw each axis separately with its own dispersion but share one
			// convergence value. A pos_rand outside 0 to 2 keeps the reset position before the
			// origin is added.
			switch (this.pos_rand)
			{
			case 0:
				param.pos = this.pos;
				break;
			case 1:
				param.pos[0] = Effect.UniformityRand(this.pos[0], this.pos_dispersion[0]);
				param.pos[1] = Effect.UniformityRand(this.pos[1], this.pos_dispersion[1]);
				param.pos[2] = Effect.UniformityRand(this.pos[2], this.pos_dispersion[2]);
				break;
			case 2:
				param.pos[0] = Effect.RegularityRand(this.pos[0], this.pos_dispersion[0], this.pos_convergence);
				param.pos[1] = Effect.RegularityRand(this.pos[1], this.pos_dispersion[1], this.pos_convergence);
				param.pos[2] = Effect.RegularityRand(this.pos[2], this.pos_dispersion[2], this.pos_convergence);
				break;
			}
			// Positions and gravity_pos are stored relative to m_origin, so calling SetOrigin
			// moves new particles without changing the stored settings.
			param.pos += this.m_origin;
			param.move_type_x = this.move_type_x;
			param.move_type_y = this.move_type_y;
			param.move_type_z = this.move_type_z;
			// The multipliers and the move types are copied as they are, because no *_rand field
			// exists for them.
			param.velo_mul = this.velo_mul;
			param.acc_mul = this.acc_mul;
			switch (this.velo_rand)
			{
			case 0:
				param.velo = this.velo;
				break;
			case 1:
				param.velo.x = Effect.UniformityRand(this.velo.x, this.velo_dispersion.x);
				param.velo.y = Effect.UniformityRand(this.velo.y, this.velo_dispersion.y);
				param.velo.z = Effect.UniformityRand(this.velo.z, this.velo_dispersion.z);
				break;
			case 2:
				param.velo.x = Effect.RegularityRand(this.velo.x, this.velo_dispersion.x, this.velo_convergence);
				param.velo.y = Effect.RegularityRand(this.velo.y, this.velo_dispersion.y, this.velo_convergence);
				param.velo.z = Effect.RegularityRand(this.velo.z, this.velo_dispersion.z, this.velo_convergence);
				break;
			}
			switch (this.acc_rand)
			{
			case 0:
				param.acc = this.acc;
				break;
			case 1:
				param.acc[0] = Effect.UniformityRand(this.acc[0], this.acc_dispersion[0]);
				param.acc[1] = Effect.UniformityRand(this.acc[1], this.acc_dispersion[1]);
				param.acc[2] = Effect.UniformityRand(this.acc[2], this.acc_dispersion[2]);
				break;
			case 2:
				param.acc[0] = Effect.RegularityRand(this.acc[0], this.acc_dispersion[0], this.acc_convergence);
				param.acc[1] = Effect.RegularityRand(this.acc[1], this.acc_dispersion[1], this.acc_convergence);
				param.acc[2] = Effect.RegularityRand(this.acc[2], this.acc_dispersion[2], this.acc_convergence);
				break;
			}
			switch (this.move_param1_rand)
			{
			case 0:
				param.move_param1 = this.move_param1;
				break;
			case 1:
				param.move_param1[0] = Effect.UniformityRand(this.move_param1[0], this.move_param1_dispersion[0]);
				param.move_param1[1] = Effect.UniformityRand(this.move_param1[1], this.move_param1_dispersion[1]);
				param.move_param1[2] = Effect.UniformityRand(this.move_param1[2], this.move_param1_dispersion[2]);
				break;
			case 2:
				param.move_param1[0] = Effect.RegularityRand(this.move_param1[0], this.move_param1_dispersion[0], this.move_param1_convergence);
				param.move_param1[1] = Effect.RegularityRand(this.move_param1[1], this.move_param1_dispersion[1], this.move_param1_convergence);
				param.move_param1[2] = Effect.RegularityRand(this.move_param1[2], this.move_param1_dispersion[2], this.move_param1_convergence);
				break;
			}
			switch (this.move_param2_rand)
			{
			case 0:
				param.move_param2 = this.move_param2;
				break;
			case 1:
				param.move_param2[0] = Effect.UniformityRand(this.move_param2[0], this.move_param2_dispersion[0]);
				param.move_param2[1] = Effect.UniformityRand(this.move_param2[1], this.move_param2_dispersion[1]);
				param.move_param2[2] = Effect.UniformityRand(this.move_param2[2], this.move_param2_dispersion[2]);
				break;
			case 2:
				param.move_param2[0] = Effect.RegularityRand(this.move_param2[0], this.move_param2_dispersion[0], this.move_param2_convergence);
				param.move_param2[1] = Effect.RegularityRand(this.move_param2[1], this.move_param2_dispersion[1], this.move_param2_convergence);
				param.move_param2[2] = Effect.RegularityRand(this.move_param2[2], this.move_param2_dispersion[2], this.move_param2_convergence);
				break;
			}
			param.scale_type_x = this.scale_type_x;
			param.scale_type_y = this.scale_type_y;
			param.scale_type_z = this.scale_type_z;
			switch (this.scale_rand)
			{
			case 0:
				param.scale = this.scale;
				break;
			// Random scale and svelo set only x and y; z keeps the value InitEffectParam gave it.
			case 1:
				param.scale.x = Effect.UniformityRand(this.scale.x, this.scale_dispersion.x);
				param.scale.y = Effect.UniformityRand(this.scale.y, this.scale_dispersion.y);
				break;
			case 2:
				param.scale.x = Effect.RegularityRand(this.scale.x, this.scale_dispersion.x, this.scale_convergence);
				param.scale.y = Effect.RegularityRand(this.scale.y, this.scale_dispersion.y, this.scale_convergence);
				break;
			}
			switch (this.svelo_rand)
			{
			case 0:
				param.svelo = this.svelo;
				break;
			case 1:
				param.svelo.x = Effect.UniformityRand(this.svelo.x, this.svelo_dispersion.x);
				param.svelo.y = Effect.UniformityRand(this.svelo.y, this.svelo_dispersion.y);
				break;
			case 2:
				param.svelo.x = Effect.RegularityRand(this.svelo.x, this.svelo_dispersion.x, this.svelo_convergence);
				param.svelo.y = Effect.RegularityRand(this.svelo.y, this.svelo_dispersion.y, this.svelo_convergence);
				break;
			}
			switch (this.s_param1_rand)
			{
			case 0:
				param.s_param1 = this.s_param1;
				break;
			case 1:
				param.s_param1.x = Effect.UniformityRand(this.s_param1.x, this.s_param1_dispersion.x);
				param.s_param1.y = Effect.UniformityRand(this.s_param1.y, this.s_param1_dispersion.y);
				param.s_param1.z = Effect.UniformityRand(this.s_param1.z, this.s_param1_dispersion.z);
				break;
			case 2:
				param.s_param1.x = Effect.RegularityRand(this.s_param1.x, this.s_param1_dispersion.x, this.s_param1_convergence);
				param.s_param1.y = Effect.RegularityRand(this.s_param1.y, this.s_param1_dispersion.y, this.s_param1_convergence);
				param.s_param1.z = Effect.RegularityRand(this.s_param1.z, this.s_param1_dispersion.z, this.s_param1_convergence);
				break;
			}
			switch (this.s_param2_rand)
			{
			case 0:
				param.s_param2 = this.s_param2;
				break;
			case 1:
				param.s_param2.x = Effect.UniformityRand(this.s_param2.x, this.s_param2_dispersion.x);
				param.s_param2.y = Effect.UniformityRand(this.s_param2.y, this.s_param2_dispersion.y);
				param.s_param2.z = Effect.UniformityRand(this.s_param2.z, this.s_param2_dispersion.z);
				break;
			case 2:
				param.s_param2.x = Effect.RegularityRand(this.s_param2.x, this.s_param2_dispersion.x, this.s_param2_convergence);
				param.s_param2.y = Effect.RegularityRand(this.s_param2.y, this.s_param2_dispersion.y, this.s_param2_convergence);
				param.s_param2.z = Effect.RegularityRand(this.s_param2.z, this.s_param2_dispersion.z, this.s_param2_convergence);
				break;
			}
			// Assigning here first means an alpha_rand outside 0 to 2 still gives the emitter's
			// alpha rather than the reset value.
			param.alpha = this.alpha;
			param.alpha_blend = this.alpha_blend;
			param.alpha_type = this.alpha_type;
			switch (this.alpha_rand)
			{
			case 0:
				param.alpha = this.alpha;
				break;
			case 1:
				param.alpha = Effect.UniformityRand(this.alpha, this.alpha_dispersion);
				break;
			case 2:
				param.alpha = Effect.RegularityRand(this.alpha, this.alpha_dispersion, this.alpha_convergence);
				break;
			}
			switch (this.a_param1_rand)
			{
			case 0:
				param.a_param1 = this.a_param1;
				break;
			case 1:
				param.a_param1 = Effect.UniformityRand(this.a_param1, this.a_param1_dispersion);
				break;
			case 2:
				param.a_param1 = Effect.RegularityRand(this.a_param1, this.a_param1_dispersion, this.a_param1_convergence);
				break;
			}
			switch (this.a_param2_rand)
			{
			case 0:
				param.a_param2 = this.a_param2;
				break;
			case 1:
				param.a_param2 = Effect.UniformityRand(this.a_param2, this.a_param2_dispersion);
				break;
			case 2:
				param.a_param2 = Effect.RegularityRand(this.a_param2, this.a_param2_dispersion, this.a_param2_convergence);
				break;
			}
			param.get_type = this.get_type;
			if (this.get_type == 0)
			{
				// rect_num of zero or less is raised to 1, so the modulo has a non-zero divisor
				// and rect 0 is picked.
				if (this.rect_num <= 0)
				{
					this.rect_num = 1;
				}
				// The index picks among the first rect_num rows, and only that row is copied into
				// slot 0, which is the only rect CEffect reads when get_type is 0.
				int rectNo = Conversion.rand() % this.rect_num;
				param.tex_rect[0][0] = this.get_rect[rectNo][0];
				param.tex_rect[0][1] = this.get_rect[rectNo][1];
				param.tex_rect[0][2] = this.get_rect[rectNo][2];
				param.tex_rect[0][3] = this.get_rect[rectNo][3];
			}
			else
			{
				// All eight rects are copied. The frame is switched every count/rect_num steps, so
				// for example life 60 with 4 rects changes frame after every 15 steps.
				for (int j = 0; j < 8; j++)
				{
					param.tex_rect[j][0] = this.get_rect[j][0];
					param.tex_rect[j][1] = this.get_rect[j][1];
					param.tex_rect[j][2] = this.get_rect[j][2];
					param.tex_rect[j][3] = this.get_rect[j][3];
				}
				// This uses the particle's own count, which may be randomised, so each particle
				// animates at its own rate. Integer division drops the remainder: count 50 with 4
				// rects gives change_frm 12.
				param.change_frm = param.count / this.rect_num;
			}
			param.gravity_flag = this.gravity_flag;
			// Like the position, the attractor is offset by the origin that is current at spawn
			// time, so the pull follows a SetOrigin made before the spawn.
			param.gravity_pos = this.gravity_pos + this.m_origin;
			param.gravity_pow = this.gravity_pow;
			param.gravity_mass = this.gravity_mass;
			param.texture = this.texture;
			// Each particle takes the first free slot. When all slots are busy, that particle is
			// dropped without notice.
			for (int k = 0; k < eff_num; k++)
			{
				// The scan starts at slot 0 for every particle, so earlier slots fill first and a
				// slot freed mid-burst can be reused within the same burst.
				if (!eff[k].GetFlag())
				{
					eff[k].SetEffect(param);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Restarts the repeat counters. kp_rep_frame is kept, so the next burst timing uses its
	/// current value.
	/// </summary>
	public void Run()
	{
		// Resetting both counters restarts a finished repeat sequence from zero. m_used is not
		// touched.
		this.m_run_flag = true;
		this.rep_cnt = 0;
		this.rep_num_cnt = 0;
	}

	public void Stop()
	{
		// Only future bursts stop. Particles already handed to slots keep stepping in CEffect.
		this.m_run_flag = false;
	}

	public bool GetRun()
	{
		return this.m_run_flag;
	}

	public bool GetUsed()
	{
		return this.m_used;
	}

	public void SetUsed(bool flag)
	{
		// Clearing this makes Ctrl return without touching m_run_flag or the counters, so setting
		// it again resumes where emission left off.
		this.m_used = flag;
	}

	public void SetOrigin(Vector3 vector)
	{
		// Affects only particles spawned after the call, through the offset added to their pos and
		// gravity_pos.
		this.m_origin = vector;
	}
}
