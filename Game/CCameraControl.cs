/*
 * Computes, once per frame, the follow camera's target look-at point (NextRef) and target position
 * (NextPos), then eases the current values (NowRef, NowPos) toward them. MoveCamera builds the
 * targets in a fixed order: follow point plus OffsetOfs, rotation and height input, clamping to
 * the minimum and maximum distance, turning behind the player, automatic wall avoidance,
 * collision, then ground and ceiling. The pad overload converts camctrl.unityControl into a
 * Control, clears it, and delegates. Step does the easing. StepCanselFlag makes the next Step call
 * return without easing, and MoveCameraStep sets it so its own step is not repeated. InitStatus
 * resets the per-run state.
 */
using System;
using System.Collections.Generic;
using Type = System.Int32;
using UnityEngine;



// カメラ制御
public class CCameraControl : CCamera
{
	/// <summary>
	/// Bits stored in CameraRotFlag; MoveCamera tests NOT_ROT_ALG, NOT_ROT_BACK and NOT_AUTO_ROT.
	/// </summary>
	[Flags]
	public enum RotFlag : int
	{
		NONE = 0,					// 何も無効にしない
		NOT_ROT_BTN = (1<<0),		// コントローラのボタンによる回転を無効
		NOT_ROT_ALG = (1<<1),		// アナログスティックによる回転を無効
		NOT_ROT_BACK = (1<<6),		// ロール中の背後回転カメラを無効

		NOT_AUTO_ROT = (1<<7),	// プレイヤー後方へのカメラ自動回転を無効
	};

	//--------------------------------------------------------
	public class Control
	{
		public float roth;				// 左右 回転の指示量（左右+)
		public float rotv;				// 上下 回転の指示量（上下-)
		public bool rot_back;			// プレイヤー後ろに回る指示
		/// <summary>
		/// Per-frame input; a new Control carries no rotation and no turn-behind request.
		/// </summary>
		public Control()
		{
			Clear();
		}
		public void Clear()
		{
			roth = rotv = 0;
			rot_back = false;
		}
	};

	//--------------------------------------------------------
	public CameraID CameraId = CameraID.None;

    /// <summary>
    /// Scales the analog input in the pad overload of MoveCamera; SetPadCtrlParam either copies
    /// values into it or restores its defaults.
    /// </summary>
    protected CCameraPadControlParam PadCtrlCamParam = new CCameraPadControlParam();
	private CameraSampler	sampler = new CameraSampler();
	/// <summary>
	/// Smoothed extra height that MoveCamera and CheckGround add to, or subtract from, the camera's
	/// Y.
	/// </summary>
	private float			sample_height;

	/// <summary>
	/// Height offset starts at min_def_height (-15), so the camera begins at the bottom of its
	/// normal height range.
	/// </summary>
	public CCameraControl()
	{
		ControlFlag = false;
		Param.min_dist = 100;	// プレイヤーとの最低距離（カメラ最小距離）
		Param.max_dist = 160;	// プレイヤーとの最大距離（カメラ最大距離）
		Param.mndst_h = 18;		// 最低距離時の高さ
		Param.mxdst_h = 10;		// 最大距離時の高さ  (旧定義）
		Param.max_height = 40;	// 注視点(Y座標)からの最大オフセット
		Param.min_height = -15;	// 注視点(Y座標)からの最小オフセット
		Param.max_def_height = 20;	// 通常動作時の最大オフセット
		Param.min_def_height = -15;	// 通常動作時の最小オフセット
		Param.height_offset = Param.min_def_height;
		Param.grd_height = 25;
		use_check_ref = false;
		InitStatus();
		FixParam();
	}
	public bool sample_flag {
		get;
		set;
	}
	/// <summary>
	/// Height offset that param.height_offset drifts back to when there is no vertical input; set
	/// by vertical input, loading, ceiling contact and ResetControlHeight.
	/// </summary>
	public float control_height {
		get;
		private set;
	}

    private bool userStop
    {
        get;
        set;
    }

    /// <summary>
    /// While userStop is true, MoveCamera stops easing the height back to control_height; stopping
    /// also applies the draw manager's current FOV.
    /// </summary>
    public void SetUserStop(bool stop)
    {
        if (stop)
        {
            userStop = true;
            mgCDrawManager draw = mglib.mgGetDrawManager();

            //スマホ用の処理を抜いたら「カメラの視点にそったFOVの変更」を回避できません。
            float fov = draw.GetFovDeg();
            SetFov(fov);
        }
        else
        {
            if (userStop)
            {
                userStop = false;
            }
        }
    }

	// セーブ・ロード
	public void SaveSuspendData(ref CSuspendData.CameraInfo info)
	{
		// Saves the current position and look-at point (GetPos and GetRef), not the Next targets.
		info.posX = GetPos().x;
		info.posY = GetPos().y;
		info.posZ = GetPos().z;
		info.refX = GetRef().x;
		info.refY = GetRef().y;
		info.refZ = GetRef().z;
		info.hOfs = GetParam().height_offset;
	}
	public void LoadSuspendData(ref CSuspendData.CameraInfo info)
	{
		SetPos(info.posX, info.posY, info.posZ);
		SetRef(info.refX, info.refY, info.refZ);
		GetParam().height_offset = info.hOfs;
		// control_height is restored as well, so that MoveCamera does not ease the loaded height
		// toward an older value.
		control_height = info.hOfs;
	}


