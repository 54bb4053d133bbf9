/*
 * Holds the table of camera script command handlers and the handlers themselves. Each handler
 * takes one script entry (SEN_CMR_SEQ) and the camera sequence state (CSceneCmrSeq), updates that
 * state, and returns SRC_NEXT, SRC_SUSPEND or SRC_KEEP_RET. mFunc lists the handlers in SCMRSID
 * order, so a command id selects its handler. Timed commands keep their progress in counters on
 * the state object (mPrCnt for position and reference work, mAhdCnt for angle/height/distance
 * work, plus fade, quake and character counters); they do their setup while the counter is zero
 * and normally set it back to zero when they return SRC_NEXT. The camera is held both as
 * mNowPos/mNowRef and as angle, height and distance around mNowRef, and most Set commands rebuild
 * one form from the other. Moves leave per-frame steps in mSlowPos, mSlowRef and mSlowAhd, which
 * the slowing commands then decay frame by frame.
 */
using UnityEngine;

/*----------------------------------------------------------
public class CSceneCmrSeqFunc
説明: CSceneCmrSeqクラスで使用する関数群
----------------------------------------------------------*/
public class CSceneCmrSeqFunc
{

	// SCRIPT_CAMERAFUNCの処理の戻り値.
	public const int SRC_NEXT = 0;		// 次へ.
	/// <summary>
	/// Handlers return SRC_SUSPEND while their counter-driven work is unfinished and SRC_NEXT once
	/// it is done. SRC_KEEP_RET comes only from scsPRReturn and scsAHDReturn.
	/// </summary>
	public const int SRC_SUSPEND = 1;	// 保留.
	public const int SRC_KEEP_RET = 2;	// 前に戻る.
	public const int SRC_MAX = 3;

	// CMRSSCMの定義.
	public const int CMRSSCM_WORLD = 0;		// 絶対座標で移動する.
	public const int CMRSSCM_LOCAL = 1;		// 現在のリファレンスからの相対座標で移動する.
	public const int CMRSSCM_LOCAL2 = 2;	// 現在のカメラ基準のローカル座標で移動する.
	public const int CMRSSCM_CAMREF = 3;
	
	// cmrtypeの定義.
	public const int CMTYPE_AS = 0;			// 加速/減速.
	/// <summary>
	/// Values of seq.iparam2 for the *2 moves. AS ramps speed up, runs at constant speed, then
	/// ramps down. ACC only ramps up. SLOW starts at full step and only ramps down.
	/// </summary>
	public const int CMTYPE_ACC = 1;		// 加速.
	public const int CMTYPE_SLOW = 2;		// 減速.

	// CMRSCRIPTIDの定義.
	public enum SCMRSID {
		/// <summary>
		/// Each value equals the index of its handler in mFunc, so the order of this enum and of
		/// the table must change together.
		/// </summary>
		SCMRSID_NON_FUNC = 0,		// No Function!!
		SCMRSID_PRDELAY,			// Parallel Delay.
		SCMRSID_SET_POS,			// set Camera Position.
		SCMRSID_SET_REF,			// set Reference.
		SCMRSID_MOVE,				// move Position & Reference.
		SCMRSID_MOVE2,				// move2 Position & Reference.
		SCMRSID_MOVE_REF,			// move Reference.
		SCMRSID_MOVE_POS,			// move Position.
		SCMRSID_INIT_PAS,			// initialize PathAnimationSequence.
		SCMRSID_SET_PAS_FRM,		// set AnimationSquence's frame.
		SCMRSID_ADD_PAS,			// add PathAnimationSequence.
		SCMRSID_START_PAS,			// start PathAnimationSequence.
		SCMRSID_PR_SLOW,			// parallel slowing.
		SCMRSID_PR_KEEP,			// parallel keep return.
		SCMRSID_PR_RETURN,			// parallel return.
		SCMRSID_AHDDELAY,			// AHD angle Height Dist Delay.
		SCMRSID_SET_ANGLE,			// set Angle.
		SCMRSID_SET_HEIGHT,			// set Height.
		SCMRSID_SET_DIST,			// set Distance.
		SCMRSID_SET_AHD,			// set AHD angle Height Dist
		SCMRSID_MOVE_AHD,			// move AHD.
		SCMRSID_MOVE_AHD2,			// move AHD2.
		SCMRSID_SET_SYNC_OBJ,		// set synchro object.
		SCMRSID_RELEASE_SYNC_OBJ,	// release synchro object.
		SCMRSID_AHD_SLOWING,		// funcAddAngleHeightDist->slowing.
		SCMRSID_AHD_KEEP,			// funcAddAngleHeightDist->keep,return.
		SCMRSID_AHD_RETURN,			// funcAddAngleHeightDist->return.
		SCMRSID_FASE_DELAY,			// FadeDelay.
		SCMRSID_FASE_INIT,			// Fade Init.
		SCMRSID_FASE_IN,			// Fade in.
		SCMRSID_FASE_OUT,			// Fade out.
		SCMRSID_QUAKE_DELAY,		// Quake Delay.
		SCMRSID_QUAKE,				// Quake.
		SCMRSID_QUAKE2,				// Quake2.
		SCMRSID_ANXIETY,			// Anxiety.
		SCMRSID_CHARA_DELAY,		// Chara Delay.
		SCMRSID_CHARA_ATTACH,		// Chara Attach.
		SCMRSID_MOVE_REF2,			// move Reference.
		SCMRSID_MOVE_POS2,			// move Position.
		SCMRSID_MAX
	}

	// カメラスクリプト関数のテーブル.
	public SCRIPT_CAMERAFUNC[] mFunc;

	/// <summary>
	/// The table has one more entry than SCMRSID_MOVE_POS2's value, so index SCMRSID_MAX also lands
	/// on scsDummy.
	/// </summary>
	public CSceneCmrSeqFunc()
	{
		mFunc = new SCRIPT_CAMERAFUNC[] {
		scsDummy,			// No Functions.
		scsPRDelay,			// Parallel Delay.
		scsSetPos,			// set Camera Position.
		scsSetRef,			// set Reference.
		scsMove,			// move Position & Reference.
		scsMove2,			// move2 Position & Reference.
		scsMoveRef,			// move Reference.
		scsMovePos,			// move Position.
		scsInitPas,			// initialize PathAnimationSequence.
		scsSetPasFrm,		// set AnimationSquence's frame.
		scsAddPas,			// add PathAnimationSequence.
		scsStartPas,		// start PathAnimationSequence.
		scsPRSlowing,		// parallel slowing.
		scsPRKeep,			// parallel keep return.
		scsPRReturn,		// parallel return.
		scsAHDDelay,		// AHD angle Height Dist Delay.
		scsSetAngle,		// set Angle.
		scsSetHeight,		// set Height.
		scsSetDist,			// set Distance.
		scsSetAHD,			// set AHD angle Height Dist
		scsMoveAHD,			// move AHD.
		scsMoveAHD2,		// move AHD2.
		scsSetSyncObj,		// set synchro object.
		scsReleaseSyncObj,	// release synchro object.
		scsAHDSlowing,		// funcAddAngleHeightDist->slowing.
		scsAHDKeep,			// funcAddAngleHeightDist->keep,return.
		scsAHDReturn,		// funcAddAngleHeightDist->return.
		scsFadeDelay,		// FadeDelay.
		scsFadeInit,		// Fade Init.
		scsFadeIn,			// Fade in.
		scsFadeOut,			// Fade out.
		scsQuakeDelay,		// Quake Delay.
		scsQuake,			// Quake.
		scsQuake2,			// Quake.
		scsAnxiety,			// Anxiety.
		scsCharaDelay,		// Chara Delay.
		scsCharaAttach,		// Chara Attach.
		scsMoveRef2,		// move Reference.
		scsMovePos2,		// move Position.
		scsDummy			// No Functions.
		};
	}

