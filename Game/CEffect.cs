/*
 * Simulates one particle-like effect per instance. SetEffect loads a parameter set and arms the
 * effect. Each Step call then advances a frame counter, integrates position, velocity and
 * acceleration, pulls toward an optional gravity point, and derives display values. Those display
 * values (m_kp_pos, m_kp_scale, m_kp_alpha, m_kp_rect) are rebuilt from m_param on every step,
 * with time-based offsets from AfterEffectMoveStep laid on top, so the offsets never accumulate.
 * The effect switches itself off once its counter passes the parameter's count or its texture
 * tests false.
 */
using UnityEngine;

public class CEffect : CppClass
{
	/// <summary>
	/// True while the effect is active; Step does nothing while it is false.
	/// </summary>
	private bool m_flag;

	/// <summary>
	/// Steps taken since the effect started; this is the time input for every offset curve in
	/// AfterEffectMoveStep.
	/// </summary>
	private int m_count;

	/// <summary>
	/// The m_kp_ fields hold per-step results: base values plus curve offsets, overwritten on every
	/// active Step.
	/// </summary>
	private float m_kp_alpha;

	private Vector3 m_kp_pos;

	private Vector3 m_kp_scale;

	/// <summary>
	/// Frame counter and index for stepping through m_param.tex_rect when get_type is nonzero.
	/// </summary>
	private int m_get_type_cnt;

	private int m_get_type_no;

	private Effect.EFFECT_PARAM m_param = new Effect.EFFECT_PARAM();

	/// <summary>
	/// Current texture rectangle as four ints, taken from one tex_rect entry.
	/// </summary>
	private int[] m_kp_rect = new int[4];

	public CEffect()
	{
		this.Initialize();
	}

	public void Initialize()
	{
		this.m_flag = false;
		this.m_count = 0;
		Effect.InitEffectParam(this.m_param);
		this.m_kp_pos = Vector3.zero;
		this.m_kp_scale = Vector3.zero;
		this.m_kp_alpha = 0f;
		this.m_kp_rect[0] = 0;
		this.m_kp_rect[1] = 0;
		this.m_kp_rect[2] = 0;
		this.m_kp_rect[3] = 0;
		this.m_get_type_no = 0;
		this.m_get_type_cnt = 0;
	}

	/// <summary>
	/// Arms the effect with a new parameter set and clears the derived values. m_count is left as
	/// it is, so it is zero only after Initialize or after Step has ended the previous run.
	/// </summary>
	public void SetEffect(Effect.EFFECT_PARAM param)
	{
		this.m_flag = true;
		this.m_kp_pos = Vector3.zero;
		this.m_kp_scale = Vector3.zero;
		this.m_kp_alpha = 0f;
		this.m_kp_rect[0] = 0;
		this.m_kp_rect[1] = 0;
		this.m_kp_rect[2] = 0;
		this.m_kp_rect[3] = 0;
		this.m_get_type_no = 0;
		this.m_get_type_cnt = 0;
		Conversion.memcpy<Effect.EFFECT_PARAM>(this.m_param, param);
	}

