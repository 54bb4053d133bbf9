/*
 * Camera control that, while following is on, moves its look-at point and position a fraction of
 * the way toward targets on each Step. The look-at target is FollowBase plus Offset, and the
 * position target is that point plus an orbit offset built from the eased angle, Distance and
 * Height. Each of these closes 1/6 of its remaining gap per step, and NowAngle eases toward Angle
 * in the same way. With following off, Step only runs the base step, and SetPos/SetRef set the
 * current values at once as well as the next ones.
 */
using UnityEngine;

public class CFollowCamera : CCameraControl {
	protected Vector3 FollowBase;
	protected Vector3 Offset;
	protected float Distance;
	protected float Height;
	protected float Angle;
	protected float NowAngle;

	protected bool follow_flag;

	/// <summary>
	/// Defaults are distance 40, height 30, angle 0, zero offset, and following on.
	/// </summary>
	public CFollowCamera()
	{
		this.Angle = 0;
		this.NowAngle = 0;
		this.Distance = 40;
		this.Height = 30;

		this.follow_flag = true;

		mg_calc.mgZeroVector(out this.Offset);
		SetSpeed(8.0f, -1.0f);
	}

	/// <summary>
	/// Example of the 1/6 easing: with the look-at point at (0,0,0) and FollowBase+Offset at
	/// (60,0,0), one step moves it to (10,0,0), and the next step moves it to about (18.3,0,0).
	/// </summary>
	public override void Step(float step = 1.0f)
	{
		if (this.follow_flag) {
			Vector3 next_pos = GetPos();
			Vector3 next_ref = GetRef();
			Vector3 next_ref_pos;
			Vector3 deg_ref_pos;

			Vector3 target_ref;

			Vector3 offset_pos;
			Vector3 target_pos;

			Vector3 deg_pos;

			mg_calc.mgVu0AddVector( out next_ref_pos, this.FollowBase, this.Offset );
			mg_calc.mgVu0SubVector(out deg_ref_pos, next_ref_pos, next_ref);
			mg_calc.mgVu0ScaleVector(out deg_ref_pos, deg_ref_pos, 1.0f / 6.0f);
			mg_calc.mgVu0AddVector(out target_ref, next_ref, deg_ref_pos);

			// Eases the angle the same way: from NowAngle 0 toward Angle 6 it becomes 1 after one
			// step, then about 1.83.
			this.NowAngle += (this.Angle - this.NowAngle) * (1.0f / 6.0f);
			// At angle 0 the camera sits Distance along +z from the look-at point and Height above
			// it, and the angle swings it around the y axis.
			offset_pos.x = Conversion.sin(mg_calc.mgAngleLimit(this.NowAngle)) * this.Distance;
			offset_pos.y = this.Height;
			offset_pos.z = Conversion.cos(mg_calc.mgAngleLimit(this.NowAngle)) * this.Distance;

			mg_calc.mgVu0AddVector(out target_pos, offset_pos, target_ref);
			mg_calc.mgVu0SubVector(out deg_pos, target_pos, next_pos);
			mg_calc.mgVu0ScaleVector(out deg_pos, deg_pos, 1.0f / 6.0f);
			mg_calc.mgVu0AddVector(out next_pos, next_pos, deg_pos);

			// Calls the base setters directly so the override below, which depends on follow_flag,
			// is bypassed.
			base.SetPos(next_pos);
			base.SetRef(target_ref);

			BaseStep(step);

		} else {
			BaseStep(step);
		}
	}

	//[0402]	実質何もしない関数
	public override void Stay() {
	}

	//[0402]	ダメージなどを受けた際、フィールドをカメラビューに入れておく為の関数。
	public override void SetFollow(Vector3 pos, float y_offset = 0) {
		this.FollowBase.x = pos.x;
		this.FollowBase.y = pos.y + y_offset;
		this.FollowBase.z = pos.z;
	}

	public void FollowOn() {
		this.follow_flag = true;
	}

	public void FollowOff() {
		this.follow_flag = false;
	}

	public void SetFollowOffset(float x, float y, float z) {
		this.Offset.x = x;
		this.Offset.y = y;
		this.Offset.z = z;
	}

	public void SetFollowOffset(Vector3 p) {
		SetFollowOffset(p.x, p.y, p.z);
	}

	public override Vector3 GetFollow() {
		return this.FollowBase;
	}

	public void SetAngle(float angle) {
		this.Angle = angle;
	}

	/// <summary>
	/// Sets both the target and the current angle, so there is no easing toward the new value.
	/// </summary>
	public void SetAngleSoon(float angle) {
		this.NowAngle = this.Angle = angle;
	}

	/// <summary>
	/// Returns the eased angle; GetSetAngle returns the target angle.
	/// </summary>
	public float GetAngle() {
		return this.NowAngle;
	}

	public float GetSetAngle() {
		return this.Angle;
	}

	public void AddAngle(float add) {
		this.Angle += add;
	}

	public void SetDistance(float d) {
		this.Distance = d;
	}

	public float GetDistance() {
		return this.Distance;
	}

	public void AddDistance(float add) {
		this.Distance += add;
	}

	public void SetHeight(float h) {
		this.Height = h;
	}

	public float GetHeight() {
		return this.Height;
	}

	public void AddHeight(float add) {
		this.Height += add;
	}

	/// <summary>
	/// While following, only the next position is set, because Step computes the current one
	/// itself; with following off, the value also becomes the current position at once.
	/// </summary>
	public override void SetPos(Vector3 p) {
		SetNextPos( p );
		if (!this.follow_flag) {
			SetNowPos( p );
		}
	}

	public override void SetRef(Vector3 r) {
		SetNextRef( r );
		if (!this.follow_flag) {
			SetNowRef( r );
		}
    }
}