	//--------------------------------------------------------------------------------
	//	更新・描画部.
	//--------------------------------------------------------------------------------
	// vector3不要関数群
	protected void AddVector(ref Vector3 ans, Vector3 src, Vector3 plus)
	{
		// Vector3 is a struct and src is passed by value, so callers may pass the same field as
		// ans and src (as in AddVector(ref a, a, b)) and still get the right sum.
		ans = src + plus;	// x,y,z それぞれのスカラーに加算する.
	}

	protected void SubVector(ref Vector3 ans, Vector3 src, Vector3 sub)
	{
		ans = src - sub;	// x,y,z それぞれのスカラーに減算する.
	}

	protected void NormalizeVector(ref Vector3 nor, Vector3 src)
	{
		// Unity's normalized returns the zero vector for a zero or near-zero input, so a zero
		// direction stays zero instead of producing NaN.
		nor = src.normalized;
	}
	
	protected void MulVector(ref Vector3 ans, Vector3 src, float mul)
	{
		ans = src * mul;	// x,y,z それぞれのスカラーに乗算する.
	}

	protected void MulVector(ref Vector4 ans , Vector4 src , float mul)
	{
		ans = src * mul;	// x,y,z それぞれのスカラーに乗算する.		
	}

	protected void DivVector(ref Vector3 ans, Vector3 src, float div)
	{
		// Callers pass int frame counts here; they are converted to float, so a divisor of 0 gives
		// infinite or NaN components rather than an exception.
		ans = src / div;	// x,y,z それぞれのスカラーに除算する.	
	}

	protected float DistVector(Vector3 src, Vector3 dest)
	{
		return Vector3.Distance(src , dest);	// 二点間の距離を求める.	
	}

	//--------------------------------------------------------------------------------
	//	プリミティブコマンド群.
	//--------------------------------------------------------------------------------
	// Parallel Delay.
	public int scsPRDelay(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// The call where the counter reaches iparam is the one that advances. With iparam 3, the
		// calls at counts 0, 1 and 2 suspend and the fourth call returns SRC_NEXT. With iparam 0
		// or less, the first call advances at once.
		if (scs.mPrCnt >= seq.iparam) {
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}

	// SCRIPT_CAMERAFUNC Position,Referenceをセットする.
	public int scsSetPos(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Only the position is replaced. Angle, height and distance are then derived again so
		// later AHD commands start from the new position.
		scs.mNowPos = seq.pos;
		
		Vector3 v = new Vector3();
		SubVector(ref v, scs.mNowRef, scs.mNowPos);				// 系からPositionへの方向ベクトルを算出.
		Vector3 v3 = new Vector3(v[0], 0.0f, v[2]);				// XZ平面での方向ベクトルを算出.
		NormalizeVector(ref v3, v3);							// 正規化.

		// v is ref minus pos, so negating it gives pos minus ref. The angle is therefore atan2(dx,
		// dz), which matches the x = dist*sin(angle), z = dist*cos(angle) form used by the AHD
		// commands. Example: pos (1,0,0) with ref at the origin gives atan2(1,0) = π/2, and
		// sin(π/2)*1 rebuilds x = 1.
		scs.mNowAngle = Mathf.Atan2(-v3[0], -v3[2]);			// 角度を求める.

		scs.mNowHeight = scs.mNowPos[1] - scs.mNowRef[1];		// 注視点から位置までの高さを算出.

		// Distance is measured in the XZ plane only (both y values are zeroed), so height and
		// distance stay independent components.
		Vector3 now, nowRef;
		now = scs.mNowPos;
		now[1] = 0.0f;
		nowRef = scs.mNowRef;
		nowRef[1] = 0.0f;
		scs.mNowDist = DistVector(now, nowRef);	// 距離を算出.

		return(SRC_NEXT);
	}

	// SCRIPT_CAMERAFUNC Referenceをセットする.
	public int scsSetRef(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Same derivation as scsSetPos, but the reference moves and the position stays. The angle,
		// height and distance now describe the old position seen from the new reference.
		scs.mNowRef = seq.refer;
		
		Vector3 v = new Vector3();
		SubVector(ref v, scs.mNowRef, scs.mNowPos);				// 系からPositionへの方向ベクトルを算出.
		Vector3 v3 = new Vector3(v[0], 0.0f, v[2]);				// XZ平面での方向ベクトルを算出.
		NormalizeVector(ref v3, v3);							// 正規化.

		scs.mNowAngle = Mathf.Atan2(-v3[0], -v3[2]);			// 角度を求める.

		scs.mNowHeight = scs.mNowPos[1] - scs.mNowRef[1];		// 注視点から位置までの高さを算出.

		Vector3 now, nowRef;
		now = scs.mNowPos;
		now[1] = 0.0f;
		nowRef = scs.mNowRef;
		nowRef[1] = 0.0f;
		scs.mNowDist = DistVector(now, nowRef);	// 距離を算出.

		return(SRC_NEXT);
	}

	// AHD angle Height Dist Delay.
	public int scsAHDDelay(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Same wait pattern as scsPRDelay, but on mAhdCnt, so it waits on the
		// angle/height/distance track without touching the position counter.
		if (scs.mAhdCnt >= seq.iparam) {
			scs.mAhdCnt = 0;
			return(SRC_NEXT);
		}
		else {
			scs.mAhdCnt++;
			return(SRC_SUSPEND);
		}
	}

	// set Angle.
	public int scsSetAngle(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// The distance and height stay as they are. Only x and z are placed on the circle of
		// radius mNowDist around the reference at the given angle.
		scs.mNowPos[0] = scs.mNowDist * Mathf.Sin(seq.param) + scs.mNowRef[0];		// 位置を再計算
		scs.mNowPos[2] = scs.mNowDist * Mathf.Cos(seq.param) + scs.mNowRef[2];		// 位置を再計算
		scs.mNowAngle = seq.param;													// 角度をセット
		
		return(SRC_NEXT);
	}

	// set Height.
	public int scsSetHeight(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Height is an offset from the reference's y, so mNowPos.y becomes ref.y + param.
		scs.mNowPos[1] = seq.param + scs.mNowRef[1];		// 位置を再計算
		scs.mNowHeight = seq.param;							// 高さをセット	
				
		return(SRC_NEXT);
	}

	// set Distance.
	public int scsSetDist(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Keeps the current angle and moves the position along it to the new radius. A negative
		// param puts the camera on the opposite side of the reference.
		scs.mNowPos[0] = seq.param * Mathf.Sin(scs.mNowAngle) + scs.mNowRef[0];		// 位置を再計算
		scs.mNowPos[2] = seq.param * Mathf.Cos(scs.mNowAngle) + scs.mNowRef[2];		// 位置を再計算
		scs.mNowDist = seq.param;													// 距離をセット

		return(SRC_NEXT);
	}
	
	// set AHD angle Height Dist.
	public int scsSetAHD(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// While an object is being followed, only the mSync* values change and mNowPos is not
		// recomputed here. seq.pos carries angle, height and distance in x, y and z.
		if (scs.mSyncFlg) {
			scs.mSyncAngle = seq.pos[0];		// 角度をセット.
			scs.mSyncHeight = seq.pos[1];		// 高さをセット.
			scs.mSyncDist = seq.pos[2];			// 距離をセット.
		}
		else {
			// 角度から位置を再計算.
			scs.mNowPos[0] = (seq.pos[2] * Mathf.Sin(seq.pos[0])) + scs.mNowRef[0];
			// 高さから位置を再計算.
			scs.mNowPos[1] = seq.pos[1] + scs.mNowRef[1];
			// 角度から位置を再計算.
			scs.mNowPos[2] = (seq.pos[2] * Mathf.Cos(seq.pos[0])) + scs.mNowRef[2];
			// 角度・高さ・距離をセット.
			scs.mNowAngle = seq.pos[0];
			scs.mNowHeight = seq.pos[1];
			scs.mNowDist = seq.pos[2];
		}
				
		return(SRC_NEXT);
	}

	// SCRIPT_CAMERAFUNC Position,Referenceを移動する.
	public int scsMove(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Linear move of both position and reference over iparam frames. The final call copies the
		// targets exactly, so rounding in the per-frame steps does not remain. With iparam 0 or
		// less, the first call jumps straight to the targets and no division happens.
		if (scs.mPrCnt >= seq.iparam) {
			scs.mNowPos = seq.pos;			// セットした座標を代入する.
			scs.mNowRef = seq.refer;		// セットした座標を代入する.
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			// The first call only computes the steps and does not move. With iparam 4, counts 1 to
			// 3 each add a quarter, and the call at count 4 snaps to the target, so the move takes
			// iparam + 1 calls.
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.pos, scs.mNowPos);		// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOnePos, v, seq.iparam);	// 差分をフレーム数で割る.
				SubVector(ref v, seq.refer, scs.mNowRef);	// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOneRef, v, seq.iparam);	// 差分をフレーム数で割る.
				// The steps are copied because scsPRSlowing later scales mSlowPos/mSlowRef in
				// place, while mOnePos/mOneRef must stay fixed for this move.
				scs.mSlowPos = scs.mOnePos;					// 減速用にも差分を取る(現在値が変わってしまうため).
				scs.mSlowRef = scs.mOneRef;					// 減速用にも差分を取る(現在値が変わってしまうため).
			}
			else {
				AddVector(ref scs.mNowPos, scs.mNowPos, scs.mOnePos);	// scs.mNowPosにscs.mOnePosを加算する.
				AddVector(ref scs.mNowRef, scs.mNowRef, scs.mOneRef);	// scs.mNowRefにscs.mOneRefを加算する.
			}
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}

