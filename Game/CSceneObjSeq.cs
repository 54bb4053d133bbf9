/*
 * Queues timed commands for one script event object on seven independent channels (position,
 * rotation, motion, texture animation, colour, scale, sound) and runs them from Play. Commands
 * live in a fixed pool of SEN_OBJ_SEQ slots given to Initialize. A slot coded SOS_COMMAND_NON_FUNC
 * is free, and each channel is a linked queue of taken slots with a head (mNow...) and a tail
 * (mEnd...). Registration methods take a free slot, append it and fill its code and parameters.
 * Play loads position and rotation from the handle mother, dispatches each channel through the
 * call table, then stores them back, and finished slots are reset to free.
 */
using System;

using UnityEngine;

public class CSceneObjSeq {
	/// <summary>
	/// Shared slot pool. Only the first mSeqNum entries are ever searched or reset.
	/// </summary>
	protected SEN_OBJ_SEQ[] 	mSeq;					/* セット */
	protected int			mSeqNum;				/* 数 */
	
	/// <summary>
	/// Head of the position queue, the command Play runs next; mEndPosSeq is its tail, where new
	/// commands are appended. Head and tail are null together, and the pairs below keep the same
	/// rule for their channels.
	/// </summary>
	protected SEN_OBJ_SEQ		mNowPosSeq;			/* 現在の位置シーケンス */
	protected SEN_OBJ_SEQ		mEndPosSeq;			/* 終わったの位置シーケンス */
	
	protected SEN_OBJ_SEQ		mNowRotSeq;			/* 現在の回転シーケンス */
	protected SEN_OBJ_SEQ		mEndRotSeq;			/* 終わったの回転シーケンス */
	
	protected SEN_OBJ_SEQ		mNowMotSeq;			/* 現在のモーションシーケンス */
	protected SEN_OBJ_SEQ		mEndMotSeq;			/* 終わったのモーションシーケンス */
	
	protected SEN_OBJ_SEQ		mNowAnmSeq;			/* 現在の変形シーケンス */
	protected SEN_OBJ_SEQ		mEndAnmSeq;			/* 終わったの変形シーケンス */
	
	protected SEN_OBJ_SEQ		mNowColSeq;
	protected SEN_OBJ_SEQ		mEndColSeq;
	
	protected SEN_OBJ_SEQ		mNowScaleSeq;
	protected SEN_OBJ_SEQ		mEndScaleSeq;
	
	protected SEN_OBJ_SEQ		mNowSeSeq;			/* 現在のＳＥシーケンス */
	protected SEN_OBJ_SEQ		mEndSeSeq;			/* 終わったのＳＥシーケンス */
	
	/// <summary>
	/// Maps each command code to its handler. PlaySubFunc indexes mFunc by code, so only codes
	/// strictly between SOS_COMMAND_NON_FUNC and SOS_COMMAND_NUM are dispatched.
	/// </summary>
	protected CSceneObjSeqFunc	mScsObjSeqCallTbl;	/* 関数呼びだしテーブル */
	
	public ScriptEventObjectHandleMother 
	mEohMother;
	
	/// <summary>
	/// Per-channel counters; this class only zeroes and copies them.
	/// </summary>
	public int			mPosCnt;
	public int			mRotCnt;
	public int			mMotCnt;
	public int			mAnmCnt;
	public int			mColCnt;
	public int			mScaleCnt;
	public int			mSeCnt;

	public CCharacter2 mChara;
	public int		mChrId;
	/// <summary>
	/// Index into mEohMother.eoh; -1 means unbound, and Play then returns at once.
	/// </summary>
	public int		mEohNo;
	public int      mAsPframe;
	public int      mAsRframe;
	
	/// <summary>
	/// Declared readonly, so Copy fills it in place through CCharaPas.Copy instead of reassigning
	/// it.
	/// </summary>
	public readonly CCharaPas mChrPas = new CCharaPas ();
	
	
	/// <summary>
	/// Play loads these two from the handle mother before running commands and stores them back
	/// afterward, so the values that handlers (given this object) leave here are what the handle
	/// receives.
	/// </summary>
	public Vector3 mNowPos = Vector3.zero;
	public Vector3 mNowRot = Vector3.zero;
	public Vector3 mOnePos = Vector3.zero;
	public Vector3 mOneRot = Vector3.zero;
	public Vector3 mStPos = Vector3.zero;
	public Vector3 mStRot = Vector3.zero;
	public Vector3 mVeloPos = Vector3.zero;
	public Vector3 mVeloRot = Vector3.zero;
	public Vector3 mJumpSpos = Vector3.zero;
	public Vector3 mJumpEpos = Vector3.zero;
	
	
	public Vector4 mOneCol = Vector4.zero;
	public Vector3 mOneScale = Vector3.zero;
	
