/*
 * Animates a map part, piece or named transform from an ANIME function point. AssignFuncAnime
 * binds the point, looks up the optional piece (obj2) and the transform inside it (obj3), copies
 * the target's starting pose onto the point and writes the initial value. Each Step picks an
 * increment from the diff mode, negates it while returning, reads the current value, advances it
 * with the chng mode and writes it back through SetParam as position, rotation, scale or alpha.
 * The now, now_add, ret_flag and stop fields carry state between steps, and CObjAnimeEnv supplies
 * the look target and clock time.
 */
using UnityEngine;

public class CObjAnimeEnv : CppClass {
	public Vector3 look_pos;
	public float time;
	public Matrix4x4 imat;

	public CObjAnimeEnv() {
	}

	public void Init() {
		look_pos = Vector3.zero;
		time = 0;
		imat = Matrix4x4.zero;
	}
};

public class CObjAnime : CppClass {
	/// <summary>
	/// Holds the target transform with its local pose as captured at assignment, so SetParam
	/// applies values on top of that original pose.
	/// </summary>
	public class FrameParam : CppClass {
		public Transform tf;
		public Vector3 pos;
		public Quaternion rot;
		public Vector3 scl;
	}
	public CFuncPoint func;
	public FrameParam frame;
	public CMapPiece piece;
	public CMapParts parts;
	public bool stop;
	public bool ret_flag;
	public Vector3 now;
	public Vector3 now_add;

	public CObjAnime() {
		Initialize();
	}

	public void Initialize() {
		frame = null;
		piece = null;
		parts = null;
		func = null;
		ret_flag = false;
		stop = false;
	}

	/// <summary>
	/// func must already be bound by AssignFuncAnime, because its anime data is read before the
	/// stop check.
	/// </summary>
	public void Step(CObjAnimeEnv env = null) {
		CFuncAnimeData chk = func.anime_data;
		if (stop) return;
		Vector3 temp = now_add;
		Vector3 rnd_add;
		Vector3 tmp_min = Vector3.zero;
		Vector3 tmp_max = Vector3.zero;
		switch (chk.diff) {
			case FP_ADIFF.GAUSS: {
				// The increment is ad scaled by one random factor; PN_GAUSS recentres that factor
				// by subtracting 0.5 and doubling it, so the sign can flip.
				float r = mg_calc.mgRnd();
				mg_calc.mgVu0ScaleVector(out temp, chk.ad, r);
			} break;
			case FP_ADIFF.PN_GAUSS: {
				float r = (mg_calc.mgRnd() - 0.5f) * 2;
				mg_calc.mgVu0ScaleVector(out temp, chk.ad, r);
			} break;
			case FP_ADIFF._1_F: {
					// Builds per-axis bounds between 0 and ad, then falls through to the
					// random-walk step below; for example ad.x = -2 gives bounds [-2, 0].
					for (int i = 0; i < 3; ++i) {
						if (chk.ad[i] > 0) {
							tmp_min[i] = 0;
							tmp_max[i] = chk.ad[i];
						} else {
							tmp_max[i] = 0;
							tmp_min[i] = chk.ad[i];
						}
					}
				} goto case FP_ADIFF.PN_1_F;
			case FP_ADIFF.PN_1_F: {
					// Symmetric bounds [-|ad|, |ad|] apply only to PN_1_F, so the one-sided bounds
					// set by _1_F survive the fall-through.
					if (chk.diff == FP_ADIFF.PN_1_F) {
						for (int i = 0; i < 3; ++i) {
							if (chk.ad[i] > 0) {
								tmp_min[i] = -chk.ad[i];
								tmp_max[i] = chk.ad[i];
							} else {
								tmp_max[i] = -chk.ad[i];
								tmp_min[i] = chk.ad[i];
							}
						}
					}
					// The previous increment drifts by a random fraction of ad and is then
					// clamped: with ad.x = 2, a previous 1.5 and r = 0.5, the result is 2.5,
					// clamped to 2.
					float r = 1 * (mg_calc.mgRnd() - 0.5f) * 2;
					mg_calc.mgVu0ScaleVector(out rnd_add, chk.ad, r);
					mg_calc.mgAddVector(ref temp, rnd_add);
					mg_calc.mgVectorMax(out temp, temp, tmp_min);
					mg_calc.mgVectorMin(out temp, temp, tmp_max);
				} break;
				case FP_ADIFF.FLAT:
				default: {
						temp = chk.ad;
					} break;
		}
		// The increment is stored before negation, so the random walk continues from the same
		// value in either direction.
		now_add = temp;
		if (ret_flag == true) mg_calc.mgVu0ScaleVector(out temp, temp, -1);
		GetParam(out now);
		now = ChangeInTheValue(chk, env, now, temp);
		SetParam(now);
	}

