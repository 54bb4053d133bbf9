/*
 * Simulates one point that falls along an arc under gravity and bounces off map geometry. Step
 * first calls StepMove, which applies gravity, drag and an optional speed cap, saves the previous
 * position and then moves the point. It then calls Collide, which sweeps a sphere of radius height
 * from the old position to the new one through dq_taru. On a hit, Bounce sets the point just off
 * the surface and reflects its velocity. Otherwise NotBounce clears the bound flag. The flag and
 * the last normal stay set until the next step, so CheckBound can read them between steps.
 */
using UnityEngine;

/// <summary>
/// 弧を描いて落下してくる挙動をコントロールする為の情報
/// </summary>
public class CBoundPoint
{
	private const	float		attenuation	= 0.62f;
	public const	float		LIMIT_SPEED	= 85f / 12.5f;

	private	Vector3 	m_pos;			// 位置
	private	Vector3 	m_vel;			// 速度
	private Vector3 	m_oldpos;		// 直前の位置
	private	bool		m_bound;		// 衝突したかどうか
	private Vector3	m_normal;		// 衝突点での法線

	public	bool		m_collision_enabled;	// CheckCollision を使うかどうか
	public	bool 		m_collision_simply;		// CheckCollision で CheckCollison3を使うかどうか
	public bool 		m_speed_limits;			// 速度に制限をかけるかどうか

	private	float	m_jacksup_size;			// ジャックアップ量
	private bool		m_jacksup_enabled;		// ジャックアップをかけるかどうか

	/// <summary>
	/// Setting exactly 0 turns the jack-up off, so JacksupVector then returns zero.
	/// </summary>
	public float m_jacksup
	{
		get {
			return m_jacksup_size;
		}
		set {
			m_jacksup_size	= value;
			m_jacksup_enabled	= !(m_jacksup_size == 0.0f);
		}
	}

	/// <summary>
	/// Returns an offset of length m_jacksup_size that points from current back toward past, or
	/// straight up when the two are equal. For example, current (0,0,0), past (0,3,0) and size 2
	/// give (0,2,0).
	/// </summary>
	public			Vector3		JacksupVector(Vector3 current, Vector3 past)
	{
		if(!m_jacksup_enabled) return Vector3.zero;

		Vector3 diff = past - current;
		Vector3 normal;
		if(diff != Vector3.zero) {
			normal = diff.normalized;
		} else {
			normal = Vector3.up;
		}
		return normal * m_jacksup_size;
	}

			// constructor
	public CBoundPoint()
	{
		Init();
	}

					// 初期化
	public void Init()
	{
		m_pos				= Vector3.zero;
		m_oldpos			= Vector3.zero;
		m_vel				= Vector3.zero;
		m_normal			= Vector3.up;
		m_bound				= false;
		m_collision_enabled	= true;
		m_jacksup			= 0.0f;
		m_collision_simply	= true;
		m_speed_limits		= true;
	}

			// 世界を進める
	public void Step(float height)
	{
		StepMove(height);

		// 当たり判定をして適切な処理をする
		Vector3 intersection;
		Vector3 normal;
		if(Collide(height, out intersection, out normal))
		{
			Bounce(intersection, normal, height);
		}
		else
		{
			NotBounce();
		}
	}

			// 移動だけを進める
	public void StepMove(float height, float step = 1f)
	{
		// 前処理
		float	step_rate = GameDeltaFrame.MOTSPEED_ADJUSTRATE() * step;

		// 重力を処理
		m_vel += dq_taru.GRAVITY * step_rate;
		// Raising 0.98 to step_rate makes a step of rate 2 damp by 0.9604, the same as two steps
		// of rate 1.
		m_vel *= Mathf.Pow(0.98f, step_rate);
		if(m_speed_limits) {
			float v = m_vel.magnitude;
			// Scaling keeps the direction and caps the length at LIMIT_SPEED, which is 6.8. A
			// speed of 10 is scaled by 0.68.
			if(v > LIMIT_SPEED) m_vel *= LIMIT_SPEED / v;
		}

		// This must be saved before the position update, because Collide sweeps from m_oldpos to
		// m_pos.
		m_oldpos = m_pos;

		// 位置を更新
		m_pos += m_vel * step_rate;
	}