	//constructor
	//コンストラクタ
	public CSceneObjSeq () {
		// The call table is created before ZeroInitialize. After construction mSeqNum is 0, so
		// every registration method finds no free slot and drops its command until Initialize
		// supplies a pool.
		mScsObjSeqCallTbl = new CSceneObjSeqFunc ();
		ZeroInitialize ();
	}
	
	//initialize scene object sequence
	//スクリプトイベントオブジェクトハンドルの初期化
	protected void InitSceneObjSeq (SEN_OBJ_SEQ seq) {
		// Resets every field so a recycled slot starts with zero parameters; registration methods
		// that set only the code rely on this.
		seq.code       = CSceneObjSeqFunc.SOS_COMMAND_NON_FUNC;
		seq.vect       = Vector4.zero;
		seq.param		= seq.param2 = seq.param3 = 0.0f;
		seq.iparam	= seq.iparam2 = seq.iparam3 = 0;
		seq.name		= string.Empty;
		// Clearing next detaches the slot from whatever queue held it.
		seq.next       = null;
	}
	

	
	//reset object sequence
	//シーケンスの連結を順にたどって初期化する
	protected void ClearObjSeqCommand (CSceneObjSeq obj, SEN_OBJ_SEQ seq) {
		// The body is empty because the step does the work: GetNextSeq reads next and then resets
		// the slot, so walking the chain frees every slot in it back to the pool.
		for (SEN_OBJ_SEQ p = seq; p != null; p = obj.GetNextSeq (p)) {
		}
	}
	
	//play sub function
	//スクリプトイベントシーケンスの再生処理
	protected void PlaySubFunc (int icnt, ref SEN_OBJ_SEQ root_seq, ref SEN_OBJ_SEQ end_seq) {
		SEN_OBJ_SEQ obj;
		
		// Runs queued commands in order within one call. A handler returning RETCODE_NEXT_SEQ
		// means its command is done: GetNextSeq resets that slot and the next command runs in the
		// same frame. Any other return stops the loop and leaves that command as the head, so it
		// runs again on the next Play.
		for (obj = root_seq; obj != null; obj = GetNextSeq (obj)) {
			if (obj.code > CSceneObjSeqFunc.SOS_COMMAND_NON_FUNC &&
				obj.code < CSceneObjSeqFunc.SOS_COMMAND_NUM)
			{
				if (mScsObjSeqCallTbl.mFunc [obj.code] (obj, this) != CSceneObjSeqFunc.RETCODE_NEXT_SEQ) {
					break;
				}
			}
			else {
				// An out-of-range code abandons the channel: head and tail both become null below.
				obj = null;
				break;
			}
		}
		//次があれば先頭シーケンスメンバを更新
		root_seq = obj;
		// Example: queue WAIT -> SET. If WAIT returns another code, the head stays WAIT. If later
		// both return RETCODE_NEXT_SEQ, obj ends null, so the head is null and the tail is cleared
		// too, which CheckEnd then sees as finished.
		if (obj == null) {
			end_seq = null;
		}
	}
	