	/// <summary>
	/// Unknown modes return now unchanged. Stepping modes scale add by MOTSPEED_ADJUSTRATE before
	/// applying it.
	/// </summary>
	private Vector3 ChangeInTheValue(CFuncAnimeData data, CObjAnimeEnv env, Vector3 now, Vector3 add) {

		switch (data.chng) {
			default: {
					return now;
				}
			case FP_AMOVE.ADD: {
					return (now + add * GameDeltaFrame.MOTSPEED_ADJUSTRATE());
				}
			// Once any moving axis reaches or passes ed, the value snaps to ed. Each later step
			// passes it again, so the value stays there.
			case FP_AMOVE.ADD_END: {
					now += add * GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					Vector3 end = data.ed;
					return mapfunc.CheckOver(now, add, end) ? end : now;
				}
			case FP_AMOVE.GAUSS: {
					// Ignores now and add and offsets st by ed - st, with each axis scaled by
					// Conversion.rand() / 32767.
					Vector3 block = data.st;
					Vector3 gab = data.ed - block;
					gab.x *= Conversion.rand() / 32767;
					gab.y *= Conversion.rand() / 32767;
					gab.z *= Conversion.rand() / 32767;
					return block + gab;
				}
			// On passing ed the value jumps back to st, which repeats the sweep.
			case FP_AMOVE.ADD_REP: {
					now += add * GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					Vector3 end = data.ed;
					Vector3 st = data.st;
					return mapfunc.CheckOver(now, add, end) ? st : now;
				}
			// Ping-pong: passing ed sets ret_flag, so Step negates later increments, and passing
			// st clears it again. The add used here is already negated, so CheckOver tests the
			// right direction. ADD_RET_END also sets stop, which makes Step return early from then
			// on.
			case FP_AMOVE.ADD_RET:
			case FP_AMOVE.ADD_RET_END: {
					now += add * GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					if (ret_flag == true) {
						Vector3 chk_2 = data.st;
						if (mapfunc.CheckOver(now, add, chk_2) == true) {
							ret_flag = false;
							if (data.chng == FP_AMOVE.ADD_RET_END) stop = true;
							return chk_2;
						}
					} else {
						Vector3 chk_2 = data.ed;
						if (mapfunc.CheckOver(now, add, chk_2) == true) {
							ret_flag = true;
							return chk_2;
						}
					}
					return now;
				}
			case FP_AMOVE.LOOK_AT: {
					// Takes look_pos into the target's local space: the part's matrix, the piece's
					// matrix with its rotation zeroed when a frame is bound, or a simple offset
					// from the part when there is no piece. It then takes yaw from x and z and
					// pitch from the height over horizontal distance, and clamps each axis to [st,
					// ed]. For example p = (1, 0, 1) gives yaw 45 and pitch 0.
					if (data.type == FP_ATYPE.ROT && env && parts) {
						Vector3 p;
						p = env.look_pos;
						if (piece) {
							Matrix4x4 tmp_mat;
							if (!frame)
								parts.GetLWMatrix(out tmp_mat);
							else {
								piece.SetReference(parts);
								piece.SetRotation(0, 0, 0);
								piece.GetLWMatrix(out tmp_mat);
								piece.DeleteReference();
							}
							Matrix4x4 imat = tmp_mat.inverse;
							mg_calc.mgApplyMatrixW1(out p, imat, p);
						} else {
							p -= parts.GetPosition();
						}
						// look_at x neck
						now.y = Conversion.atan2f(p[0], p[2]) * (180 / 3.1415927f);
						float q = Conversion.sqrtf(p[0] * p[0] + p[2] * p[2]);
						now.x = -Conversion.atan2f(p[1], q) * (360 / (2 * 3.1415927f));
						now.z = 0;
						Vector3 st_ly = data.st;
						Vector3 ed_ly = data.ed;
						for (int i = 0; i < 3; ++i) {
							if (now[i] <= st_ly[i]) now[i] = st_ly[i];
							if (now[i] > ed_ly[i]) now[i] = ed_ly[i];
						}
					}
					return now;
				}
			case FP_AMOVE.CLOCK_LONG: {
					// One full turn for each unit of env.time, negated; CLOCK_SHORT turns once
					// every 12 units, so time 3 gives -90.
					if (env)
						now.y = - env.time * 360;
					return now;
				}
			case FP_AMOVE.CLOCK_SHORT: {
					if (env)
						now.y = - env.time / 12 * 360;
					return now;
				}
			case FP_AMOVE.TIME_CHG: {
					float rate;
					// The value is fully at ed inside the window [ad[0], ad[1]) and fades over
					// ad[2] hours on each side. For example with ad = (18, 6, 1) at time 17.5, dt0
					// is 0.5, so rate is 0.5 and the result lies halfway between st and ed.
					if (!env || mapfunc.CheckTime(env.time, data.ad[0], data.ad[1]) == true) rate = 1;
					else {
						float add_time = data.ad[2];
						rate = 0;
						if (add_time > 0) {
							float dt0 = mapfunc.SubTime(data.ad[0], env.time);
							float dt1 = mapfunc.SubTime(env.time, data.ad[1]);
							if (dt0 >= 0 && dt0 <= add_time) rate = 1 - dt0/add_time;
							if (dt1 >= 0 && dt1 <= add_time) rate = 1 - dt1/add_time;
						}
					}
					Vector3 s = data.st;
					now = (data.ed - s) * rate + s;
					return now;
				}
			case FP_AMOVE.LIMIT: {
					// Accumulates and clamps to the box [st, ed]; AssignFuncAnime starts this mode
					// at the midpoint.
					now += add * GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					mg_calc.mgVectorMax(out now, now, data.st);
					mg_calc.mgVectorMin(out now, now, data.ed);
					return now;
				}
		}
	}