	// カメラ回転機能のキャンセル
	public void SetRotCameraCancel(RotFlag flag)
	{
		CameraRotFlag = flag;
	}
	public RotFlag GetRotCameraCancel()
	{
		return CameraRotFlag;
	}

	// 移動姿勢演算キャンセル
	public void SetStepCancel(bool flag)
	{
		StepCanselFlag = flag;
	}
	public bool GetStepCancel()
	{
		return StepCanselFlag;
	}

	// プレイヤとの最低距離の上書き距離
	public void SetMindistBypass(int dist)
	{
		// Negative means no bypass; MoveCamera sets it back to -1 once the distance reaches
		// min_dist.
		min_dist_bypass = dist;
	}
	public int GetMindistBypass()
	{
		return (int)min_dist_bypass;
	}


	// カメラに（シナリオエディタからの）コントローラ操作情報を送る
	public int MoveCamera(
		Control ctrl,		// モデルの状態
		Vector3 rotate,		// プレイヤーの水平回転
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
	)
	{
		// Without ControlFlag nothing is changed and -1 is returned.
		if (!ControlFlag) return -1;

		CameraParam param = GetParam();

		Vector3 follow = GetFollow();
		// 追従対象に、オフセット位置をプラス（カメラ横揺れ/シェイク対応）
		NextRef = follow + OffsetOfs;

		if(sample_flag) {
			if(sampler.Sampling(follow)) {
				Vector3 sample = sampler.GetSamplingVec();
				sample.Normalize();
				// The accumulated displacement runs from the new position back to the old one, so
				// climbing gives a negative y; for example, a normalized y of -0.5 targets -100,
				// and sample_height moves 1/FixedFrameRate of the gap for each accepted sample.
				float f = sample.y * 10 * 20;
				sample_height += (f - sample_height) * (1.0f / App.FixedFrameRate);
			}
		}

		// 角度が存在するカメラ位置と注視点
		float dist;
		Vector3 _d1 = NextRef - NextPos;
		_d1.y = 0;
		dist = _d1.magnitude;
		if (dist <= 0) dist = 1;

		// Turn speed is scaled by min(dist, min_dist) / min_dist, with the numerator floored at
		// 60; with min_dist 100, dist 80 gives 0.8 × roth, dist 40 gives 0.6 × roth, and dist 150
		// gives 1.0 × roth.
		if (ctrl.roth != 0) {
			// 回転はプレイヤーが最低距離にいるときの回転速度。短くなる分より速く回転させる。
			float d = mg_calc.mg_min2(dist, param.min_dist);
			if (d > 0) {
				if (d < 60) d = 60;
				float sp = ctrl.roth * d / param.min_dist;
				Rotate(sp);
			}
		}
		if (ctrl.rotv != 0) {
			// 上下移動
			float mv = ctrl.rotv * dist * 0.03f;
			param.height_offset += mv;
			param.height_offset = Mathf.Clamp(param.height_offset + mv, param.min_height, param.max_height);
			control_height = param.height_offset;
		} else {
			if(!userStop) {
				//回転を操作していないなら復活
				param.height_offset += (control_height - param.height_offset) * 0.1f;
				param.height_offset = Mathf.Clamp(param.height_offset, param.min_height, param.max_height);
			}
		}

		//--------------------------------------------------------
		// 距離によって注視点からの高さと距離を再計算（強制的に接近）
		Vector3 vec = Vector3.zero;
		// vec moves NextPos along the horizontal unit direction n from camera to target; a
		// negative length pushes the camera back, a positive one pulls it in.
		Vector3 vOfs = NextRef - NextPos;
		vOfs.y = 0;
		Vector3 n = Vector3.Normalize(vOfs);
		dist = vOfs.magnitude;
		// Vector3.Normalize of a zero vector returns zero, so n becomes (0,0,1).
		if (dist <= 0) {
			n.z = 1;
			dist = 1;
		}

		if (dist < param.min_dist) {
			if (min_dist_bypass < 0) {
				// At dist 80 with min_dist 100, vec = -20n pushes the camera 20 units out.
				vec = n * (dist - param.min_dist);
			}
			else {
				// The bypass only grows to the current distance, so the camera is held at
				// whichever is larger, the bypass or the present distance, but never below it.
				if (min_dist_bypass < dist) {
					min_dist_bypass = dist;
				}
				vec = n * (dist - min_dist_bypass);
			}
		}
		else {
			min_dist_bypass = -1;
		}

		if (param.max_dist < dist) {
			// At dist 200 with max_dist 160, vec = 40n pulls the camera 40 units closer.
			vec = n * (dist - param.max_dist);
		}

		float dist_height = param.CalcDistHeight(dist);
		// Camera Y is built from the target Y, the height offset, the sampled height and a
		// distance-dependent term; CheckGround inverts this same sum.
		NextPos.y = NextRef.y + param.height_offset + sample_height + dist_height;
		NextPos += vec;

		if (ctrl.rot_back && (CameraRotFlag & RotFlag.NOT_ROT_BACK) == 0) {
			// プレイヤー後ろに回る指示（ロール中の背後回転カメラ）
			RotBack(rotate.y - Mathf.PI);
			ResetControlHeight();
		}
		if (0 < RotBackAfterFrame) RotBackAfterFrame--;

		// Each call interpolates the Y angle toward RotBackAngle; within 0.1 the turn ends, and
		// RotBackAfterFrame keeps IsRotBack true for 11 more calls.
		if (RotBackFlag) {
			float a = GetAngleY();
			a = mg_calc.mgAngleInterpolate(a, RotBackAngle, 1, 0);
			if (0 < RotBackDistance) {
				// 指定距離たもったまま角度移動
				SetRotateDist(a, RotBackDistance);
			} else {
				SetRotate(a);
			}
			if (mg_calc.mgAngleCmp(a, RotBackAngle, 0.1f) == 0) {
				RotBackFlag = false;
				RotBackAfterFrame = 11;
			}
		}

		int hit = -1;
		// AutoMove runs only when there is no horizontal input and NOT_AUTO_ROT is clear.
		if (ctrl.roth != 0 || (CameraRotFlag & RotFlag.NOT_AUTO_ROT)!=0) {
			// ボタン回転時、オートローテーションしない
			hit = CheckCollision(colselect, colflag);
		} else {
			AutoMove(colselect, colflag);
			hit = CheckCollision(colselect, colflag);
		}

		// Ground and ceiling run last, so they adjust the position that collision produced.
		CheckGround(colselect, colflag);

		// CheckCollision returns -1 on every path, so this is -1 as well.
		return hit;
	}
	public int MoveCamera(
		CPadControl pad,	// コントローラハンドリング
		Vector3 rotate,		// プレイヤーの水平回転
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
    )
	{
		Control ctrl = new Control();
		float roth = 0;
        // With a null pad, ctrl stays empty; the scenario input is cleared on every call either
        // way, so one instruction lasts a single frame.
        if ((bool)pad)
        {
			if ((CameraRotFlag & RotFlag.NOT_ROT_ALG)==0) {
				roth = camctrl.unityControl.roth * PadCtrlCamParam.roth_analog;
			}
			ctrl.roth = roth;
            // Vertical analog input is negated before scaling.
            ctrl.rotv = -camctrl.unityControl.rotv * PadCtrlCamParam.rotv_analog;
            ctrl.rot_back = camctrl.unityControl.rot_back;
        }

		camctrl.unityControl.Clear();	// コントローラのシナリオ指示はここまで
		return MoveCamera(ctrl, rotate, colselect, colflag);
	}
	// コントローラ操作する場合でイベント時はカメラ姿勢演算をスキップ
	public void MoveCameraStep(
		CPadControl	pad		,		// コントローラハンドリング
		Vector3 rot			,		// プレイヤーの角度
		COL_SELECT colselect,		// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
    )
	{
		MoveCamera(pad, rot, colselect, colflag);
		Step(colselect, colflag);
		// Set after this step so that the next public Step call returns once without moving the
		// camera.
		StepCanselFlag = true;
	}