	// SCRIPT_CAMERAFUNC Position,Referenceを移動する.
	public int scsMove2(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// asFrame extends the run past iparam: by the full ramp length for AS and by half of it
		// otherwise. It is read from scs.mAsFrame before the first call recomputes it, so the end
		// test on the first call uses whatever value the previous command left.
		int asFrame;
		// 加減速になるかどうか.
		if (seq.iparam2 == 0) {
			asFrame = scs.mAsFrame;
		}else {
			asFrame = scs.mAsFrame / 2;
		}

		// カウンタが指定回数を超えたら終了.
		if (scs.mPrCnt >= seq.iparam + asFrame) {
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			// 初回起動時
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.pos, scs.mNowPos);			// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOnePos, v, seq.iparam);		// 差分をフレーム数で割る.
				SubVector(ref v, seq.refer, scs.mNowRef);		// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOneRef, v, seq.iparam);		// 差分をフレーム数で割る.
				// The ramp length is a fraction of the move. For example, iparam 10 and param3 0.2
				// give mAsFrame 2. The cast truncates, so a product below 1 gives 0.
				scs.mAsFrame = (int) (seq.iparam * seq.param3);	// 減速開始フレーム数.
				scs.mVeloPos = scs.mOnePos;						// 速度加速度を求めるのに使用する.
				scs.mVeloRef = scs.mOneRef;						// 速度加速度を求めるのに使用する.
				// mVeloPos is the speed change per frame, so speed grows from one step to the full
				// step over mAsFrame frames. With mAsFrame 0, this division yields infinite or NaN
				// components.
				DivVector(ref scs.mVeloPos, scs.mVeloPos, scs.mAsFrame);		// 速度加速度を求める.
				DivVector(ref scs.mVeloRef, scs.mVeloRef, scs.mAsFrame);		// 速度加速度を求める.

				// as:加減速.acc:加速slow:減速.
				if (seq.iparam2 != CMTYPE_SLOW) {
					// AS and ACC start from the small speed and build up. SLOW starts at the full
					// per-frame step and only decreases.
					scs.mStPos = scs.mVeloPos;					// 速度加速度を差分に代入する.
					scs.mStRef = scs.mVeloRef;
				}
				else {
					scs.mStPos = scs.mOnePos;					// 差分を差分に代入する.
					scs.mStRef = scs.mOneRef;
				}
			}
			else {
				// 等速・減速処理部.
				bool isDone = false;
				// Ramp-up: the speed mStPos grows by mVeloPos, and the position moves by that
				// speed. With mAsFrame 2, the speed at count 1 becomes two velocity steps, which
				// is the full step.
				if (scs.mPrCnt < scs.mAsFrame) {
					if (seq.iparam2 == CMTYPE_AS || seq.iparam2 == CMTYPE_ACC) {
						// as:加減速.acc:加速.
						AddVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);		// scs.mStPosにscs.mVeloPosを加算する.
						AddVector(ref scs.mStRef, scs.mStRef, scs.mVeloRef);		// scs.mStRefにscs.mVeloRefを加算する.
						AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);		// scs.mNowPosにscs.mStPosを加算する.
						AddVector(ref scs.mNowRef, scs.mNowRef, scs.mStRef);		// scs.mNowRefにscs.mStRefを加算する.
						isDone = true;

					}
				}
				// Ramp-down: SLOW begins half a ramp before iparam, and AS begins at iparam. The
				// second test uses 0 for CMTYPE_AS. Both this block and the ramp-up block can run
				// in the same call. There is no final snap, so the end point is the sum of the
				// steps applied.
				if ((seq.iparam2 == CMTYPE_SLOW && scs.mPrCnt >= (seq.iparam - (scs.mAsFrame / 2))) ||
					(seq.iparam2 == 0 && scs.mPrCnt >= seq.iparam)) {
					// as:加減速.slow:減速.
					SubVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosからscs.mVeloPosを減算する.
					SubVector(ref scs.mStRef, scs.mStRef, scs.mVeloRef);	// scs.mStRefからscs.mVeloRefを減算する.
					AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);	// scs.mNowPosにscs.mStPosを加算する.
					AddVector(ref scs.mNowRef, scs.mNowRef, scs.mStRef);	// scs.mNowRefにscs.mStRefを加算する.
					isDone = true;
				}
				// Constant-speed phase: used only when neither ramp block moved the camera on this
				// call.
				if (!isDone) {
					AddVector(ref scs.mNowPos, scs.mNowPos, scs.mOnePos);	// scs.mNowPosにscs.mOnePosを加算する.
					AddVector(ref scs.mNowRef, scs.mNowRef, scs.mOneRef);	// scs.mNowRefにscs.mOneRefを加算する.
				}
			}
			
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}

	// SCRIPT_CAMERAFUNC Referenceを移動する.
	public int scsMoveRef(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Reference-only form of scsMove. It does not fill mSlowRef, so a later scsPRSlowing uses
		// whatever mSlowRef holds from earlier.
		if (scs.mPrCnt >= seq.iparam) {
			scs.mNowRef = seq.refer;		// セットした座標を代入する.
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.refer, scs.mNowRef);		// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOneRef, v, seq.iparam);		// 差分をフレーム数で割る.
			}
			else {
				AddVector(ref scs.mNowRef, scs.mNowRef, scs.mOneRef);	// scs.mNowRefにscs.mOneRefを加算する.
			}
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// SCRIPT_CAMERAFUNC Referenceを移動する.
	public int scsMoveRef2(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Reference-only form of scsMove2, using the same mAsFrame, mVeloRef and mStRef fields.
		// The ramp-down test compares with CMTYPE_AS, which has the same value as the 0 used in
		// scsMove2.
		int asFrame;
		// 加減速になるかどうか.
		if (seq.iparam2 == 0) {
			asFrame = scs.mAsFrame;
		} else {
			asFrame = scs.mAsFrame / 2;
		}

		// カウンタが指定回数を超えたら終了.
		if (scs.mPrCnt >= seq.iparam + asFrame) {
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		} else {
			// 初回起動時
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.refer, scs.mNowRef);				// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOneRef, v, seq.iparam);				// 差分をフレーム数で割る.
				scs.mAsFrame = (int) (seq.iparam * seq.param3);			// 減速開始フレーム数.
				scs.mVeloRef = scs.mOneRef;								// 速度加速度を求めるのに使用する.
				DivVector(ref scs.mVeloRef, scs.mVeloRef, scs.mAsFrame);// 速度加速度を求める.

				// as:加減速.acc:加速slow:減速.
				if (seq.iparam2 != CMTYPE_SLOW) {
					scs.mStRef = scs.mVeloRef;				// 速度加速度を差分に代入する.
				} else {
					scs.mStRef = scs.mOneRef;				// 差分を差分に代入する.
				}
			}
			else {
				// 等速・減速処理部.
				bool isDone = false;
				if (scs.mPrCnt < scs.mAsFrame) {
					if (seq.iparam2 == CMTYPE_AS || seq.iparam2 == CMTYPE_ACC) {
						// as:加減速.acc:加速.
						AddVector(ref scs.mStRef, scs.mStRef, scs.mVeloRef);	// scs.mStRefにscs.mVeloRefを加算する.
						AddVector(ref scs.mNowRef, scs.mNowRef, scs.mStRef);	// scs.mNowRefにscs.mStRefを加算する.
						isDone = true;
					}
				}
				if ((seq.iparam2 == CMTYPE_SLOW && scs.mPrCnt >= seq.iparam - (scs.mAsFrame / 2)) ||
					(seq.iparam2 == CMTYPE_AS && scs.mPrCnt >= seq.iparam)) {
					// as:加減速.slow:減速.
					SubVector(ref scs.mStRef, scs.mStRef, scs.mVeloRef);	// scs.mStRefからscs.mVeloRefを減算する.
					AddVector(ref scs.mNowRef, scs.mNowRef, scs.mStRef);	// scs.mNowRefにscs.mStRefを加算する.
					isDone = true;
				}
				if (!isDone) {
					AddVector(ref scs.mNowRef, scs.mNowRef, scs.mOneRef);	// scs.mNowRefにscs.mOneRefを加算する.
				}
			}
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// SCRIPT_CAMERAFUNC Positionを移動する.
	public int scsMovePos(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Position-only form of scsMove. The reference stays, and mSlowPos is not refreshed.
		if (scs.mPrCnt >= seq.iparam) {
			scs.mNowPos = seq.pos;			// 目的の座標を代入する.
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.pos, scs.mNowPos);		// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOnePos, v, seq.iparam);	// 差分をフレーム数で割る.
			}
			else {
				AddVector(ref scs.mNowPos, scs.mNowPos, scs.mOnePos);	// scs.mNowPosにscs.mOnePosを加算する.
			}
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// SCRIPT_CAMERAFUNC Positionを移動する.
	public int scsMovePos2(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Position-only form of scsMove2, sharing mAsFrame, mVeloPos and mStPos with it.
		int asFrame;
		// 加減速になるかどうか.
		if (seq.iparam2 == 0) {
			asFrame = scs.mAsFrame;
		}else {
			asFrame = scs.mAsFrame / 2;
		}

		//カウンタが指定回数を超えたら終了.
		if (scs.mPrCnt >= seq.iparam + asFrame) {
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			//初回起動時
			if (scs.mPrCnt <= 0) {
				Vector3 v = new Vector3();
				SubVector(ref v, seq.pos, scs.mNowPos);					// 目的の座標と現在の座標から差分を算出.
				DivVector(ref scs.mOnePos, v, seq.iparam);				// 差分をフレーム数で割る.
				scs.mAsFrame = (int) (seq.iparam * seq.param3);			// 減速開始フレーム数.
				scs.mVeloPos = scs.mOnePos;								// 速度加速度を求めるのに使用する.
				DivVector(ref scs.mVeloPos, scs.mVeloPos, scs.mAsFrame);// 速度加速度を求める.

				//as:加減速.acc:加速slow:減速.
				if (seq.iparam2 != CMTYPE_SLOW) {
					scs.mStPos = scs.mVeloPos;				// 速度加速度を差分に代入する.
				} else {
					scs.mStPos = scs.mOnePos;				// 差分を差分に代入する.
				}
			}
			else {
				//等速・減速処理部.
				bool isDone = false;
				if (scs.mPrCnt < scs.mAsFrame) {
					// as:加減速.acc:加速.
					if (seq.iparam2 == CMTYPE_AS || seq.iparam2 == CMTYPE_ACC) {
						AddVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosにscs.mVeloPosを加算する.
						AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);	// scs.mNowPosにscs.mStPosを加算する.
						isDone = true;
					}
				}
				if ((seq.iparam2 == CMTYPE_SLOW && scs.mPrCnt >= seq.iparam - scs.mAsFrame / 2) ||
					(seq.iparam2 == CMTYPE_AS && scs.mPrCnt >= seq.iparam)) {
					//as:加減速.slow:減速.
					SubVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosからscs.mVeloPosを減算する.
					AddVector(ref scs.mNowPos, scs.mNowPos, scs.mStPos);	// scs.mNowPosにscs.mStPosを加算する.
					isDone = true;
				}
				if (!isDone) {
					AddVector(ref scs.mNowPos, scs.mNowPos, scs.mOnePos);	// scs.mNowPosにscs.mOnePosを加算する.
				}
			}
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// SCRIPT_CAMERAFUNC Angle,Height,Distを移動する.
	public int scsMoveAHD(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// On the final call the exact target values are written. In follow mode they go to the
		// mSync* fields; otherwise they go to the mNow* fields and the position is rebuilt around
		// the reference.
		if (scs.mAhdCnt >= seq.iparam) {
			if (scs.mSyncFlg) {
				scs.mSyncAngle = seq.pos[0];				// 角度をセット.
				scs.mSyncHeight = seq.pos[1];				// 高さをセット.
				scs.mSyncDist = seq.pos[2];					// 距離をセット.
			}
			else {
				scs.mNowAngle = seq.pos[0];				// 角度をセット.
				scs.mNowHeight = seq.pos[1];				// 高さをセット.
				scs.mNowDist = seq.pos[2];					// 距離をセット.
				// 角度から位置を再計算.
				scs.mNowPos[0] = (scs.mNowDist * Mathf.Sin(scs.mNowAngle)) + scs.mNowRef[0];
				// 高さから位置を再計算.
				scs.mNowPos[1] = scs.mNowHeight + scs.mNowRef[1];
				// 角度から位置を再計算.
				scs.mNowPos[2] = (scs.mNowDist * Mathf.Cos(scs.mNowAngle)) + scs.mNowRef[2];
			}
			scs.mAhdCnt = 0;
			return(SRC_NEXT);
		}
		else {
			if (scs.mAhdCnt <= 0) {
				// The first call only computes the per-frame steps for angle, height and distance
				// and does not move.
				float sub;
				if (scs.mSyncFlg) {
					sub = seq.pos[0] - scs.mSyncAngle;
				}
				else {
					sub = seq.pos[0] - scs.mNowAngle;
				}
				// Wrapping the difference into (-π, π] makes the camera turn the short way.
				// Example: from 3.0 to -3.0 the raw difference is -6.0, and adding 2π gives about
				// 0.283, so the turn crosses π instead of sweeping nearly a full circle.
				if (sub > Mathf.PI) {	// πよりも大きい場合 2πを減算.
					sub = sub - (2.0f * Mathf.PI);
				}
				else if (sub <= -Mathf.PI) {	// -πよりも小さい場合 2πを加算.
					sub = sub + (2.0f * Mathf.PI);
				}
				scs.mOneAngle = sub / seq.iparam;				// 目的の角度と現在の角度から差分を算出.
				// Height and distance steps are measured from mNowHeight and mNowDist even in
				// follow mode; only the angle difference uses mSyncAngle there.
				scs.mOneHeight = (seq.pos[1] - scs.mNowHeight) / seq.iparam;	// 目的の高さと現在の高さから差分を算出.
				scs.mOneDist = (seq.pos[2] - scs.mNowDist) / seq.iparam;		// 目的の距離と現在の距離から差分を算出.
				// mSlowAhd keeps the steps for scsAHDSlowing, which can continue this motion with
				// decay after the move ends.
				scs.mSlowAhd[0] = scs.mOneAngle;				// 減速用に差分を取る(現在角度が変わってしまうため).
				scs.mSlowAhd[1] = scs.mOneHeight;				// 減速用に差分を取る(現在角度が変わってしまうため).
				scs.mSlowAhd[2] = scs.mOneDist;					// 減速用に差分を取る(現在角度が変わってしまうため).
			}
			else if (scs.mSyncFlg) {
				// Follow mode changes only the mSync* values and does not touch mNowPos, with the
				// angle kept inside (-π, π].
				scs.mSyncAngle += scs.mOneAngle;		// 目的の角度を差分加算.
				if (scs.mSyncAngle > Mathf.PI) {		// πよりも大きい場合 2πを減算.
					scs.mSyncAngle = scs.mSyncAngle - (2.0f * Mathf.PI);
				}
				else if (scs.mSyncAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
					scs.mSyncAngle = scs.mSyncAngle + (2.0f * Mathf.PI);
				}
				scs.mSyncHeight += scs.mOneHeight;		// 目的の高さを差分加算.
				scs.mSyncDist += scs.mOneDist;			// 目的の距離を差分加算.			
			}
			else {
				// Without a followed object, the values are stepped and the position is rebuilt
				// from the reference on every call, so a reference that moves at the same time
				// carries the camera with it.
				scs.mNowAngle += scs.mOneAngle;		// scs.mNowAngleをscs.mOneAngleだけ加算.
				if (scs.mNowAngle > Mathf.PI) {		// πよりも大きい場合 2πを減算.
					scs.mNowAngle = scs.mNowAngle - (2.0f * Mathf.PI);
				}
				else if (scs.mNowAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
					scs.mNowAngle = scs.mNowAngle + (2.0f * Mathf.PI);
				}
				scs.mNowHeight += scs.mOneHeight;		// 高さを差分加算.
				scs.mNowDist += scs.mOneDist;			// 距離を差分加算.

				// 角度から位置を再計算.
				scs.mNowPos[0] = (scs.mNowDist * Mathf.Sin(scs.mNowAngle)) + scs.mNowRef[0];
				// 高さから位置を再計算.
				scs.mNowPos[1] = scs.mNowHeight + scs.mNowRef[1];
				// 角度から位置を再計算.
				scs.mNowPos[2] = (scs.mNowDist * Mathf.Cos(scs.mNowAngle)) + scs.mNowRef[2];
			}
			
			scs.mAhdCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// SCRIPT_CAMERAFUNC Angle,Height,Distを移動する.
	public int scsMoveAHD2(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Angle/height/distance form of scsMove2. It ends on the same iparam + asFrame rule, and
		// like scsMove2 it has no final snap to the target values.
		int asFrame;
		// 加減速になるかどうか.
		if (seq.iparam2 == 0) {
			asFrame = scs.mAsFrame;
		}else {
			asFrame = scs.mAsFrame / 2;
		}

		// カウンタが指定回数を超えたら終了.
		if (scs.mAhdCnt >= seq.iparam + asFrame) {
			scs.mAhdCnt = 0;
			return(SRC_NEXT);
		} else {
			// 初回起動時.
			if (scs.mAhdCnt <= 0) {
				float sub;
				if (scs.mSyncFlg) {
					sub = seq.pos[0] - scs.mSyncAngle;
				}
				else {
					sub = seq.pos[0] - scs.mNowAngle;
				}
				if (sub > Mathf.PI) {	// πよりも大きい場合 2πを減算.
					sub = sub - (2.0f * Mathf.PI);
				}
				else if (sub <= -Mathf.PI) {	// -πよりも小さい場合 2πを加算.
					sub = sub + (2.0f * Mathf.PI);
				}
				scs.mOneAngle = sub / seq.iparam;									// 目的の角度と現在の角度から差分を算出.
				scs.mOneHeight = (seq.pos[1] - scs.mNowHeight) / seq.iparam;	// 目的の高さと現在の高さから差分を算出.
				scs.mOneDist = (seq.pos[2] - scs.mNowDist) / seq.iparam;		// 目的の距離と現在の距離から差分を算出.

				// mVeloPos and mStPos are reused here as (angle, height, distance) triples rather
				// than coordinates. That is the same storage scsMove2 and scsMovePos2 use for
				// positions.
				scs.mAsFrame = (int) (seq.iparam * seq.param3);				// 減速開始フレーム数.
				scs.mVeloPos[0] = scs.mOneAngle;							// 角度速度加速度を求めるのに使用する.
				scs.mVeloPos[1] = scs.mOneHeight;							// 高さ速度加速度を求めるのに使用する.
				scs.mVeloPos[2] = scs.mOneDist;								// 距離速度加速度を求めるのに使用する.
				DivVector(ref scs.mVeloPos, scs.mVeloPos, scs.mAsFrame);		// 速度加速度を求める.

				// as:加減速.acc:加速slow:減速.
				if (seq.iparam2 != CMTYPE_SLOW) {
					scs.mStPos = scs.mVeloPos;					// 速度加速度を差分に代入する.
				} else {
					// 差分を差分に代入する.
					scs.mStPos[0] = scs.mOneAngle;
					// 差分を差分に代入する.
					scs.mStPos[1] = scs.mOneHeight;
					// 差分を差分に代入する.
					scs.mStPos[2] = scs.mOneDist;
				}
			}
			else if (scs.mSyncFlg) {
				// 等速・減速処理部.
				bool isDone = false;
				// Same ramp-up, ramp-down and constant-speed choice as scsMove2, applied to the
				// mSync* values. The angle is wrapped after each change.
				if (scs.mAhdCnt < scs.mAsFrame) {
					// as:加減速.acc:加速.
					if (seq.iparam2 == CMTYPE_AS || seq.iparam2 == CMTYPE_ACC) {
						AddVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosにscs.mVeloPosを加算する.
						scs.mSyncAngle += scs.mStPos[0];		// scs.mSyncAngleにscs.mStPos[0]を加算する.
						if (scs.mSyncAngle > Mathf.PI) {
							scs.mSyncAngle = scs.mSyncAngle - (2.0f * Mathf.PI);
						} else if (scs.mSyncAngle <= -Mathf.PI) {
							scs.mSyncAngle = scs.mSyncAngle+(2.0f*Mathf.PI);
						}
						scs.mSyncHeight += scs.mStPos[1];		// scs.mSyncHeightにscs.mStPos[1]を加算する.
						scs.mSyncDist += scs.mStPos[2];			// scs.mSyncDistにscs.mStPos[2]を加算する.
						isDone =true;
					}
				}
				if ((seq.iparam2 == CMTYPE_SLOW && scs.mAhdCnt >= (seq.iparam - (scs.mAsFrame / 2))) ||
					(seq.iparam2 == CMTYPE_AS && scs.mAhdCnt >= seq.iparam)) {
					//as:加減速.slow:減速.
					SubVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosからscs.mVeloPosを減算する.
					scs.mSyncAngle =scs.mSyncAngle+scs.mStPos[0];		// scs.mSyncAngleにscs.mStPos[0]を加算する.
					if (scs.mSyncAngle > Mathf.PI) {
						scs.mSyncAngle = scs.mSyncAngle - (2.0f * Mathf.PI);
					}
					else if (scs.mSyncAngle <= -Mathf.PI) {
						scs.mSyncAngle = scs.mSyncAngle + (2.0f * Mathf.PI);
					}
					scs.mSyncHeight += scs.mStPos[1];		// scs.mSyncHeightにscs.mStPos[1]を加算する.			
					scs.mSyncDist += scs.mStPos[2];			// scs.mSyncDistにscs.mStPos[2]を加算する.			
					isDone = true;
				}
				if (!isDone) {
					scs.mSyncAngle += scs.mOneAngle;		// scs.mSyncAngleをscs.mOneAngleだけ加算.
					if (scs.mSyncAngle > Mathf.PI) {		// πよりも大きい場合 2πを減算.
						scs.mSyncAngle = scs.mSyncAngle - (2.0f * Mathf.PI);
					}
					else if (scs.mSyncAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
						scs.mSyncAngle = scs.mSyncAngle + (2.0f * Mathf.PI);
					}
					scs.mSyncHeight += scs.mOneHeight;		// 高さを差分加算.
					scs.mSyncDist += scs.mOneDist;			// 距離を差分加算.
				}
			}
			else {
				// 等速・減速処理部.
				bool isDone = false;
				// Same phase logic on the mNow* values. Whichever phase ran, the position is then
				// rebuilt once from the updated angle, height and distance.
				if (scs.mAhdCnt < scs.mAsFrame) {
					// as:加減速.acc:加速.
					if (seq.iparam2 == CMTYPE_AS || seq.iparam2 == CMTYPE_ACC) {
						AddVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosにscs.mVeloPosを加算する.
						scs.mNowAngle += scs.mStPos[0];		// scs.mNowAngleにscs.mStPos[0]を加算する.
						if (scs.mNowAngle > Mathf.PI) {
							scs.mNowAngle = scs.mNowAngle - (2.0f * Mathf.PI);
						} else if (scs.mNowAngle <= -Mathf.PI) {
							scs.mNowAngle = scs.mNowAngle+(2.0f*Mathf.PI);
						}
						scs.mNowHeight += scs.mStPos[1];		// scs.mNowHeightにscs.mStPos[1]を加算する.
						scs.mNowDist += scs.mStPos[2];			// scs.mNowDistにscs.mStPos[2]を加算する.
						isDone = true;
					}
				}
				if ((seq.iparam2 == CMTYPE_SLOW && scs.mAhdCnt >= seq.iparam - scs.mAsFrame / 2) ||
					(seq.iparam2 == CMTYPE_AS && scs.mAhdCnt >= seq.iparam)) {
					// as:加減速.slow:減速.
					SubVector(ref scs.mStPos, scs.mStPos, scs.mVeloPos);	// scs.mStPosからscs.mVeloPosを減算する.
					scs.mNowAngle = scs.mNowAngle + scs.mStPos[0];		// scs.mNowAngleにscs.mStPos[0]を加算する.
					if (scs.mNowAngle > Mathf.PI) {
						scs.mNowAngle = scs.mNowAngle - (2.0f * Mathf.PI);
					}
					else if (scs.mNowAngle <= -Mathf.PI) {
						scs.mNowAngle = scs.mNowAngle + (2.0f * Mathf.PI);
					}
					scs.mNowHeight += scs.mStPos[1];		// scs.mNowHeightにscs.mStPos[1]を加算する.			
					scs.mNowDist += scs.mStPos[2];			// scs.mNowDistにscs.mStPos[2]を加算する.			
					isDone = true;
				}
				if (!isDone) {
					scs.mNowAngle += scs.mOneAngle;		// scs.mNowAngleをscs.mOneAngleだけ加算.
					if (scs.mNowAngle > Mathf.PI) {		// πよりも大きい場合 2πを減算.
						scs.mNowAngle = scs.mNowAngle - (2.0f * Mathf.PI);
					}
					else if (scs.mNowAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
						scs.mNowAngle = scs.mNowAngle + (2.0f * Mathf.PI);
					}
					scs.mNowHeight += scs.mOneHeight;		// 高さを差分加算.
					scs.mNowDist += scs.mOneDist;			// 距離を差分加算.
				}

				// 位置を計算.
				scs.mNowPos[0] = (scs.mNowDist * Mathf.Sin(scs.mNowAngle)) + scs.mNowRef[0];		// 位置を再計算
				// Height is added to the reference's y, matching scsSetHeight.
				scs.mNowPos[1] = scs.mNowHeight + scs.mNowRef[1];		// 位置を再計算
				scs.mNowPos[2] = (scs.mNowDist * Mathf.Cos(scs.mNowAngle)) + scs.mNowRef[2];		// 位置を再計算
			}
			
			scs.mAhdCnt++;
			return(SRC_SUSPEND);
		}
	}

	// set synchro object.
	public int scsSetSyncObj(SEN_CMR_SEQ seq ,CSceneCmrSeq scs )
	{
		// seq.iparam, iparam2, refer, pos and name are reused here as object id, follow mode,
		// reference offset, angle/height/distance and frame name.
		scs.mSyncEohId = seq.iparam;					// 追従するオブジェクトのidをセット.
		scs.mSyncMode = seq.iparam2;					// 追従する座標系をセット.
		scs.mSyncOfsRef = seq.refer;					// リファレンスのオフセット値をセット.
		scs.mSyncAngle = seq.pos[0];					// 角度をセット.
		scs.mSyncHeight = seq.pos[1];					// 高さをセット.
		scs.mSyncDist = seq.pos[2];						// 距離をセット.
		scs.mSyncFname = seq.name;						// 追従するオブジェクトのフレーム名.

		// 角度から位置を再計算.
		scs.mNowPos[0] = (scs.mSyncDist * Mathf.Sin(scs.mSyncAngle)) + scs.mNowRef[0];
		// 高さから位置を再計算.
		scs.mNowPos[1] = scs.mSyncHeight + scs.mNowRef[1];
		// 角度から位置を再計算.
		scs.mNowPos[2] = (scs.mSyncDist * Mathf.Cos(scs.mSyncAngle)) + scs.mNowRef[2];
		// 角度・高さ・距離をセット.
		scs.mNowAngle = scs.mSyncAngle;
		scs.mNowHeight = scs.mSyncHeight;
		scs.mNowDist = scs.mSyncDist;

		// The flag is set last. From the next command on, scsSetAHD, scsMoveAHD, scsMoveAHD2 and
		// scsAHDSlowing write the mSync* values instead of mNow*.
		scs.mSyncFlg = true;
		
		return(SRC_NEXT);
	}
	
	// release synchro object.
	public int scsReleaseSyncObj(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Clearing the flag sends the AHD commands back to the mNow* values. mNowAngle, mNowHeight
		// and mNowDist keep the values they last had.
		scs.mSyncFlg = false;
		scs.mSyncEohId = 0;								// 追従するオブジェクトのidをクリア.
		scs.mSyncMode = 0;								// 追従する座標系をクリア.
		scs.mSyncOfsRef = new Vector3();				// リファレンスのオフセット値をクリア.
		scs.mSyncAngle = 0;								// 角度をクリア.
		scs.mSyncHeight = 0;							// 高さをクリア.
		scs.mSyncDist = 0.000f;							// 距離をクリア.
		scs.mSyncFname = string.Empty;						// 追従するオブジェクトのフレーム名をクリア.

		return(SRC_NEXT);
	}
	
	// funcAddAngleHeightDist->slowing.
	public int scsAHDSlowing(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// The first call only counts, and the decay starts on the next call. Example: an angle
		// step of 0.1 with param 0.5 and iparam2 4 adds 0.05, 0.025 and 0.0125 on counts 1 to 3,
		// then returns SRC_NEXT at count 4.
		if (scs.mAhdCnt <= 0) {
			scs.mAhdCnt++;
			return(SRC_SUSPEND);
		}
		else if (scs.mAhdCnt >= seq.iparam2) {
			scs.mAhdCnt = 0;
			scs.mSlowAhd = Vector3.zero;
			return(SRC_NEXT);
		}
		else {
			// The step is scaled in place, so param below 1 shrinks it geometrically. Because the
			// step is cleared at the end, a second slowing without a new scsMoveAHD adds nothing.
			MulVector(ref scs.mSlowAhd, scs.mSlowAhd, seq.param);

			if (scs.mSyncFlg) {
				scs.mSyncAngle += scs.mSlowAhd[0];			// 目的の角度を差分加算.
				if (scs.mSyncAngle > Mathf.PI) {			// πよりも大きい場合 2πを減算.
					scs.mSyncAngle = scs.mSyncAngle - (2.0f * Mathf.PI);
				}
				else if (scs.mSyncAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
					scs.mSyncAngle = scs.mSyncAngle + (2.0f * Mathf.PI);
				}
				scs.mSyncHeight += scs.mSlowAhd[1];			// 目的の高さを差分加算.
				scs.mSyncDist += scs.mSlowAhd[2];			// 目的の距離を差分加算.
			}
			else {
				scs.mNowAngle += scs.mSlowAhd[0];			// scs.mNowAngleをscs.mSlowAhdだけ加算.
				if (scs.mNowAngle > Mathf.PI) {				// πよりも大きい場合 2πを減算.
					scs.mNowAngle = scs.mNowAngle - (2.0f * Mathf.PI);
				}
				else if (scs.mNowAngle <= -Mathf.PI) {		// -πよりも小さい場合 2πを加算.
					scs.mNowAngle = scs.mNowAngle + (2.0f * Mathf.PI);
				}
				scs.mNowHeight += scs.mSlowAhd[1];			// 高さを差分加算.
				scs.mNowDist += scs.mSlowAhd[2];			// 距離を差分加算.

				// 位置を再計算.
				// 角度から位置を再計算.
				scs.mNowPos[0] = (scs.mNowDist * Mathf.Sin(scs.mNowAngle)) + scs.mNowRef[0];
				// 高さから位置を再計算.
				scs.mNowPos[1] = scs.mNowHeight + scs.mNowRef[1];
				// 角度から位置を再計算.
				scs.mNowPos[2] = (scs.mNowDist * Mathf.Cos(scs.mNowAngle)) + scs.mNowRef[2];
			}

			scs.mAhdCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	
	// funcAddAngleHeightDist->keep,return.
	public int scsAHDKeep(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// Only stores this entry in mAhdKeep and advances. Nothing here reads it back.
		scs.mAhdKeep = seq;
		return(SRC_NEXT);
	}
	
	// funcAddAngleHeightDist->return.
	public int scsAHDReturn(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Changes no state. It only reports SRC_KEEP_RET, leaving its meaning to whatever runs the
		// table.
		return(SRC_KEEP_RET);
	}
	
	// パス初期化.
	public int scsInitPas(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// Path commands are meant to run in order: initialise, set frame count, add points, then
		// start.
		scs.mCmrPas.Initialize();
		return(SRC_NEXT);
	}

	// パスフレーム数セット.
	public int scsSetPasFrm(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// seq.iparam is passed through as the path's frame count.
		scs.mCmrPas.SetFrame(seq.iparam);
		return(SRC_NEXT);
	}

	// パス追加.
	public int scsAddPas( SEN_CMR_SEQ seq , CSceneCmrSeq scs )
	{
		// Each call appends one position/reference pair from the script entry.
		scs.mCmrPas.AddCameraPas( seq.pos , seq.refer );
		return(SRC_NEXT);
	}
	
	// パス開始.
	public int scsStartPas(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Here mPrCnt works only as a started flag (set to 1, never counted up), so Setup and Run
		// happen once per path run.
		if (scs.mPrCnt <= 0) {
			scs.mCmrPas.Setup();
			scs.mCmrPas.Run();
			scs.mPrCnt = 1;
		}

		Vector3 pos = new Vector3();
		Vector3 refer = new Vector3();
		scs.mCmrPas.Step( ref pos , ref refer );
		// The last frame's movement is stored so a following scsPRSlowing can continue the path
		// motion and let it slow down.
		SubVector(ref scs.mSlowPos, pos, scs.mNowPos);	// scs.mSlowPosにpos - scs.mNowPosを代入する.
		SubVector(ref scs.mSlowRef, refer, scs.mNowRef);// scs.mSlowRefにrefer - scs.mNowRefを代入する.
		scs.mNowPos = pos;
		scs.mNowRef = refer;

		// The path position is applied before the end check, so the final step is shown on the
		// call that returns SRC_NEXT.
		if (scs.mCmrPas.CheckEnd()) {
			scs.mPrCnt = 0;
			return(SRC_NEXT);
		}
		else {
			return(SRC_SUSPEND);
		}
	}
	
	// 線形補完減速.
	public int scsPRSlowing(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Same decay pattern as scsAHDSlowing, but for the position and reference steps left by
		// scsMove or scsStartPas. The first call only counts, and the steps are cleared on the
		// final call.
		if (scs.mPrCnt <= 0) {
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
		else if (scs.mPrCnt >= seq.iparam2) {
			scs.mPrCnt = 0;
			scs.mSlowPos = Vector3.zero;
			scs.mSlowRef = Vector3.zero;
			return(SRC_NEXT);
		}
		else {
			// The steps are multiplied by param each call. With param 0.5, the step halves every
			// frame, and the total extra travel stays below one original step.
			MulVector(ref scs.mSlowPos, scs.mSlowPos, seq.param);				// 減速用に現在値を差分を用いて再計算.
			MulVector(ref scs.mSlowRef, scs.mSlowRef, seq.param);				// 減速用に現在値を差分を用いて再計算.
			AddVector(ref scs.mNowPos, scs.mNowPos, scs.mSlowPos);	// 減速用に現在値を差分を用いて再計算.
			AddVector(ref scs.mNowRef, scs.mNowRef, scs.mSlowRef);	// 減速用に現在値を差分を用いて再計算.
			scs.mPrCnt++;
			return(SRC_SUSPEND);
		}
	}

	// 線形補完減速保存.
	public int scsPRKeep(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Stores the entry in mPrKeep and advances. The matching scsPRReturn only reports
		// SRC_KEEP_RET.
		scs.mPrKeep = seq;
		return(SRC_NEXT);
	}
	
	// 線形補完減速復帰.
	public int scsPRReturn(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// Changes no state and always reports SRC_KEEP_RET.
		return(SRC_KEEP_RET);
	}
	
	// FadeDelay.
	public int scsFadeDelay(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Delay on its own counter mFadeCnt: iparam suspended calls, then SRC_NEXT.
		if (scs.mFadeCnt >= seq.iparam) {
			scs.mFadeCnt = 0;
			return(SRC_NEXT);
		}
		else {
			scs.mFadeCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// Fadeイニシャル.
	public int scsFadeInit(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// scsFadeInit, scsFadeIn and scsFadeOut change no state and advance at once.
		return(SRC_NEXT);
	}
	
	
	// スクリプト命令.Fadeイン.
	public int scsFadeIn(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		return(SRC_NEXT);
	}
	
	// スクリプト命令.Fadeアウト.
	public int scsFadeOut(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		return(SRC_NEXT);
	}

	// QuakeDelay.
	public int scsQuakeDelay(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Delay on mQuakeCnt: iparam suspended calls, then SRC_NEXT.
		if (scs.mQuakeCnt >= seq.iparam) {
			scs.mQuakeCnt = 0;
			return(SRC_NEXT);
		} else {
			scs.mQuakeCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	// Quake.
	public int scsQuake(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// iparam of -1 or less shakes with a fixed amplitude and never returns SRC_NEXT. mQuakePos
		// and mQuakeRef record the values from before this call's offset.
		if (seq.iparam <= -1) {
				scs.mQuakeFlg = true;
				scs.mQuakePos = scs.mNowPos;
				scs.mQuakeRef = scs.mNowRef;

				// The offset depends on Unity's global frame count, not on the counter. On frames
				// where the count mod 4 is 0 the offset is added, where it is 2 it is subtracted,
				// and on the other frames nothing changes.
				if (Time.frameCount % 4 == 0) {
					AddVector(ref scs.mNowPos, scs.mNowPos, seq.pos);
					AddVector(ref scs.mNowRef, scs.mNowRef, seq.pos);
				}
				else if (Time.frameCount % 4 == 2) {
					SubVector(ref scs.mNowPos, scs.mNowPos, seq.pos);
					SubVector(ref scs.mNowRef, scs.mNowRef, seq.pos);
				}
				scs.mQuakeCnt++;
		} else {
			// Timed mode: when the counter reaches iparam, the quake flag is cleared and the
			// command advances.
			if (scs.mQuakeCnt >= seq.iparam) {
				scs.mQuakeCnt = 0;
				scs.mQuakeFlg = false;
				return(SRC_NEXT);
			} else {
				// The amplitude starts at seq.pos on the first call and then shrinks over the run.
				if (scs.mQuakeCnt <= 0) {
					scs.mQuakeFlg = true;
					scs.mQuake = seq.pos;
				}

				scs.mQuakePos = scs.mNowPos;
				scs.mQuakeRef = scs.mNowRef;
				
				if (Time.frameCount % 4 == 0) {
					AddVector(ref scs.mNowPos, scs.mNowPos, scs.mQuake);
					AddVector(ref scs.mNowRef, scs.mNowRef, scs.mQuake);
				}
				else if (Time.frameCount % 4 == 2) {
					SubVector(ref scs.mNowPos, scs.mNowPos, scs.mQuake);
					SubVector(ref scs.mNowRef, scs.mNowRef, scs.mQuake);
					// After each subtraction the amplitude is recalculated as pos -
					// pos/iparam*count. Example: iparam 10, pos (0,1,0) and count 4 give 0.6, so
					// later shakes are smaller.
					Vector3 work = new Vector3();
					DivVector(ref work, seq.pos, seq.iparam);	// 減速する処理.
					MulVector(ref work, work, scs.mQuakeCnt);
					SubVector(ref scs.mQuake, seq.pos, work);
				}
				scs.mQuakeCnt++;
				
			}
		}		
		return(SRC_SUSPEND);
	}

	// Quake2.
	public int scsQuake2(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// Endless mode shakes only the reference and never advances. Each offset is taken from the
		// saved mQuakeRef rather than added to the previous one.
		if (seq.iparam <= -1) {
				scs.mQuakeFlg = true;
				scs.mQuake = seq.pos;
				scs.mQuakePos = scs.mNowPos;
				scs.mQuakeRef = scs.mNowRef;

				if (Time.frameCount % 2 == 0) {
					AddVector(ref scs.mNowRef, scs.mQuakeRef, scs.mQuake);
				}
				else if ((scs.mQuakeCnt % 1) == 0) {
					// Any int modulo 1 is 0, so in this mode odd frames always subtract the
					// amplitude.
					SubVector(ref scs.mNowRef, scs.mQuakeRef, scs.mQuake);
				}
				scs.mQuakeCnt++;
				// オーバーフロー防止.
				if (scs.mQuakeCnt > 100) {
					// The counter only wraps back to 0 after 100, since this mode has no end
					// count.
					scs.mQuakeCnt = 0;
				}
		} else {
			// Timed mode: the full amplitude is stored first, then seq.pos is overwritten with
			// pos/iparam. That divided value is the amount subtracted from mQuake below.
			if (scs.mQuakeCnt <= 0) {
				scs.mQuakeFlg = true;
				scs.mQuake = seq.pos;

				DivVector(ref seq.pos, seq.pos, seq.iparam);	// 減速する処理.
			}

			// Because mQuakeRef takes the current reference on every call, a call that neither
			// adds nor subtracts leaves the previous offset in place.
			scs.mQuakePos = scs.mNowPos;
			scs.mQuakeRef = scs.mNowRef;
			
			if (Time.frameCount % 2 == 0) {
				AddVector(ref scs.mNowRef, scs.mQuakeRef, scs.mQuake);
			}
			else if ((scs.mQuakeCnt % 2) == 1) {
				SubVector(ref scs.mNowRef, scs.mQuakeRef, scs.mQuake);
			}
			
			// The amplitude shrinks on every call. The end test comes after the shake, so the last
			// call still offsets the reference.
			SubVector(ref scs.mQuake, scs.mQuake, seq.pos);
			if (scs.mQuakeCnt >= seq.iparam) {
				scs.mQuakeCnt = 0;
				scs.mQuakeFlg = false;
				return(SRC_NEXT);
			}
			scs.mQuakeCnt++;
		}		
		return(SRC_SUSPEND);
	}
	
	// script New Quake.
	public int scsAnxiety(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// 揺れる長さ、揺れる速度、回転する速度をセットし直す.
		// 揺れ終了までのフレーム数を設定する.
		scs.mAci.SetCounter(seq.iparam);

		// The shake values are scaled in place, so running this command again compounds the
		// factors.
		MulVector(ref scs.mAci.shake_length, scs.mAci.shake_length, seq.pos[0]);
		MulVector(ref scs.mAci.shake_step, scs.mAci.shake_step, seq.pos[1]);
		// roll_step is taken from the shake_step just scaled by pos.y and then multiplied by
		// pos.z; its own earlier value is not used.
		MulVector(ref scs.mAci.roll_step, scs.mAci.shake_step, seq.pos[2]);
		scs.mAci.roll_length *= seq.param2;	// 回転する長さ.
		
		return(SRC_NEXT);
	}
	
	// キャラ大きさDelay.
	public int scsCharaDelay(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Delay on mCharaCnt: iparam suspended calls, then SRC_NEXT.
		if (scs.mCharaCnt >= seq.iparam) {
			scs.mCharaCnt = 0;
			return(SRC_NEXT);
		}
		else {
			scs.mCharaCnt++;
			return(SRC_SUSPEND);
		}
	}
	
	//キャラ大きさ.
	public int scsCharaAttach(SEN_CMR_SEQ seq , CSceneCmrSeq scs)
	{
		// A negative iparam3 has no frame limit; the command then ends only when the character
		// lookup returns null.
		if(seq.iparam3>=0 && scs.mCharaCnt >= seq.iparam3){
			scs.mCharaCnt = 0;
			return(SRC_NEXT);
		}
		
		//キャラ指定.
		CCharacter2 pCha = App.mainEvent.mScriptData.GetCharacter(seq.iparam);
		// This early exit advances without resetting mCharaCnt.
		if (pCha == null) {
			return(SRC_NEXT);
		}
		
		Vector3 v = new Vector3();
		Vector3 v2 = new Vector3();

		// The character is placed param2 units from the camera toward the reference. Example:
		// camera at the origin, reference (0,0,10) and param2 3 give (0,0,3). If camera and
		// reference coincide, the direction is zero and the character is placed at the camera.
		SubVector(ref v, scs.mNowRef, scs.mNowPos);
		NormalizeVector(ref v, v);
		MulVector(ref v, v, seq.param2);
		AddVector(ref v2, scs.mNowPos, v);
		pCha.SetPosition(v2);
		
		scs.mCharaCnt++;
		return(SRC_SUSPEND);
	}
	
	// ダミー関数.
	public int scsDummy(SEN_CMR_SEQ seq, CSceneCmrSeq scs)
	{
		// Never advances, so an entry with SCMRSID_NON_FUNC or SCMRSID_MAX keeps returning
		// SRC_SUSPEND.
		return(SRC_SUSPEND);
	}
}