	public void Step(int step = 1)
	{
		if (!this.m_flag)
		{
			return;
		}
		this.m_count++;
		// Expiry: with count 30, the step that raises m_count to 31 switches the effect off. The
		// rest of this step still runs, so that frame's values are still computed.
		if (this.m_param.count < this.m_count)
		{
			this.m_flag = false;
			this.m_count = 0;
		}
		if (!this.m_param.texture)
		{
			this.m_flag = false;
			this.m_count = 0;
		}
		// Position uses last step's velocity. Velocity then takes the acceleration, and both are
		// run through mgMulVector with their multipliers.
		this.m_param.pos += this.m_param.velo;
		this.m_param.velo += this.m_param.acc;
		mg_calc.mgMulVector(out this.m_param.velo, this.m_param.velo, this.m_param.velo_mul);
		mg_calc.mgMulVector(out this.m_param.acc, this.m_param.acc, this.m_param.acc_mul);
		if (this.m_param.gravity_flag)
		{
			Vector3 toCenter = default(Vector3);
			mg_calc.mgSubVector(out toCenter, this.m_param.gravity_pos, this.m_param.pos);
			float dist = mg_calc.mgDistVector(toCenter);
			// Zero distance is skipped, which keeps the inverse-square factor from dividing by
			// zero.
			if (dist != 0f)
			{
				// Pull strength is gravity_pow times gravity_mass over dist squared, applied to
				// the offset toward gravity_pos.
				mg_calc.mgVu0ScaleVector(out toCenter, toCenter, this.m_param.gravity_pow * this.m_param.gravity_mass / (dist * dist));
				// Components are made positive so the branches below can pick the direction per
				// axis by comparing pos with gravity_pos.
				if (toCenter[0] < 0f)
				{
					toCenter[0] = -toCenter[0];
				}
				if (toCenter[1] < 0f)
				{
					toCenter[1] = -toCenter[1];
				}
				if (toCenter[2] < 0f)
				{
					toCenter[2] = -toCenter[2];
				}
				// Each axis moves toward the centre and is clamped there, so it cannot overshoot:
				// x at 0, centre at 1 and a pull of 3 lands on 1, not 3.
				if (this.m_param.pos[0] < this.m_param.gravity_pos[0])
				{
					this.m_param.pos[0] += toCenter[0];
					if (this.m_param.pos[0] > this.m_param.gravity_pos[0])
					{
						this.m_param.pos[0] = this.m_param.gravity_pos[0];
					}
				}
				else
				{
					this.m_param.pos[0] -= toCenter[0];
					if (this.m_param.pos[0] < this.m_param.gravity_pos[0])
					{
						this.m_param.pos[0] = this.m_param.gravity_pos[0];
					}
				}
				if (this.m_param.pos[1] < this.m_param.gravity_pos[1])
				{
					this.m_param.pos[1] += toCenter[1];
					if (this.m_param.pos[1] > this.m_param.gravity_pos[1])
					{
						this.m_param.pos[1] = this.m_param.gravity_pos[1];
					}
				}
				else
				{
					this.m_param.pos[1] -= toCenter[1];
					if (this.m_param.pos[1] < this.m_param.gravity_pos[1])
					{
						this.m_param.pos[1] = this.m_param.gravity_pos[1];
					}
				}
				if (this.m_param.pos[2] < this.m_param.gravity_pos[2])
				{
					this.m_param.pos[2] += toCenter[2];
					if (this.m_param.pos[2] > this.m_param.gravity_pos[2])
					{
						this.m_param.pos[2] = this.m_param.gravity_pos[2];
					}
				}
				else
				{
					this.m_param.pos[2] -= toCenter[2];
					if (this.m_param.pos[2] < this.m_param.gravity_pos[2])
					{
						this.m_param.pos[2] = this.m_param.gravity_pos[2];
					}
				}
			}
		}
		// Base values are copied into the kept fields before the offsets, so each step's offsets
		// start from the integrated state rather than from last step's output.
		this.m_kp_pos = this.m_param.pos;
		this.m_param.scale += this.m_param.svelo;
		this.m_kp_scale = this.m_param.scale;
		this.m_kp_alpha = this.m_param.alpha;
		// Offsets go to position x, y and z, scale x and y, and alpha; scale z gets none.
		for (int i = 0; i < 6; i++)
		{
			switch (i)
			{
			case 0:
			{
				int type = this.m_param.move_type_x;
				float p = this.m_param.move_param1.x;
				float p2 = this.m_param.move_param2.x;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_pos.x);
				break;
			}
			case 1:
			{
				int type = this.m_param.move_type_y;
				float p = this.m_param.move_param1.y;
				float p2 = this.m_param.move_param2.y;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_pos.y);
				break;
			}
			case 2:
			{
				int type = this.m_param.move_type_z;
				float p = this.m_param.move_param1.z;
				float p2 = this.m_param.move_param2.z;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_pos.z);
				break;
			}
			case 3:
			{
				int type = this.m_param.scale_type_x;
				float p = this.m_param.s_param1.x;
				float p2 = this.m_param.s_param2.x;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_scale.x);
				break;
			}
			case 4:
			{
				int type = this.m_param.scale_type_y;
				float p = this.m_param.s_param1.y;
				float p2 = this.m_param.s_param2.y;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_scale.y);
				break;
			}
			case 5:
			{
				int type = this.m_param.alpha_type;
				float p = this.m_param.a_param1;
				float p2 = this.m_param.a_param2;
				this.AfterEffectMoveStep(type, p, p2, ref this.m_kp_alpha);
				break;
			}
			}
		}
		// Alpha is clamped to 0..1 after the offsets, since the curves can push it outside that
		// range.
		if (this.m_kp_alpha < 0f)
		{
			this.m_kp_alpha = 0f;
		}
		if (this.m_kp_alpha > 1f)
		{
			this.m_kp_alpha = 1f;
		}
		// get_type 0 shows only the first rectangle. Otherwise the index advances once
		// m_get_type_cnt exceeds change_frm; for example, change_frm 2 shows index 0 for two steps
		// and each later index for three.
		if (this.m_param.get_type == 0)
		{
			this.m_kp_rect[0] = this.m_param.tex_rect[0][0];
			this.m_kp_rect[1] = this.m_param.tex_rect[0][1];
			this.m_kp_rect[2] = this.m_param.tex_rect[0][2];
			this.m_kp_rect[3] = this.m_param.tex_rect[0][3];
		}
		else
		{
			this.m_get_type_cnt++;
			if (this.m_get_type_cnt > this.m_param.change_frm)
			{
				this.m_get_type_no++;
				this.m_get_type_cnt = 0;
			}
			this.m_kp_rect[0] = this.m_param.tex_rect[this.m_get_type_no][0];
			this.m_kp_rect[1] = this.m_param.tex_rect[this.m_get_type_no][1];
			this.m_kp_rect[2] = this.m_param.tex_rect[this.m_get_type_no][2];
			this.m_kp_rect[3] = this.m_param.tex_rect[this.m_get_type_no][3];
		}
	}

	/// <summary>
	/// Adds a time-based offset to one value, with the curve picked by type. p1 is the amplitude,
	/// and p2 is a fraction of m_param.count that gives the span. Every curve is skipped when count
	/// is not positive, so nothing divides by zero.
	/// </summary>
	private void AfterEffectMoveStep(int type, float p1, float p2, ref float pos)
	{
		switch (type)
		{
		case 0:
			break;
		// Linear ramp reaching p1*p2 over the whole lifetime: p1 10, p2 1 and count 20 give 2.5 at
		// m_count 5.
		case 1:
			if (this.m_param.count > 0f)
			{
				float delta = p1 / this.m_param.count * p2;
				delta *= this.m_count;
				pos += delta;
			}
			break;
		// Same ramp, subtracted.
		case 2:
			if (this.m_param.count > 0f)
			{
				float delta = p1 / this.m_param.count * p2;
				delta *= this.m_count;
				pos -= delta;
			}
			break;
		// Rises to p1 over span steps, then holds: count 20 and p2 0.5 give span 10, so p1 4 adds
		// 2 at m_count 5 and 4 from m_count 10 on.
		case 3:
			if (this.m_param.count > 0f)
			{
				float span = this.m_param.count * p2;
				float delta = p1 / span;
				if (this.m_count < span)
				{
					delta *= this.m_count;
					pos += delta;
				}
				else
				{
					delta *= span;
					pos += delta;
				}
			}
			break;
		// Adds nothing until m_count passes span, then subtracts p1 for every span steps beyond
		// it.
		case 4:
			if (this.m_param.count > 0f)
			{
				float span = this.m_param.count * p2;
				float delta = p1 / span;
				if (this.m_count > span)
				{
					delta *= this.m_count - this.m_param.count * p2;
					pos -= delta;
				}
			}
			break;
		// Ramps up over span, holds at p1, then ramps down to zero at count. The rising branch is
		// tested first, so it wins where the two ranges overlap.
		case 5:
			if (this.m_param.count > 0f)
			{
				float span = this.m_param.count * p2;
				float delta = p1 / span;
				if (this.m_count < span)
				{
					delta *= this.m_count;
					pos += delta;
				}
				else if (this.m_count > this.m_param.count - span)
				{
					delta *= (this.m_param.count - this.m_count);
					pos += delta;
				}
				else
				{
					delta *= span;
					pos += delta;
				}
			}
			break;
		// Sine swing of amplitude p1. The angle grows by 360/span per step, so count 40 and p2 0.5
		// give span 20 and 18 per step.
		case 6:
			if (this.m_param.count > 0f)
			{
				float span = this.m_param.count * p2;
				float angle = this.m_count * (360f / span);
				pos += p1 * Conversion.sin(Effect.RADI(angle));
			}
			break;
		}
	}

	public bool GetFlag()
	{
		return this.m_flag;
	}

	/// <summary>
	/// Clearing the flag stops stepping but leaves m_count and the kept values as they are.
	/// </summary>
	public void SetFlag(bool flag)
	{
		this.m_flag = flag;
	}
}