	// 指定角度に指定距離の位置に視線が回転移動する
	public void SetRotateDist(float ang, float d)
	{
		// Keeps the current camera-to-target height difference and rotates (0, ph, d) about Y by
		// ang, placing the camera at horizontal distance d from the target.
		Vector3 rpos = GetNextRef();
		Vector3 ppos = GetNextPos();
		float pdist = d;
		float ph = ppos.y - rpos.y;

		// 移動ベクトル(Z方向直進)
		Vector3 vec = new Vector3(0, ph, pdist);
		Matrix4x4 mtx;
		mg_calc.mgRotMatrixY(out mtx, mg_calc.mgAngleLimit(ang));
		mg_calc.mgApplyMatrixW0(out vec, mtx, vec);
		mg_calc.mgVu0AddVector(out ppos, rpos, vec);
		SetNextPos(ppos);
	}

	// 後ろに回転自動追従（指定角度に回転）
	public void RotBack(float rot)
	{
		// MoveCamera performs the turn over later calls; distance 0 means the plain SetRotate path
		// is used.
		RotBackFlag = true;
		RotBackAngle = mg_calc.mgAngleLimit(rot);
		RotBackAfterFrame = 0;	// （自動回転キャンセル無効＆慣性演出中無効）
		RotBackDistance = 0;	// 指定距離以外の場合は0とする
	}
	// ローテーションキャンセル
	public void CancelRotBack()
	{
		RotBackFlag = false;
		RotBackAfterFrame = 0;
	}
	// ローテーション中
	public bool IsRotBack()
	{
		// Also true during the frames that follow a completed turn, while RotBackAfterFrame is
		// above zero.
		return RotBackFlag || 0 < RotBackAfterFrame;
	}
	// ローテーション中
	public bool IsRotBackFlag()
	{
		return RotBackFlag;
	}
	// ローテーションの指定距離
	public void SetRotBackDist(float d)
	{
		RotBackDistance = d;
	}

	// カメラ高さ設定
	public new void SetHeight(float height)
	{
		base.SetHeight(height);
	}
	// カメラの当たり判定をとるとき参照にする場所を調整する
	public void SetCheckRef(Vector3 cref)
	{
		// Once set, collision, auto-move and ground checks measure from CheckRef; nothing in this
		// class sets use_check_ref back to false after the constructor.
		use_check_ref = true;
		CheckRef = cref;
	}
	public void SetCheckRef(float x, float y, float z)
	{
		SetCheckRef(new Vector3(x, y, z));
	}

