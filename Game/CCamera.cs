/*
 * Holds tuning values for a follow camera and eases a current position and look-at point toward
 * target ones. Setters such as SetFollow, Rotate, SetRotate and SetHeight edit NextPos/NextRef.
 * Each Step then moves NowPos/NowRef part of the way and rebuilds the pose. SetPos, SetRef and
 * MoveNextPos write Now directly and skip the easing. FixParam snapshots Param into DefParam, and
 * RetDefParam restores it.
 */
using UnityEngine;

public class CameraParam : CppClass
{
	public float min_dist;

	public float max_dist;

	public float mndst_h;

	public float mxdst_h;

	public float height_offset;

	public float max_height;

	public float min_height;

	public float max_def_height;

	public float min_def_height;

	public float grd_height;

	public CameraParam()
	{
	}

	public void CopyFrom(CameraParam src)
	{
		this.min_dist = src.min_dist;
		this.max_dist = src.max_dist;
		this.mndst_h = src.mndst_h;
		this.mxdst_h = src.mxdst_h;
		this.height_offset = src.height_offset;
		this.max_height = src.max_height;
		this.min_height = src.min_height;
		this.max_def_height = src.max_def_height;
		this.min_def_height = src.min_def_height;
		this.grd_height = src.grd_height;
	}

	/// <summary>
	/// Interpolates linearly from mndst_h at min_dist to mxdst_h at max_dist, without clamping.
	/// With the constructor's values, dist 130 gives t 0.5 and 18 + (10 - 18) * 0.5 = 14. If
	/// max_dist is not above min_dist, it returns mndst_h and never divides.
	/// </summary>
	public float CalcDistHeight(float dist)
	{
		float height = this.mndst_h;
		if (this.max_dist > this.min_dist)
		{
			float t = (dist - this.min_dist) / (this.max_dist - this.min_dist);
			height += (this.mxdst_h - this.mndst_h) * t;
		}
		return height;
	}
}

public class CCamera : mgCCamera
{
	protected Vector3 FollowPos;

	protected Vector3 NextRef;

	protected Vector3 NextPos;

	protected float PosSpeed;

	protected float RefSpeed;

	protected bool ControlFlag;

	protected CameraParam DefParam = new CameraParam();

	protected CameraParam Param = new CameraParam();

	public CCamera()
	{
		this.Param.min_dist = 100f;
		this.Param.max_dist = 160f;
		this.Param.mndst_h = 18f;
		this.Param.mxdst_h = 10f;
		this.Param.max_height = 40f;
		this.Param.min_height = -15f;
		this.Param.max_def_height = 20f;
		this.Param.min_def_height = -15f;
		this.Param.height_offset = this.Param.min_def_height;
		this.Param.grd_height = 25f;
		this.FollowPos = Vector3.zero;
		this.NextRef = Vector3.zero;
		this.NextPos = Vector3.zero;
		this.NowRef = Vector3.zero;
		this.NowPos = Vector3.zero;
		// Puts the position one unit along +Z from the look-at point at the origin, so the view
		// direction is not zero.
		this.NextPos.z = (this.NowPos.z = 1f);
		this.RollAng = 0f;
		this.ControlFlag = true;
		this.PosSpeed = 8f;
		this.RefSpeed = 2f;
		this.InitStatus();
		this.FixParam();
	}

	public void SetNextRef(Vector3 p)
	{
		this.NextRef = p;
	}

	public void SetNextPos(Vector3 p)
	{
		this.NextPos = p;
	}

	public void SetNowRef(Vector3 p)
	{
		this.NowRef = p;
	}

	public void SetNowPos(Vector3 p)
	{
		this.NowPos = p;
	}

	public override void CreatePose()
	{
		base.CreatePose();
	}

	public CameraParam GetParam()
	{
		return this.Param;
	}

	public void FixParam()
	{
		this.DefParam.CopyFrom(this.Param);
	}

	public CameraParam GetDefParam()
	{
		return this.DefParam;
	}

	public void RetDefParam()
	{
		this.Param.CopyFrom(this.DefParam);
	}

	public void ControlOn()
	{
		// On resuming after ControlOff, targets are reset to the current state so Step does not
		// ease back to stale ones. height_offset is rebuilt from the current height and kept
		// within min_height to max_height.
		if (!this.ControlFlag)
		{
			Vector3 nowRef = this.GetNowRef();
			Vector3 nowPos = this.GetNowPos();
			this.SetNextRef(nowRef);
			this.SetNextPos(nowPos);
			CameraParam param = this.GetParam();
			param.height_offset = nowPos.y - nowRef.y;
			if (param.height_offset < param.min_height)
			{
				param.height_offset = param.min_height;
			}
			if (param.height_offset > param.max_height)
			{
				param.height_offset = param.max_height;
			}
		}
		this.ControlFlag = true;
	}

	public void ControlOff()
	{
		// Builds the pose once on the transition, since Step stops building it while control is
		// off.
		if (this.ControlFlag)
		{
			this.CreatePose();
		}
		this.ControlFlag = false;
	}

