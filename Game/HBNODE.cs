using UnityEngine;

/// <summary>
/// A mass point of the hanging-bridge spring model. Velocity is in units per frame; each frame
/// the rope forces (HBROPE) add force / mass * 1/60 to it, then it is damped to 90%. A fixed
/// point does not move.
/// </summary>
public class HBNODE
{
	public const float DT = 1.0f / 60.0f;	// 1フレームの時間(秒)
	public const float DAMP = 0.9f;		// 速度の減衰(1フレーム)

	private Vector3 position;
	private Vector3 velocity;
	private Vector3 force;
	private float mass = 1.0f;
	private float mass2;					// 近似重量 (mass に足す)
	private bool fix;

	public void SetPosition(Vector3 p) { position = p; }
	public void GetPosition(out Vector3 p) { p = position; }
	public void SetVelocity(Vector3 v) { velocity = v; }
	public void GetVelocity(out Vector3 v) { v = velocity; }
	public void AddVelocity(Vector3 v) { velocity += v; }
	public void SetMass(float m) { mass = m; }
	public void SetMass2(float m) { mass2 = m; }
	public void SetFix(bool f) { fix = f; }

	public void InitForce()
	{
		force = Vector3.zero;
	}

	public void AddForce(Vector3 f)
	{
		force += f;
	}

	/// <summary>
	/// One frame: the force gathered since InitForce accelerates the point, the speed is damped
	/// and the point moves by it.
	/// </summary>
	public void Update()
	{
		if (fix)
		{
			return;
		}
		float m = mass + mass2;
		if (m > 0.0f)
		{
			velocity += force * (DT / m);
		}
		velocity *= DAMP;
		position += velocity;
	}
}