	/// <summary>
	/// Returns the index of the largest of the three values, with ties going to the later index:
	/// (5, 3, 4) gives 0, (3, 5, 4) gives 1, and (3, 4, 5) gives 2.
	/// </summary>
	private int CHECK_POLYSIDES(float a, float b, float c)
	{
		int sides;

		if (a > b) {
			if (a > c) {
				sides = 0;	// ab
			} else {
				if (b > c) {
					sides = 1;	// ac
				} else {
					sides = 2;	// bc
				}
			}
		} else {
			if (b > c) {
				sides = 1;	// ac
			} else {
				sides = 2;	// bc
			}
		}
		return sides;
	}

	// 当たり判定
	public int CheckCollision(
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
	)
	{
		Vector3 ref_ = Vector3.zero;
		if (use_check_ref) {
			ref_ = CheckRef;
		} else {
			ref_ = NextRef;
		}
		Vector3 pos = NextPos;

		{
			// Extends the test segment one unit past the camera, away from the target, so that
			// geometry right at the camera is found.
			Vector3 vec = pos - ref_;
			vec.Normalize();
			pos += vec * 1.0f;
		}
        
		CCPoly hit_poly = null;
		Vector3 hit_pos = Vector3.zero;
		// Pillar以外を検出
        UnityCheckHit_PillarSkip(colselect, colflag, ref_, pos, COLATR_CHARA_PASS.CTRLCHRONLY, true, out hit_poly, out hit_pos);

		{
			bool inside = false;
			//DoorPassが障害となった場合
			List<RaycastHit> list = move.UnityCheckHits(colselect, colflag, old_camera_ref, ref_, /* bSort = */ false, COLATR_CHARA_PASS.CTRLCHRONLY );
			CPolyAttrData attr = new CPolyAttrData();
			for (int i = 0; i < list.Count; i++) {
				attr.Convert(list[i]);

				//ポリゴン属性（柱）は除外する
				if (attr.camAtari == COLATR_CAMERA_ATARI.Pillar)	continue;
				//扉を検出
				if (attr.camAtari == COLATR_CAMERA_ATARI.DoorPass) {
					inside = true;
					hit_pos = Conversion.ToDQ8Pos(list[i].point);
					break;
				}
			}
			old_camera_ref = ref_;

			// DoorPass states: -1 waiting for a door near the target, 0 idle, 1 moving through a
			// door, 2 short cool-down before returning to idle.
			switch (DoorPass) {
			case -1:
				// From -1, a door hit within 20 units of the target enters case 0 as inside; a
				// farther door stays at -1, and any other hit or no hit goes to 0.
				if ((bool)hit_poly) {
					if (hit_poly.attr.camAtari == COLATR_CAMERA_ATARI.DoorPass) {
						float fdist = mg_calc.mgDistVector(ref_, hit_pos);
						if (fdist < 20) {
							DoorPass = 0;
							inside = true;
						} else {
							//動作を抜ける
							break;
						}
					} else {
						DoorPass = 0;
						break;
					}
				} else {
					DoorPass = 0;
					break;
				}
				goto case 0;
			case 0:
				if ((bool)hit_poly) {
					// A door hit within 8 units, or a crossing found this frame, starts state 1;
					// the door centre is the midpoint of the polygon's longest edge, placed at the
					// hit height.
					if (hit_poly.attr.camAtari == COLATR_CAMERA_ATARI.DoorPass || inside) {
						float fdist = mg_calc.mgDistVector(ref_, hit_pos);
						if (fdist < 8 || inside) {
							DoorPass = 1;
						} else {
							DoorPass = -1;
							break;		///動作を抜ける
						}
						//交点を求める
						float[] fdists = new float[3];
						fdists[0] = mg_calc.mgDistVector(hit_poly.vert[0], hit_poly.vert[1]);
						fdists[1] = mg_calc.mgDistVector(hit_poly.vert[0], hit_poly.vert[2]);
						fdists[2] = mg_calc.mgDistVector(hit_poly.vert[1], hit_poly.vert[2]);
						int sides = CHECK_POLYSIDES(fdists[0], fdists[1], fdists[2]);
						switch (sides) {
						case 0:
							mg_calc.mgVu0AddVector(out DoorPassOri, hit_poly.vert[0], hit_poly.vert[1]);
							break;
						case 1:
							mg_calc.mgVu0AddVector(out DoorPassOri, hit_poly.vert[0], hit_poly.vert[2]);
							break;
						case 2:
							mg_calc.mgVu0AddVector(out DoorPassOri, hit_poly.vert[1], hit_poly.vert[2]);
							break;
						}
						DoorPassOri = DoorPassOri * 0.5f;
						DoorPassOri.y = hit_pos.y;

						// DoorPassDist is the viewing distance used while passing; it starts at
						// 120 and shrinks later.
						DoorPassDist = 120;
						DoorPass = 1;
						goto case 1;
					}
				}
				break;
			case 1:
				// While passing, the camera is kept behind the target at distance dist2 on the far
				// side of the door centre (or of the hit point when that lies within 12 of the
				// centre), 5 above the target, with height_offset forced to 0.
				SetSpeed(8, 1);
				{
					//ドアの回転処理（視点を動かす）
					Vector3 vec = ref_ - pos;
					vec.Normalize();
					float ang = Conversion.atan2f(-vec.x, -vec.z);
					float fdist = Vector3.Distance(ref_, DoorPassOri);
					//180(度)以上回転したらドアの回転処理は終了
					if (fdist >= 136) {
						DoorPass = 2;
						DoorPassCount = 0;
					}
					if (!(bool)hit_poly || (bool)hit_poly && hit_poly.attr.camAtari != COLATR_CAMERA_ATARI.DoorPass) {
						DoorPass = 2;
						DoorPassCount = 0;
					}

					float dist2 = DoorPassDist - fdist; //DoorPassDist = 距離(ドアの中心からの距離）
					if (fdist >= 20) {
						// Once the target is at least 20 from the centre, DoorPassDist loses 1/20
						// per call: 120 becomes 114, then 108.3.
						DoorPassDist += (0 - DoorPassDist) / 20.0f;
					}
					if (dist2 < 0) {
						DoorPass = 2;
						DoorPassCount = 0;
					}
					float dist = Vector3.Distance(hit_pos, DoorPassOri); //カメラから見て壁より近い距離で抜けたら処理終了とする
					Vector3 TeisenPos;
					if (dist < 12) {
						TeisenPos.x = Conversion.sin(ang) * dist2 + hit_pos.x;
						TeisenPos.z = Conversion.cos(ang) * dist2 + hit_pos.z;
					} else {
						TeisenPos.x = Conversion.sin(ang) * dist2 + DoorPassOri.x;
						TeisenPos.z = Conversion.cos(ang) * dist2 + DoorPassOri.z;
					}
					TeisenPos.y = ref_.y + 5;
					CameraParam param = GetParam();
					param.height_offset = 0;
					vec.Normalize();
					vec *= 10;
					TeisenPos = TeisenPos + vec;

					dist = mg_calc.mgDistVector(DoorPassOri, TeisenPos);
					mg_calc.mgVu0SubVector(out vec, TeisenPos, ref_);
					mg_calc.mgVu0Normalize(out vec, vec);
					ang = Conversion.atan2f(-vec.x, -vec.z);

					Vector3 NextPos2;
					NextPos2.x = Conversion.sin(ang) * dist + TeisenPos.x;
					NextPos2.y = TeisenPos.y;
					NextPos2.z = Conversion.cos(ang) * dist + TeisenPos.z;
					//ここから当たり判定
					List<RaycastHit> list2 = move.UnityCheckHits(colselect, colflag, NextPos2, TeisenPos, /*bSort =*/ true, COLATR_CHARA_PASS.CTRLCHRONLY );
					bool inside2 = false;
					CPolyAttrData attr2 = new CPolyAttrData();
					for (int i = 0; i < list2.Count; i++) {
						attr2.Convert(list2[i]);

						//ポリゴン属性（柱）は除外する
						if (attr2.camAtari == COLATR_CAMERA_ATARI.Pillar)	continue;
						//扉は除外する
						if (attr2.camAtari == COLATR_CAMERA_ATARI.DoorPass) continue;

						inside2 = true;
						hit_pos = Conversion.ToDQ8Pos(list2[i].point);
						break;
					}
					// A non-pillar, non-door obstacle between NextPos2 and TeisenPos places the
					// camera 1 unit in front of it.
					if (inside2) {
						// 障害物がある場合
						vec = NextPos2 - hit_pos;
						NextPos = hit_pos + vec.normalized * 1;
					} else {
						NextPos = TeisenPos;
					}
				}
				// Returns here and skips the pillar handling below for this frame.
				return -1;
			case 2:
				DoorPassCount++;
				SetSpeed(6, 1);
				// Cool-down lasts 10 calls at speed 6.
				if (DoorPassCount >= 10) {
					DoorPass = 0;
				}
				break;
			}

		}

		if ((bool)hit_poly) {
			Vector3 veccam = ref_ - hit_pos;
			// Any non-pillar hit pulls the camera to 1 unit in front of the hit, toward the
			// target.
			NextPos = hit_pos + veccam.normalized * 1;
		}

		// 視線からカメラをレイキャストする
		List<SortRaycastHit> listsorthit = move.UnityCheckHitsSort(colselect, colflag, NextRef, NextPos, COLATR_CHARA_PASS.NONE);

		if (listsorthit.Count > 0) {
			int cntPillar = 0;
			int cntHitIndex = -1;
			Vector3 hitPillar = Vector3.zero;
			Vector3 gainPillar = Vector3.zero;

			// Scans from the end of the list; the first pillar found becomes hitPillar, and the
			// entry just before it (of any kind) becomes gainPillar.
			for (int i = listsorthit.Count - 1; i >= 0; i--) {
				CollisionAttrData colatr = CollisionAttr.FindData(listsorthit[i].hit);
                if (colatr.camAtari == COLATR_CAMERA_ATARI.Pillar) {
					//一番近い柱と背後の柱の回避位置を記憶
					cntPillar++;
					if (cntHitIndex < 0) {
						cntHitIndex = i;//一番近い柱の配列位置
                        hitPillar = Conversion.ToDQ8Pos(listsorthit[cntHitIndex].hit.point);
						if (cntHitIndex > 0) {
							gainPillar = Conversion.ToDQ8Pos(listsorthit[cntHitIndex - 1].hit.point);//背後の柱の位置
						}
					}
				}
			}
			if (cntPillar > 0) {
				// An odd count places the camera in front of hitPillar. An even count moves it to
				// gainPillar once it is within 10 of hitPillar. If gainPillar was used last frame,
				// the camera is instead placed 12 beyond hitPillar, away from the target.
				if ((cntPillar % 2) != 0) {
					//障害物をふぎとかずに処理を抜ける
					Vector3 veccam = ref_ - NextPos;
					NextPos = hitPillar + veccam.normalized * 1;
					old_avoid_param = false;
				} else {
					//障害物を２つ以上越える場合、後ろの柱に回り込む
					if (mg_calc.mgDistVector(NextPos, hitPillar) < 10) {
						Vector3 veccam = ref_ - NextPos;
						NextPos = gainPillar + veccam.normalized * 1;
						old_avoid_param = true;
					} else if (old_avoid_param == true) {
						//以前に一度後ろの柱に回ったときに正面にまた壁が現れて
						//対応できなかったことへの対応
						Vector3 veccam = NextPos - ref_;
						NextPos = hitPillar + veccam.normalized * 12;
						old_avoid_param = false;
					}
				}
			} else {
				old_avoid_param = false;
			}
		}

		//----------------------------------------
		int hitmark = -1;

		return hitmark;
	}
	/// <summary>
	/// Probes up to 14 steps of π/256 on each side, each step a ray from the target to 0.9 of the
	/// rotated camera offset. hitF and hitB record the first blocked step (128 if none), and mdist
	/// is the hit distance minus 10. For example, a hit at distance 70 gives mdist 60 and oct =
	/// (int)(14 × (1 − 60/120)) = 7; a block at step 3 then turns the camera by 4π/256. When both
	/// sides are close, half the difference is used. Returns false and leaves NextPos alone if
	/// neither side is close.
	/// </summary>
	private bool AutoMove(
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
	)
	{
		Vector3 ref_;
		if (use_check_ref) ref_ = CheckRef;
		else ref_ = NextRef;

		Vector3 hit_pos = Vector3.zero;
		Vector3 vec = ref_ - NextPos;

		Vector3 posf, posb;
		Vector3 pos = ref_;
		Vector3 vecv = vec;
		Vector3 newpos;

		Matrix4x4 lmtx, rmtx, mtx;
		float coef = 0.9f;

		newpos = vecv * coef;
		newpos = ref_ - newpos;

		CCPoly hit_poly = null;

		posf = vecv;
		posb = vecv;

		mg_calc.mgRotMatrixY(out lmtx, Mathf.PI / 256);
		mg_calc.mgRotMatrixY(out rmtx, -Mathf.PI / 256);

		int hitF, hitB;
		float mdistF, mdistB, dist;
		dist = mdistF = mdistB = 120;
		hitF = hitB = 0;

		for (int cnt = 0; cnt < 14; cnt++) {
			if (hitF == 0) {
				posf = lmtx.MultiplyVector(posf);
				newpos = posf * coef;
				newpos = pos - newpos;
				UnityCheckHit_PillarSkip(colselect, colflag, pos, newpos, COLATR_CHARA_PASS.CTRLCHRONLY, true, out hit_poly, out hit_pos);
				if ((bool)hit_poly) {
					hitF = cnt + 1;
					if (mdistF > mg_calc.mgDistVector(hit_pos, pos)) {
						mdistF = mg_calc.mgDistVector(hit_pos, pos) - 10;
					}
				}
			}
			if (hitB == 0) {
				posb = rmtx.MultiplyVector(posb);
				newpos = posb * coef;
				newpos = pos - newpos;
				UnityCheckHit_PillarSkip(colselect, colflag, pos, newpos, COLATR_CHARA_PASS.CTRLCHRONLY, true, out hit_poly, out hit_pos);
				if ((bool)hit_poly) {
					hitB = cnt + 1;
					if (mdistB > mg_calc.mgDistVector(hit_pos, pos)) {
						mdistB = mg_calc.mgDistVector(hit_pos, pos) - 10;
					}
				}
			}
		}

		if (hitF == 0) hitF = 128;
		if (hitB == 0) hitB = 128;

		int octF = (int)(14 * (1 - mdistF / dist));
		int octB = (int)(14 * (1 - mdistB / dist));

		// 近い障害物を避ける必要がなかったら移動処理を抜ける
		if (hitF > octF && hitB > octB) return false;

		float _mArret = 0, mArret_00 = 0, mArret_01 = 0;
		if (hitF <= octF) mArret_00 = Mathf.PI / 256 * (octF - hitF);
		if (hitB <= octB) mArret_01 = Mathf.PI / 256 * (octB - hitB);

		if (mArret_00 > 0 && mArret_01 > 0) {
			// 後ろ右が一個壁 かつ 後ろ左がイっぱい壁 の場合
			_mArret = (mArret_01 - mArret_00) * 0.5f;
		} else {
			if (mArret_00 > 0) _mArret = -mArret_00;
			if (mArret_01 > 0) _mArret = mArret_01;
		}
		mg_calc.mgRotMatrixY(out mtx, _mArret);
		vec = mtx.MultiplyVector(vec);
		mg_calc.mgVu0SubVector(out NextPos, ref_, vec);
		return true;
	}

