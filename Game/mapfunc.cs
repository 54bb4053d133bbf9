/*
 * Static helpers for function points on a 24-hour clock: tests a time window and measures wrapped
 * time differences, gathers fire and sound sources with their volume and pan into caller arrays,
 * computes light flicker weights, and tests for overshoot when an animation steps.
 */
using UnityEngine;

public static class mapfunc {
	public const int NUM = 64;

	/// <summary>
	/// The window is half-open [st, et). When st &gt; et it wraps midnight, so st = 22 and et = 2
	/// accept 23 and 1 but not 12; st == et accepts any time.
	/// </summary>
	public static bool CheckTime(float now, float st, float et) {
		if (et > st) {
			if (now < st) return false;
			if (now >= et) return false;
		} else if (st > et) {
			if (now >= st) return true;
			if (now < et) return true;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Wraps into [0, 24): for example 50 becomes 2 and -3 becomes 21.
	/// </summary>
	public static float LimitTime(float t) {
		if (t >= 0 && t < 24) return t;
		int a = (int)(t/24);
		t -= a * 24;
		if (t < 0) t += 24;
		return t;
	}
	/// <summary>
	/// Returns the clock distance, never more than 12: SubTime(23, 1) gives 22, which becomes 24 -
	/// 22 = 2, the same as SubTime(1, 23).
	/// </summary>
	public static float SubTime(float t0, float t1) {
		float td = t0 - t1;
		td = LimitTime(td);
		if (td <= 12) return td;
		return 24 - td;
	}

	/// <summary>
	/// Writes entries starting at startIndex and returns how many were added. Fire points use fixed
	/// 10 and 400 distances. Sound points are gathered after their flags are refreshed; type 1
	/// takes two endpoints through the point's matrix times mat. An entry with zero volume is
	/// overwritten by the next source.
	/// </summary>
	public static int GetSeSrcVolPan(ref Matrix4x4 mat, CFuncPointMngr func, CFuncPointCheck chk, int[] se_no, float[] vol, float[] pan, int max_num, int startIndex = 0) {
		int num = startIndex;
		Vector3 sa;

		func.GetStart(FP_TYPE.FIRE);
		CFuncPoint fc;
		while ((fc = func.Get())) {
			if (fc.work_flag == false) continue;
			// The limit is checked before writing, so the arrays need at least max_num slots.
			if (num >= max_num) return num - startIndex;
			if (fc.fire_data.se_no <= 0) continue;
			sa = fc.GetFuncPos();
			mg_calc.mgApplyMatrixW1(out sa, mat, sa);
			snd_mngr.sndGetVolPan(out vol[num], out pan[num], sa, 10, 400);
			if (vol[num] > 0) {
				se_no[num] = fc.fire_data.se_no;
				num ++;
			}
		}
		func.GetEnd();

		// 音のフラグを更新
		int sound_num = func.UpdateFlag(FP_TYPE.SOUND, chk);
		Vector3 sb;
		if (sound_num > 0) {
			func.GetStart(FP_TYPE.SOUND);
			while ((fc = func.Get())) {
				if (fc.work_flag == false) continue;
				if (num >= max_num) return num - startIndex;
				if (fc.sound_data.type == 1) {
					Matrix4x4 mat1;
					fc.GetLWMatrix(out mat1);
					mg_calc.mgMulMatrix(out mat1, mat1, mat);
					mg_calc.mgApplyMatrixW1(out sa, mat1, (Vector3)fc.sound_data.param[0]);
					mg_calc.mgApplyMatrixW1(out sb, mat1, (Vector3)fc.sound_data.param[1]);
					snd_mngr.sndGetVolPan(out vol[num], out pan[num], sa, sb, fc.sound_data.near_dist, fc.sound_data.far_dist);
				} else { //	拡散点クリッピング処理
					sa = fc.GetFuncPos();
					mg_calc.mgApplyMatrixW1(out sa, mat, sa);
					snd_mngr.sndGetVolPan(out vol[num], out pan[num], sa, fc.sound_data.near_dist, fc.sound_data.far_dist);
				}

				if (vol[num] > 0) {
					se_no[num] = fc.sound_data.se_no;
					num ++;
				}
			}
			func.GetEnd();
		}
		
		return num - startIndex;
	}

	/// <summary>
	/// FIRE and FLARE add up to 0.3 to 0.7, scaled by Conversion.rand() / 32767. For LIGHT, RET
	/// follows a sine cycle of b frames; with a = 0.4, b = 60 and now_cnt = 15 the weight is 1 -
	/// 0.2 * 2 = 0.6. REP ramps down from 1 and restarts every b frames. The b &gt; 0 guards avoid
	/// taking a remainder by zero.
	/// </summary>
	public static float GetLightAnimeWeight(CFuncPoint fp, int now_cnt) {
		float a = fp.light_data.anm_ratio;
		int b = (int)fp.light_data.anm_time;
		float c = 1;
		switch (fp.type) {
			case FP_TYPE.FIRE:
			case FP_TYPE.FLARE: return 0.7f + 0.3f * Conversion.rand() / 32767;
			case FP_TYPE.LIGHT:
				switch ((FP_LATYPE)(fp.light_data.anime)) {
					default:
					case FP_LATYPE.NOT: return c;
					case FP_LATYPE.RAND: return (1 - a + a * Conversion.rand() / 32767) * c;
					case FP_LATYPE.RET:
						if (b > 0) {
							int i = now_cnt % b;
							return (1 - 0.5f * a * (1 + Conversion.sinf(i * 6.2831855f / b))) * c;
						}
						return c;
					case FP_LATYPE.REP:
						if (b > 0) {
							int i = now_cnt % b;
							float r = 1;
							return (r - a * i / b) * c;
						}
						return c;
				}
		}

		return 1;
	}

	/// <summary>
	/// Axes with zero add are ignored. Any moving axis that has reached end in its direction of
	/// travel counts as overshoot.
	/// </summary>
	public static bool CheckOver(Vector3 now, Vector3 add, Vector3 end) {
		for (int i = 0; i < 3; ++ i) {
			if (add[i] > 0 && now[i] >= end[i])
				return true;
			else if (add[i] < 0 && now[i] <= end[i])
				return true;
		}
		return false;
	}
};