	/// <summary>
	/// x_only turns the value into a uniform one taken from x. A bound transform takes priority
	/// over the piece, and the piece over the part; with none of them the value is only stored.
	/// </summary>
	public void SetParam(Vector3 vo) {
		CFuncAnimeData param = func.anime_data;

		now = vo;

		if(param.x_only) {
			now[1] = now[0];
			now[2] = now[0];
		}

		CObjectFrame obj_frame = piece;
		if (!obj_frame) obj_frame = parts;
		if (!obj_frame && !frame) {
			return;
		}

		switch (param.type) {
			case FP_ATYPE.MOVE: {
				// A nonzero local adds the value to the pose captured onto the function point.
				// Otherwise the frame branch adds the transform's original position after unit
				// conversion.
				if(param.local!=0) {
					Vector3 tmpvec;
					tmpvec = func.GetPosition();
					mg_calc.mgAddVector(ref tmpvec, now);
					if (frame) {
						frame.tf.localPosition = Conversion.DQ8ToUnityPos(tmpvec);
					} else {
						obj_frame.SetPosition(tmpvec);
					}
				} else {
					if (frame) {
						frame.tf.localPosition = Conversion.DQ8ToUnityPos(now) + frame.pos;
					} else {
						obj_frame.SetPosition(now);
					}
				}
			}	break;
		case FP_ATYPE.ROT: {
				// The C# remainder keeps the sign, so -370 becomes -10. On a transform, y and z
				// are negated and the result is composed onto the original rotation in Z, Y, X
				// order; a piece or part takes radians.
				now[0] %= 360;
				now[1] %= 360;
				now[2] %= 360;
				Vector3 dest = now;
				if (frame) {
					dest.y = -dest.y;
					dest.z = -dest.z;
					frame.tf.localRotation = Quaternion.AngleAxis(dest.z, Vector3.forward) * Quaternion.AngleAxis(dest.y, Vector3.up) * Quaternion.AngleAxis(dest.x, Vector3.right) * frame.rot;
				} else {
					obj_frame.SetRotation(dest * (3.1415927f / 180.0f));
				}
			}	break;
			case FP_ATYPE.SCALE: {
				if (frame) {
					frame.tf.localScale = new Vector3(now.x * frame.scl.x, now.y * frame.scl.y, now.z * frame.scl.z);
				} else {
					obj_frame.SetScale(now);
				}
			}	break;
			case FP_ATYPE.AMBIENT: {
				Debug.Assert(frame);
			}	break;
			// Alpha is applied only to a piece or part, never to a bound transform.
			case FP_ATYPE.ALPHA: {
				if (!frame) {
					obj_frame.SetObjAlpha(now[0]);
				}
			}	break;
		}
	}
	