	/// <summary>
	/// Returns the first hit that is not a pillar, in the order UnityCheckHits gives, as a new
	/// CCPoly with its converted point; otherwise false, null and zero.
	/// </summary>
	private bool UnityCheckHit_PillarSkip(
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag,	// UnityEditor当たり判定の除外
		Vector3 p0,
		Vector3 p1,
		COLATR_CHARA_PASS pass,
		bool bSort,
		out CCPoly hitpoly,
		out Vector3 cp
		)
	{
		hitpoly = null;
		cp = Vector3.zero;

		List<RaycastHit> list = move.UnityCheckHits(colselect, colflag, p0, p1, bSort, pass);
		CPolyAttrData attr = new CPolyAttrData();
		for (int j = 0; j < list.Count; j++) {
			attr.Convert(list[j]);

			//ポリゴン属性（柱）は除外する
			if (attr.camAtari == COLATR_CAMERA_ATARI.Pillar) {
				continue;
			}
			cp = Conversion.ToDQ8Pos(list[j].point);
			hitpoly = new CCPoly(list[j]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A downward ray of grd_height sets the camera grd_height above ground and back-solves
	/// height_offset, so that MoveCamera's height sum reproduces this Y next frame. A 10-unit
	/// upward ray keeps the camera 10 below a ceiling and also updates control_height, so the
	/// height does not ease back up into it.
	/// </summary>
	public void CheckGround(
		COL_SELECT colselect,	// 当たり判定の除外
		UNITY_COL_FLAG colflag	// UnityEditor当たり判定の除外
	)
	{
		CameraParam param = GetParam();
		Vector3 ref_;
		if (use_check_ref) ref_ = CheckRef;
		else ref_ = NextRef;

		Vector3 pos = NextPos;
		Vector3 gpos = pos;

		gpos.y -= param.grd_height;

		RaycastHit hit;
		bool hitg;

		// 地面に吸着

		hitg = move.UnityCheckHit(colselect, colflag, pos, gpos, out hit, /*bSort =*/ true, COLATR_CHARA_PASS.NONE );
		if (hitg) {
			float hitgy = Conversion.ToDQ8PosY(hit.point.y);
			pos.y = hitgy + param.grd_height;
			NextPos = pos;

			float d = mg_calc.mgDistVector(pos, ref_);
			float dist_height = param.CalcDistHeight(d);
			param.height_offset = pos.y - ref_.y - sample_height - dist_height;
		} else {
			// 視線先を大きく下回る位置を探索している場合は上方向へ押し出す
			float cam_offset_y = pos.y - ref_.y;
			// With no ground below, the camera is still kept no lower than min_height under the
			// target.
			if (cam_offset_y < param.min_height) {
				pos.y = ref_.y + param.min_height;
				NextPos = pos;
			}
		}

		// 天井に吸着
		Vector3 npos = NextPos;
		Vector3 bpos = npos;

		bpos.y += 10;
		RaycastHit hitb;
		bool hitb0 = move.UnityCheckHit(colselect, colflag, npos, bpos, out hitb, /* bSort = */ true, COLATR_CHARA_PASS.NONE );
		if (hitb0) {
			float hitby = Conversion.ToDQ8PosY(hitb.point.y);
			npos.y = hitby - 10;
			NextPos = npos;

			float d = Vector3.Distance(npos, ref_);
			float dist_height = param.CalcDistHeight(d);
			param.height_offset = npos.y - ref_.y - sample_height - dist_height;
			control_height = param.height_offset;
		}
	}

	// 手動カメラ操作による移動を実行する
	public void BaseStep(float step = 1)
	{
		base.Step(step);
	}
	
	public override void Step(float step = 1)
	{
		//--------------------------------------------------------
		// イベントで移動が決められているカメラは制御させない
		if (StepCanselFlag) {
			StepCanselFlag = false;
			return;
		}

		//--------------------------------------------------------
		// 通常カメラの制御を干渉されている場合はカメラの移動処理は無効
		if (!ControlFlag) {
			base.Step(step);
			return;
		}

		//--------------------------------------------------------
		// ロール中の回転カメラはロール時に戻す
		if (step < 0 && RotBackFlag) {
			SetRotate(RotBackAngle);
		}

		// カメラ移動
		Vector3 v;
		// Closes 1/RefSpeed and 1/PosSpeed of each gap per call: with speed 4, a gap of 100
		// becomes 75, then 56.25.
		v = NextRef - NowRef;
		v *= (1.0f / (float)RefSpeed);
		NowRef += v;
		v = NextPos - NowPos;
		v *= (1.0f / (float)PosSpeed);
		NowPos += v;

		//--------------------------------------------------------
		if (ControlFlag) {	// 追加したので外せない
			CreatePose();
			if (RollAng != 0) {
				Roll(RollAng);
			}
		}
	}

	// 当たり判定計算を含んだステップ
	private void Step(COL_SELECT colselect, UNITY_COL_FLAG colflag, float s = 1)
	{
		// 通常カメラの制御を干渉されている場合はカメラの移動処理は無効
		if (!ControlFlag) {
			base.Step(s);
			return;
		}
		if (s < 0 && RotBackFlag) {
			SetRotate(RotBackAngle);
		}

		base.Step(s);
	}

	protected int DoorPass, DoorPassCount;
	protected Vector3 DoorPassOri;
	protected Vector3 old_camera_ref;
	protected float DoorPassDist;
	protected float min_dist_bypass;
	protected bool StepCanselFlag;
	protected Vector3 OffsetOfs;
	protected bool old_avoid_param;
	// カメラの非制御フラグ
	protected RotFlag CameraRotFlag;

	// 後ろに回り込み制御
	protected bool RotBackFlag;
	protected float RotBackAngle;
	/// <summary>
	/// Counts down once per MoveCamera call; 11 is set when a turn-behind finishes.
	/// </summary>
	protected sbyte RotBackAfterFrame;			// ロールキーをタッチした時と離した時に一瞬の制御を防ぐ
	protected float RotBackDistance;			// 指定した距離で後ろに回り込む（無い時は＝０）　０でない時は指定距離で回り込みの角度にカメラを持っていく

	// 当たり判定の参照座標と、実際の参照座標（NextRef）を分けるフラグと座標
	protected Vector3 CheckRef;
	protected bool use_check_ref;

	// ターゲットのオフセット位置指定

	public void SetOffsetOfs(Vector3 o)
	{
		OffsetOfs = o;
	}
	public Vector3 GetOffsetOfs()
	{
		return OffsetOfs;
	}
	/// <summary>
	/// Shrinks the offset by fall_ratio until its squared length is within radius_sqr, then zeroes
	/// it: a length of 1 falls to about 0.176 after 13 calls and is zeroed on the 14th.
	/// </summary>
	public void StepOffsetOfs(float radius_sqr = 0.2f * 0.2f, float fall_ratio = 0.875f)
	{
		// オフセット減退処理
		if (OffsetOfs.sqrMagnitude > radius_sqr) {
			OffsetOfs *= fall_ratio;
		}
		else {
			OffsetOfs = Vector3.zero;
		}
	}
	public void ResetOffsetOfs()
	{
		OffsetOfs = Vector3.zero;
	}

	public void SetOldRef(Vector3 r)
	{
		old_camera_ref = r;
	}

	/// <summary>
	/// Each call moves min_dist and max_dist 1/16 of the way toward 0.7 × the default minimum, or
	/// back up toward the defaults; with a default minimum of 100, a max_dist of 160 falls to
	/// 154.375.
	/// </summary>
	public void ActiveDistControl(bool sp_flag)
	{
		if (sp_flag) {
			const float SP_RATIO = 0.7f;
			//スペシャルスキル時
			float specialMin = DefParam.min_dist * SP_RATIO;
			if (Param.max_dist > specialMin) {
				Param.max_dist -= (Param.max_dist - specialMin) / 16.0f;
			}
			if (Param.min_dist > specialMin) {
				Param.min_dist -= (Param.min_dist - specialMin) / 16.0f;
			}
		} else {
			// 変更前のデフォルト距離まで戻す
			if (Param.min_dist < DefParam.min_dist) {
				Param.min_dist += (DefParam.min_dist - Param.min_dist) * (1.0f / 16.0f);
			}
			if (Param.max_dist < DefParam.max_dist) {
				Param.max_dist += (DefParam.max_dist - Param.max_dist) * (1.0f / 16.0f);
			}
		}

	}

	public void ResetControlHeight()
	{
		control_height = DefParam.height_offset;
	}

	/// <summary>
	/// Leaves use_check_ref and CheckRef untouched, and turns sample_flag on.
	/// </summary>
	public void InitStatus()
	{
		CameraRotFlag = 0;
		RotBackFlag = false;
		RotBackAngle = 0;
		RotBackAfterFrame = 0;
		RotBackDistance = 0;

		DoorPass = 0;
		DoorPassCount = 0;
		DoorPassDist = 0;
		old_avoid_param = false;

		StepCanselFlag = false;
		OffsetOfs = Vector3.zero;
		min_dist_bypass = -1;

        this.SetPadCtrlParam(null);
		
		sampler.Clear();
		sample_height = 0f;
		sample_flag = true;
        userStop = false;
	}

	/// <summary>
	/// Straight-line distance between the target position and target look-at point, height
	/// included.
	/// </summary>
	public override float GetDistance()
	{
		return Vector3.Distance(GetNextRef(), GetNextPos());
	}
	/// <summary>
	/// Keeps the camera's Y and places it horizontally at dist from the target along the current Y
	/// angle.
	/// </summary>
	public override void SetDistance(float dist)
	{
		// 指定距離をキープしたまま移動
		Vector3 rpos = GetNextRef();
		Vector3 ppos = GetNextPos();
		ppos.x = Conversion.sin(GetAngleY()) * dist + rpos.x;
		ppos.z = Conversion.cos(GetAngleY()) * dist + rpos.z;
		SetNextPos(ppos);
	}

    /// <summary>
    /// A null argument restores the default parameters; otherwise the values are copied into the
    /// existing object.
    /// </summary>
    public void SetPadCtrlParam(CCameraPadControlParam arg_param = null)
    {
        if ((bool)arg_param)
        {
            Conversion.memcpy<CCameraPadControlParam>(this.PadCtrlCamParam, arg_param);
        }
        else
        {
            this.PadCtrlCamParam.DefaultParam();
        }
    }
    public void SetPadCtrlParam_roth_analog(float roth_analog)
    {
        this.PadCtrlCamParam.roth_analog = roth_analog;
    }
    public float GetPadCtrlParam_roth_analog()
    {
        return this.PadCtrlCamParam.roth_analog;
    }
    
}//public class CCameraControl : CCamera