	//ゼロ初期化
	public void ZeroInitialize () {
		// Drops every queue reference without resetting the slots, unlike Clear, and leaves the
		// call table, mChara, mChrId, mOnePos, mOneRot, mJumpSpos, mJumpEpos, mOneScale and
		// mChrPas unchanged.
		mSeq			= null;
		mSeqNum		= 0;
		mEohMother	= null;
		mEohNo		= -1;
		mNowPos		= Vector3.zero;
		mNowRot		= Vector3.zero;
		mOneCol		= Vector4.zero;
		mStPos		= Vector3.zero;
		mVeloPos	= Vector3.zero;
		mAsPframe	       = 0;
		mStRot		= Vector3.zero;
		mVeloRot	= Vector3.zero;
		mAsRframe	       = 0;
		mNowPosSeq	= null;
		mEndPosSeq	= null;
		mNowRotSeq	= null;
		mEndRotSeq	= null;
		mNowMotSeq	= null;
		mEndMotSeq	= null;
		mNowAnmSeq	= null;
		mEndAnmSeq	= null;
		mNowColSeq	= null;
		mEndColSeq	= null;
		mNowScaleSeq= null;
		mEndScaleSeq= null;
		mNowSeSeq	= null;
		mEndSeSeq	= null;
		mPosCnt		= 0;
		mRotCnt		= 0;
		mMotCnt		= 0;
		mAnmCnt		= 0;
		mColCnt		= 0;
		mScaleCnt	= 0;
		mSeCnt		= 0;
	}
	
	//イベントオブジェクトシーケンスの初期化
	public void Initialize (SEN_OBJ_SEQ[] seq, int num) {
		// Clear runs before the new pool is reset, so slots queued from the previous pool are
		// freed first; then the first num entries of seq are reset to free, and num must not
		// exceed the array length. mEohMother is dropped, so SetEventObjectHandleMother is needed
		// again before Play does more than Clear.
		mEohMother	= null;
		mSeq		= seq;
		mSeqNum		= num;
		Clear ();
		
		if (mSeq != null && mSeqNum > 0) {
			for (int i = 0; i < mSeqNum; ++i) {
				InitSceneObjSeq (mSeq [i]);
			}
		}
	}
	
	//イベントオブジェクトシーケンスの初期化
	public void Clear () {
		// Frees each channel's queued slots through ClearObjSeqCommand before dropping head and
		// tail, and unbinds mEohNo. mEohMother, mChara, mOnePos, mOneRot, mOneScale and the pool
		// itself are kept.
		mEohNo			= -1;
		mNowPos 		= Vector3.zero;
		mNowRot 		= Vector3.zero;
		mOneCol			= Vector4.zero;
		mStPos 			= Vector3.zero;
		mVeloPos		= Vector3.zero;
		mAsPframe		= 0;
		mStRot 			= Vector3.zero;
		mVeloRot		= Vector3.zero;
		mAsRframe		= 0;
		ClearObjSeqCommand (this, mNowPosSeq);
		mNowPosSeq		= null;
		mEndPosSeq		= null;
		ClearObjSeqCommand (this, mNowRotSeq);
		mNowRotSeq		= null;
		mEndRotSeq		= null;
		ClearObjSeqCommand (this, mNowMotSeq);
		mNowMotSeq		= null;
		mEndMotSeq		= null;
		ClearObjSeqCommand (this, mNowAnmSeq);
		mNowAnmSeq		= null;
		mEndAnmSeq		= null;
		ClearObjSeqCommand (this, mNowColSeq);
		mNowColSeq		= null;
		mEndColSeq		= null;
		ClearObjSeqCommand (this, mNowScaleSeq);
		mNowScaleSeq	= null;
		mEndScaleSeq	= null;
		ClearObjSeqCommand (this, mNowSeSeq);
		mNowSeSeq		= null;
		mEndSeSeq		= null;
		mPosCnt			= 0;
		mRotCnt			= 0;
		mMotCnt			= 0;
		mAnmCnt			= 0;
		mColCnt			= 0;
		mScaleCnt		= 0;
		mSeCnt			= 0;
	}
	
	//キャラクター番号のセット
	public void SetEohNo (int eoh_no) {
		mEohNo			= eoh_no;
	}
	
	//サーチ
	public SEN_OBJ_SEQ SearchSeq () {
		SEN_OBJ_SEQ[]	seq_pos;
		int i;
		
		seq_pos = mSeq;
		// Linear scan for the first free slot, returning null when the pool is full; every
		// registration method then drops its command silently. The slot stays free until the
		// caller sets its code, so two calls without that step return the same slot.
		for (i = 0; i < mSeqNum; ++i) {
			if (seq_pos [i].code == CSceneObjSeqFunc.SOS_COMMAND_NON_FUNC) {
				seq_pos [i].next = null;
				return seq_pos [i];
			}
		}
		return null;
	}
	