	/// <summary>
	/// Mirrors SetParam's x_only rule, so Step reads the same uniform value that it wrote.
	/// </summary>
	public void GetParam(out Vector3 p)
	{
		CFuncAnimeData param = func.anime_data;

		p = now;

		if (param.x_only) {
			p.y = p.x;
			p.z = p.x;
		}
	}

	/// <summary>
	/// Returns false, changing nothing, unless the point is ANIME and a part is given. A lookup
	/// that names a piece or transform but finds none is logged, and binding continues with
	/// whatever was found.
	/// </summary>
	public bool AssignFuncAnime(CFuncPoint fc, CMapParts pts) {
		if (fc.type != FP_TYPE.ANIME) return false;
		if (!pts) return false;
		Initialize();
		func = fc;
		string obj2 = fc.anime_data.obj2;
		string obj3 = fc.anime_data.obj3;
		CMapPiece ppi = null;
		Transform ptf = null;
		if (obj2 != null && obj2.Length > 0 && pts) {
			ppi = pts.SearchPiece(obj2);
		}
		if (obj3 != null && obj3.Length > 0 && ppi) {
			ptf = Utility.FindTransform(ppi.unityNode, obj3);
		}
		if ((obj2 != null && obj2.Length > 0 && !ppi) || (obj3 != null && obj3.Length > 0 && !ptf)) {
			DebugDefs.MapLog("\"" + pts.GetName() + "\" > \"" + obj2 + "\" > \"" + obj3 + "\" : " + (bool)ppi + " : " + (bool)ptf);
		}
		Vector3 pos = Vector3.zero, rot = Vector3.zero, scl = Vector3.zero;
		if (ptf != null) {
			frame = new FrameParam();
			frame.tf = ptf;
			frame.pos = ptf.localPosition;
			frame.rot = ptf.localRotation;
			frame.scl = ptf.localScale;
		}
		piece = ppi;
		parts = pts;

		// Records the target's starting pose on the function point, converted to DQ8 units for
		// transforms; local MOVE offsets from this pose.
		if (frame) {
			pos = Conversion.ToDQ8Pos(frame.pos);
			rot = Conversion.ToDQ8Rot(frame.rot.eulerAngles);
			scl = frame.scl;
		} else {
			CObjectFrameBase obj = piece;
			if (!obj) obj = parts;
			if (obj) {
				pos = obj.GetPosition();
				rot = obj.GetRotation();
				scl = obj.GetScale();
			}
		}
		func.SetPosition(pos);
		func.SetRotation(rot);
		func.SetScale(scl);

		Vector3 stmp = func.anime_data.st;
		// LIMIT starts at the centre of its box: st = (0, 0, 0) and ed = (0, 90, 0) give (0, 45,
		// 0).
		if (func.anime_data.chng == FP_AMOVE.LIMIT) {
			mg_calc.mgVu0AddVector(out stmp, func.anime_data.st, func.anime_data.ed);
			mg_calc.mgVu0ScaleVector(out stmp, stmp, 0.5f);
		}
		// Zeroing the stored increment makes a random walk start from no motion.
		mg_calc.mgZeroVector(out now_add);
		SetParam(stmp);
		return true;
	}
};