	public void Rotate(float rot)
	{
		Vector3 offset;
		Vector3 nextRef = this.GetNextRef();
		Vector3 nextPos = this.GetNextPos();
		// Turns the position about the vertical axis through the look-at point by rot, relative to
		// its current bearing.
		mg_calc.mgSubVector(out offset, nextPos, nextRef);
		Matrix4x4 mtx;
		mg_calc.mgRotMatrixY(out mtx, mg_calc.mgAngleLimit(rot));
		mg_calc.mgApplyMatrixW0(out offset, mtx, offset);
		mg_calc.mgVu0AddVector(out nextPos, nextRef, offset);
		this.SetNextPos(nextPos);
	}

	public void SetRotate(float ang)
	{
		Vector3 nextRef = this.GetNextRef();
		Vector3 nextPos = this.GetNextPos();
		// Unlike Rotate, the angle is absolute: the offset is rebuilt along +Z with the same
		// height and horizontal distance, then turned by ang.
		float dist = mg_calc.mgDistVectorXZ(nextRef, nextPos);
		float height = nextPos.y - nextRef.y;
		Vector3 offset = new Vector3(0f, height, dist);
		Matrix4x4 mtx;
		mg_calc.mgRotMatrixY(out mtx, mg_calc.mgAngleLimit(ang));
		mg_calc.mgApplyMatrixW0(out offset, mtx, offset);
		mg_calc.mgVu0AddVector(out nextPos, nextRef, offset);
		this.SetNextPos(nextPos);
	}

	public virtual void SetHeight(float height)
	{
		Vector3 nextRef = this.GetNextRef();
		Vector3 nextPos = this.GetNextPos();
		nextPos.y = nextRef.y + height;
		this.SetNextPos(nextPos);
	}

	public virtual void AddHeight(float height)
	{
		this.SetHeight(this.GetHeight() + height);
	}

	public virtual float GetHeight()
	{
		Vector3 nextRef = this.GetNextRef();
		float y = this.GetNextPos().y;
		return y - nextRef.y;
	}

	public virtual void SetDistance(float dist)
	{
	}

	public virtual float GetDistance()
	{
		return 0f;
	}

	public virtual void SetFollow(Vector3 pos, float y_offset = 0f)
	{
		// The y_offset stays in FollowPos, and only the look-at target follows it.
		this.FollowPos = pos;
		this.FollowPos.y = this.FollowPos.y + y_offset;
		this.NextRef = this.FollowPos;
	}

	public virtual Vector3 GetFollow()
	{
		return this.FollowPos;
	}

	public Vector3 GetNextRef()
	{
		return this.NextRef;
	}

	public Vector3 GetNextPos()
	{
		return this.NextPos;
	}

	public Vector3 GetNowRef()
	{
		return this.NowRef;
	}

	public Vector3 GetNowPos()
	{
		return this.NowPos;
	}

	public Vector3 GetPos()
	{
		return this.GetNowPos();
	}

	public Vector3 GetRef()
	{
		return this.GetNowRef();
	}

	public Vector3 GetDir()
	{
		return this.NowRef - this.NowPos;
	}

	public virtual void SetPos(Vector3 pos)
	{
		this.SetPos(pos.x, pos.y, pos.z);
	}

	public virtual void SetRef(Vector3 _ref)
	{
		this.SetRef(_ref.x, _ref.y, _ref.z);
	}

	public void SetPos(float x, float y, float z)
	{
		// Writes both Next and Now, so the camera jumps with no easing.
		Vector3 p = new Vector3(x, y, z);
		this.SetNextPos(p);
		this.SetNowPos(p);
	}

	public void SetRef(float x, float y, float z)
	{
		Vector3 p = new Vector3(x, y, z);
		this.SetNextRef(p);
		this.SetNowRef(p);
	}

	public void MoveNextPos()
	{
		this.NowPos = this.NextPos;
		this.NowRef = this.NextRef;
	}

	public float GetAngleY()
	{
		Matrix4x4 pose;
		this.GetPose(out pose);
		// Yaw is taken as atan2 of the x and z entries of the pose matrix's third column.
		return Conversion.atan2f(pose[0, 2], pose[2, 2]);
	}

	public virtual void Stay()
	{
		this.NextPos = this.NowPos;
		this.NextRef = this.NowRef;
	}

	public virtual void Step(float step = 1f)
	{
		Vector3 nextPos = this.NextPos;
		Vector3 posDelta = nextPos - this.NowPos;
		Vector3 refDelta = this.NextRef - this.NowRef;
		// Each call closes 1/PosSpeed of the position gap and 1/RefSpeed of the look-at gap. With
		// the defaults, a 16-unit gap shrinks by 2 for the position and by 8 for the look-at.
		posDelta *= 1f / this.PosSpeed;
		refDelta *= 1f / this.RefSpeed;
		this.NowPos += posDelta;
		this.NowRef += refDelta;
		// While control is off, Now still moves but no pose is built.
		if (this.ControlFlag)
		{
			this.CreatePose();
			if (this.RollAng != 0f)
			{
				this.Roll(this.RollAng);
			}
		}
	}

	public void SetSpeed(float pos_sp, float ref_sp = -1f)
	{
		this.PosSpeed = pos_sp;
		// A negative ref_sp, the default, makes both speeds equal.
		if (ref_sp < 0f)
		{
			this.RefSpeed = this.PosSpeed;
		}
		else
		{
			this.RefSpeed = ref_sp;
		}
	}

	public virtual void CopyParam(ref CCamera cam)
	{
		cam.Param.CopyFrom(this.Param);
	}

	public void InitStatus()
	{
	}
}