	//次のシーケンスを取得する
	public SEN_OBJ_SEQ GetNextSeq (SEN_OBJ_SEQ seq) {
		if (seq == null) {
			return null;
		}
		
		// next is read before the reset because InitSceneObjSeq clears seq.next; this one call
		// both advances and frees seq.
		SEN_OBJ_SEQ	next_seq = seq.next;
		InitSceneObjSeq (seq);	/* 初期化 */
		return next_seq;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextPosSeq () {
		SEN_OBJ_SEQ next;
		
		// Appends a free slot to the position queue: link it from the old tail, make it the tail,
		// and make it the head too if the queue was empty. Example: empty queue plus slot A gives
		// head = tail = A; a second call with slot B gives A.next = B, tail = B, head still A. The
		// other SearchNext methods do the same for their own channels.
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndPosSeq != null) {
			mEndPosSeq.next = next;
		}
		mEndPosSeq = next;
		next.next = null;
	
		if (mNowPosSeq == null) {
			mNowPosSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextRotSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndRotSeq != null) {
			mEndRotSeq.next = next;
		}
		mEndRotSeq = next;
		next.next = null;
	
		if (mNowRotSeq == null) {
			mNowRotSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextMotSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndMotSeq != null) {
			mEndMotSeq.next = next;
		}
		mEndMotSeq = next;
		next.next = null;
	
		if (mNowMotSeq == null) {
			mNowMotSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextAnmSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndAnmSeq != null) {
			mEndAnmSeq.next = next;
		}
		mEndAnmSeq = next;
		next.next = null;
	
		if (mNowAnmSeq == null) {
			mNowAnmSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextColSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndColSeq != null) {
			mEndColSeq.next = next;
		}
		mEndColSeq = next;
		next.next = null;
	
		if (mNowColSeq == null) {
			mNowColSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextScaleSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndScaleSeq != null) {
			mEndScaleSeq.next = next;
		}
		mEndScaleSeq = next;
		next.next = null;
	
		if (mNowScaleSeq == null) {
			mNowScaleSeq = next;
		}
	
		return next;
	}
	
	//次の空シーケンスを探す
	public SEN_OBJ_SEQ SearchNextSeSeq () {
		SEN_OBJ_SEQ next;
		
		next = SearchSeq ();
	  
	    if (next == null)  return null;
	
		if (mEndSeSeq != null) {
			mEndSeSeq.next = next;
		}
		mEndSeSeq = next;
		next.next = null;
	
		if (mNowSeSeq == null) {
			mNowSeSeq = next;
		}
	
		return next;
	}
	
	//チェックエンド
	public bool CheckEnd () {
		// True only when all seven heads are null, meaning every channel has run out or been
		// cleared.
		if (mNowPosSeq == null &&
			mNowRotSeq == null &&
			mNowMotSeq == null &&
			mNowAnmSeq == null &&
			mNowColSeq == null &&
			mNowScaleSeq == null &&
			mNowSeSeq == null) {
			return true;
		}
		return false;
	}
	
	//プレイ
	public void Play () {
		if (mEohNo <= -1) return;
		
		// Without a handle mother the queued commands cannot run, so they are all freed.
		if (mEohMother == null) {
			Clear ();
			return;
		}
		// A character-object handle whose character number is set but no longer found in the event
		// scene is reset and its commands dropped; a negative character number skips this check.
		if (mEohMother.eoh [mEohNo].mKind == ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHROBJ) {
			if ((0 <= mEohMother.eoh [mEohNo].mChara_no) &&
				(App.mainEvent.mScriptData.mEventScene.GetCharacter (mEohMother.eoh [mEohNo].mChara_no) == null)) {
				mEohMother.eoh [mEohNo].Init ();
				Clear ();
				return;
			}
		}
		
		// If the position cannot be read, the handle is reset and the queues freed; rotation is
		// read without such a check.
		if (!mEohMother.GetPos (mEohNo, ref mNowPos)) {
			mEohMother.eoh [mEohNo].Init ();
			Clear ();
			return;
		}
		mEohMother.GetRot (mEohNo, ref mNowRot);
		
		//シーケンス実行
		PlaySubFunc (0, ref mNowPosSeq, ref mEndPosSeq);
		
		// Channels run in this fixed order, position first, so later channels see the position
		// this frame's position commands left in mNowPos.
		PlaySubFunc (1, ref mNowRotSeq, ref mEndRotSeq);
		
		PlaySubFunc (2, ref mNowMotSeq, ref mEndMotSeq);
		
		PlaySubFunc (3, ref mNowAnmSeq, ref mEndAnmSeq);
		
		PlaySubFunc (4, ref mNowColSeq, ref mEndColSeq);
		
		PlaySubFunc (5, ref mNowScaleSeq, ref mEndScaleSeq);
		
		PlaySubFunc (6, ref mNowSeSeq, ref mEndSeSeq);
		
		// The Y angle passes through mg_calc.mgAngleLimit before both values are written back to
		// the handle.
		mNowRot.y = mg_calc.mgAngleLimit (mNowRot.y);
		mEohMother.SetPos (mEohNo, mNowPos);
		mEohMother.SetRot (mEohNo, mNowRot);
		
	}
	
	
	/*	登録系関数群	*/
	