			// 当たり判定を処理
	public bool Collide(float height, out Vector3 intersection, out Vector3 normal)
	{
		// The sweep start is pushed back by the jack-up offset, so the swept segment grows by that
		// length.
		return CheckCollision(
			m_oldpos + JacksupVector(m_pos, m_oldpos), m_pos,
			out intersection, out normal, height
		);
	}

			// 衝突する直前の位置を求める
	public Vector3 JustBeforeCollision(Vector3 intersection, Vector3 normal, float height, float step = 1f)
	{
		float	step_rate = GameDeltaFrame.MOTSPEED_ADJUSTRATE() * step;
		float	eps = 0.05f * step_rate;
		// This places the centre height + eps out along the normal from the hit point. With height
		// 1 and step_rate 1 that is 1.05, so the next sweep does not start inside the surface.
		Vector3	offset = normal * (height + eps);
		return intersection + offset;
	}

			// 衝突したときの処理
	public void Bounce(Vector3 intersection, Vector3 normal, float height, float step = 1f, float decay = attenuation)
	{
		// 位置を衝突直前のものだけとして、
		// 新たな速度を手に入れつつ、
		// 摩擦で速度が鈍る処理つける

		m_pos = JustBeforeCollision(intersection, normal, height, step);

		Vector3 neg = m_vel * (-1f);

		// With b = -v·n, adding 2bn gives the mirror reflection v - 2(v·n)n. For example, v
		// (1,-2,0) and n up give (1,2,0), and decay 0.62 then gives (0.62,1.24,0).
		float b = Vector3.Dot(neg, normal);
		Vector3 reflection = normal * (b * 2f);

		m_vel += reflection;
		m_vel *= decay;

		m_bound	= true;
		m_normal	= normal;
	}

	public void NotBounce()
	{
		m_bound	= false;
	}

	public void SetBoundFlag( bool set )
	{
		m_bound = set;
	}

			// 衝突判定
	public bool CheckCollision( Vector3 start, Vector3 end,
		out Vector3 intersection, out Vector3 normal,
		float r )
	{
		// CheckCollision3 takes its normal from the hit triangle, while CheckCollision4 uses the
		// hit normal as reported.
		if(m_collision_simply)
		{
			return dq_taru.CheckCollision3(start, end, out intersection, out normal, r);
		}

		return dq_taru.CheckCollision4(start, end, out intersection, out normal, r);
	}

						// 位置を足し込む
	public void AddPosition(Vector3 velocity)
	{
		m_pos += velocity;
	}

						// 古い位置を足し込む
	public void AddPositionOld(Vector3 velocity)
	{
		m_oldpos += velocity;
	}

						// 速度を足し込む
	public void AddVelocity(Vector3 acceleration)
	{
		m_vel += acceleration;
	}

						// 位置を設定する
	public void SetPosition(Vector3 position)
	{
		m_pos = position;
	}

	// 古い位置を設定する
	public void SetPositionOld(Vector3 v)
	{
		m_oldpos = v;
	}

						// 速度を設定する
	public void SetVelocity(Vector3 velocity)
	{
		m_vel = velocity;
	}

						// 位置を返す
	public Vector3 GetPosition()
	{
		return m_pos;
	}

	// 古い位置を返す
	public Vector3 GetPositionOld()
	{
		return m_oldpos;
	}

						// 速度を返す
	public Vector3 GetVelocity()
	{
		return m_vel;
	}

						// 衝突してるかどうか
	public bool CheckBound(out Vector3 normal)
	{
		// This is the normal of the last bounce. It is kept after NotBounce and starts as up after
		// Init.
		normal = m_normal;
		return m_bound;
	}
						// 衝突してるかどうか
	public bool CheckBound()
	{
		return m_bound;
	}
}