	//位置系遅延命令
	public void PosDelay (int frm) {
		SEN_OBJ_SEQ	seq;
		
		// Queues a wait of frm frames in iparam on the position channel; later position commands
		// run only once its handler reports it done, while other channels keep running.
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_COMMAND_WAIT;
		seq.iparam = frm;
	}
	
	//位置移動
	public void SetPos (Vector3 pos) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_POSITION_SET;
		seq.vect = pos;
	}
	
	
	//位置移動
	public void Move (Vector3 pos, int frame, int type) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Target in vect, duration in iparam, type in iparam2.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_MOVE;
		seq.vect = pos;
		seq.iparam = frame;
		seq.iparam2 = type;
	}
	
	//位置移動
	public void Move2 (Vector3 pos, int frame, int type, float wait) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Same layout as Move, plus wait in param3.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_MOVE2;
		seq.vect = pos;
		seq.iparam = frame;
		seq.param3 = wait;
		seq.iparam2 = type;
	}
	
	//パス開始
	public void InitPas () {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Only the code is set; the other fields stay zero from the slot reset.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_PAS_INIT;
	}
	
	//パスフレーム数
	public void SetPasFrm (int frm) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_POSITION_PAS_FRAME;
		seq.iparam = frm;
	}
	
	//パスに位置の追加
	public void AddPas (Vector3 pos) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_POSITION_ADD_PAS;
		seq.vect = pos;
	}
	
	//パス移動開始
	public void StartPas (int col) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_POSITION_START_PAS;
		seq.iparam = col;
	}
	
	//ジャンプ
	public void Jump (Vector3 end,float gravity, int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Frame count goes in iparam2, not iparam as in Move; gravity goes in param.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_JUMP;
		seq.vect = end;
		seq.param = gravity;
		seq.iparam2 = frame;
	}
	
	//指定のObjectの位置に移動
	public void SetEohFramePos (int eoh_no, string name, int frame, Vector3 add) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Target handle number in iparam, name in name, frame in iparam2, offset in vect.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_SET_EOHFRAMEPOS;
		seq.iparam = eoh_no;
		seq.name = name;
		seq.iparam2 = frame;
		seq.vect = add;
	}
	
	//位置移動
	public void AddPos (Vector3 add, int frame, int type) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_POSITION_ADD;
		seq.vect = add;
		seq.iparam = frame;
		seq.iparam2 = type;
	}
	
	//カメラ注視
	public void AttachCamera (float dist,int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextPosSeq ();
		if (seq == null) return;
		
		// Distance in param, frame in iparam2.
		seq.code = CSceneObjSeqFunc.SOS_POSITION_ATTACH_CAMERA;
		seq.param = dist;
		seq.iparam2 = frame;
	}
	
	//回転系遅延命令
	public void RotDelay (int frm) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextRotSeq ();
		if (seq == null) return;
		
		// Rotation-channel counterpart of PosDelay, with the frame count in iparam.
		seq.code = CSceneObjSeqFunc.SOS_ROTATION_WAIT;
		seq.iparam = frm;
	}
	
	//回転設定
	public void SetRot (Vector3 rot) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextRotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_ROTATION_SET;
		seq.vect = rot;
	}
	
	//回転＆更新
	public void Rotation (Vector3 rot, int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextRotSeq ();
		if (seq == null) return;
		
		// Rotation in vect, frame in iparam; Rotation2 adds type in iparam2 and wait in param3.
		seq.code = CSceneObjSeqFunc.SOS_ROTATION_ADD;
		seq.vect = rot;
		seq.iparam = frame;
	}
	
	//回転＆更新
	public void Rotation2 (Vector3 rot,int frame, int type, float wait) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextRotSeq ();
		if (seq == null) return;
		
		seq.code   = CSceneObjSeqFunc.SOS_ROTATION_ADD2;
		seq.vect   = rot;
		seq.iparam = frame;
		seq.iparam2 = type;
		seq.param3  = wait;
	}
	
	//振り向き
	public void Reference (Vector3 refer, int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextRotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_ROTATION_REFER;
		seq.vect = refer;
		seq.iparam = frame;
	}
	
	//モーション系遅延命令
	public void MotionDelay (int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_WAIT;
		seq.iparam = frame;
	}
	
	//モーションの設定
	public void SetMotion (string name, MTN type, float step = 1.0f) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		// The MTN value is stored as its int in iparam and step in param2, with iparam3 set to 0
		// explicitly. NextMotion uses the same layout under SOS_MOTION_NEXT.
		seq.code = CSceneObjSeqFunc.SOS_MOTION_SET;
		seq.name = name;
		seq.iparam = (int)type;
		seq.param2 = step;
		seq.iparam3 = 0;
	}
	
	//モーションの設定
	public void NextMotion (string name, MTN type, float step = 1.0f) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_NEXT;
		seq.name = name;
		seq.iparam = (int)type;
		seq.param2 = step;
		seq.iparam3 = 0;
	}
	
	//モーション終了を待つ
	public void MotionWait () {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_MOT_WAIT;
	}
	
	//モーションのトリガーセット
	public void SetMotionTrg () {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_MOT_TRG;
	}
	
	//モーションのトリガー待ち
	public void MotionTrgWait () {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_TRG_WAIT;
	}
	
	//ステップ設定
	public void SetStep (float step) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		// Step goes in param here, unlike SetMotion, which uses param2.
		seq.code = CSceneObjSeqFunc.SOS_MOTION_STEP;
		seq.param  = step;
	}
	
	//ステップ設定
	public void SetChengeStep (float step) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_CHENGE_STEP;
		seq.param  = step;
	}
	
	//モーションリセット
	public void ResetMotion () {
		SEN_OBJ_SEQ		seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_RESET;
	}
	
	//モーションの変更
	public void SetMotionNowTime (float time) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_REC_CHENGE;
		seq.param  = time;
	}
	
	//モーションの変更時間
	public void SetMotionWaitTime (float wait) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_REC_WAIT;
		seq.param  = wait;
	}
	
	//アニメードライブに戻す。
	public void NormalDrive () {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextMotSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_MOTION_NORMALDRIVE;
	}
	
	//モーフィング系遅延命令
	public void TexAnimeDelay (int frame) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextAnmSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_TEXANM_WAIT;
		seq.iparam = frame;
	}
	
	//キーフレーム変形
	public void TexAnime (String name, int flg) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextAnmSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_TEXANM_MORPH;
		// A null name is stored as string.Empty, so the slot's name is not left null.
		if (name != null) {
			seq.name = name;
		}
		else {
			seq.name = string.Empty;
		}
		seq.iparam = flg;
	}
	
	//カラー系遅延命令
	public void ColorDelay (int frame) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextColSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_COLOR_WAIT;
		seq.iparam = frame;
	}
	
	//カラー設定
	public void SetColor (Vector4 col, int frame) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextColSeq ();
		if (seq == null) return;
		
		// The colour is written to both vect and color; frame goes in iparam.
		seq.code = CSceneObjSeqFunc.SOS_COLOR_SET;
		seq.vect = col;
		seq.color = col;
		seq.iparam = frame;
	}
	
	//スケール系遅延命令
	public void ScaleDelay (int frame) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextScaleSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_SCALE_WAIT;
		seq.iparam = frame;
	}
	
	//スケール設定
	public void SetScale (Vector3 scale, int frame) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextScaleSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_SCALE_SET;
		seq.vect = scale;
		seq.iparam = frame;
	}
	
	//音系遅延命令
	public void SeDelay (int frame) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextSeSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_SE_WAIT;
		seq.iparam = frame;
	}
	
	//鳴らす
	public void SePlay (int sid,int se_no, int se_pid) {
		SEN_OBJ_SEQ seq;
		
		seq = SearchNextSeSeq ();
		if (seq == null) return;
		
		seq.code = CSceneObjSeqFunc.SOS_SE_PLAY;
		seq.iparam  = sid;
		seq.iparam2 = se_no;
		seq.iparam3 = se_pid;
	}
	
	//DA位置のリセット
	public void ResetDAPosition (int num) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextSeSeq ();
		if (seq == null) return;
		
		// Queued on the sound channel, so it waits behind earlier sound commands.
		seq.code   = CSceneObjSeqFunc.SOS_SE_RESETDA_POSITION;
		seq.iparam = num;
	}
	
	//止める
	public void SeStop (int sid,int se_no, int play_id) {
		SEN_OBJ_SEQ	seq;
		
		seq = SearchNextSeSeq ();
		if (seq == null) return;
		
		// Same layout as SePlay: sid in iparam, se_no in iparam2, play id in iparam3.
		seq.code   = CSceneObjSeqFunc.SOS_SE_STOP;
		seq.iparam  = sid;
		seq.iparam2 = se_no;
		seq.iparam3 = play_id;
	}
	
	//イベントオブジェクトハンドルマザーの設定
	public void SetEventObjectHandleMother (ScriptEventObjectHandleMother eoh) {
		mEohMother = eoh;
	}
	
	/// <summary>
	/// Shallow copy: the pool array, queued slots and call table are shared with obj by reference,
	/// so both objects walk the same queues and Play on either frees those slots. Vector fields are
	/// structs and copied by value.
	/// </summary>
	public void Copy (CSceneObjSeq obj) {
		mSeq			= obj.mSeq;
		mSeqNum		= obj.mSeqNum;
		mNowPosSeq		= obj.mNowPosSeq;
		mEndPosSeq		= obj.mEndPosSeq;
		mNowRotSeq		= obj.mNowRotSeq;
		mEndRotSeq		= obj.mEndRotSeq;
		mNowMotSeq		= obj.mNowMotSeq;
		mEndMotSeq		= obj.mEndMotSeq;
		mNowAnmSeq		= obj.mNowAnmSeq;
		mEndAnmSeq		= obj.mEndAnmSeq;
		mNowColSeq		= obj.mNowColSeq;
		mEndColSeq		= obj.mEndColSeq;
		mNowScaleSeq	= obj.mNowScaleSeq;
		mEndScaleSeq	= obj.mEndScaleSeq;
		mNowSeSeq		= obj.mNowSeSeq;
		mEndSeSeq		= obj.mEndSeSeq;
		mScsObjSeqCallTbl	= obj.mScsObjSeqCallTbl;
		mEohMother	= obj.mEohMother;
		mPosCnt		= obj.mPosCnt;
		mRotCnt		= obj.mRotCnt;
		mMotCnt		= obj.mMotCnt;
		mAnmCnt		= obj.mAnmCnt;
		mColCnt		= obj.mColCnt;
		mScaleCnt		= obj.mScaleCnt;
		mSeCnt		= obj.mSeCnt;
		
		mChara		= obj.mChara;
		mChrId		= obj.mChrId;
		mEohNo		= obj.mEohNo;
		mNowPos 		= obj.mNowPos;
		mNowRot 		= obj.mNowRot;
		mOnePos		= obj.mOnePos;
		mOneRot		= obj.mOneRot;
		mStPos 		= obj.mStPos;
		mStRot 		= obj.mStRot;
		mVeloPos		= obj.mVeloPos;
		mVeloRot		= obj.mVeloRot;
		mAsPframe		= obj.mAsPframe;
		mAsRframe		= obj.mAsRframe;
		mJumpSpos		= obj.mJumpSpos;
		mJumpEpos		= obj.mJumpEpos;
		mOneCol			= obj.mOneCol;
		mOneScale		= obj.mOneScale;
		mChrPas.Copy (obj.mChrPas);
	}
}
