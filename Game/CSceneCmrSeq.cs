/*
 * Drives a scripted camera from five command queues (position/reference, angle-height-distance,
 * fade, quake and character) that share one fixed pool of SEN_CMR_SEQ entries. Script-facing
 * methods claim a free pool entry, append it to the tail of their queue and fill in its code and
 * parameters; nothing runs until Play. Each Play call reads the active camera and derives the
 * current horizontal angle, height and distance. It then runs queues 0 to 4 through the handler
 * table and finally either writes mNowPos and mNowRef back to the camera or hands control to a
 * character follow procedure. Initialize must supply the pool and SetEventObjectHandleMother must
 * be called before Play, or queued commands are dropped or cleared.
 */
using UnityEngine;

public class CSceneCmrSeq
{
	/// <summary>
	/// Fixed pool of command entries shared by all five queues; an entry is free while its code is
	/// SCMRSID_NON_FUNC.
	/// </summary>
	protected SEN_CMR_SEQ[] mSeq;

	/// <summary>
	/// Number of pool slots scanned by Clear and SearchSeq; both index mSeq up to this count, so it
	/// must not exceed mSeq.Length.
	/// </summary>
	protected int mSeqNum;

	/// <summary>
	/// Head of the position/reference queue (queue 0); PlaySubFunc advances it as commands finish,
	/// and it is null when the queue is empty.
	/// </summary>
	protected SEN_CMR_SEQ mNowPrSeq;

	/// <summary>
	/// Tail of queue 0, where SearchNextPrSeq appends; it is nulled together with the head when the
	/// queue empties, so the next append starts a fresh list.
	/// </summary>
	protected SEN_CMR_SEQ mEndPrSeq;

	/// <summary>
	/// The head and tail pairs below follow the same scheme for the angle-height-distance (1), fade
	/// (2), quake (3) and character (4) queues.
	/// </summary>
	protected SEN_CMR_SEQ mNowAhdSeq;

	protected SEN_CMR_SEQ mEndAhdSeq;

	protected SEN_CMR_SEQ mNowFadeSeq;

	protected SEN_CMR_SEQ mEndFadeSeq;

	protected SEN_CMR_SEQ mNowQuakeSeq;

	protected SEN_CMR_SEQ mEndQuakeSeq;

	protected SEN_CMR_SEQ mNowCharaSeq;

	protected SEN_CMR_SEQ mEndCharaSeq;

	/// <summary>
	/// Handler table indexed by command code; each handler receives the entry and this object and
	/// returns an int that PlaySubFunc interprets.
	/// </summary>
	protected CSceneCmrSeqFunc mScsCmrSeqCallTbl;

	public ScriptEventObjectHandleMother mEohMother;

	public CAnxietyCameraInfo mAci = new CAnxietyCameraInfo();

	/// <summary>
	/// While non-null, consumed queue-0 entries are not returned to the pool (see GetNextSeq), and
	/// a handler result of 2 resumes queue 0 from the entry after this one.
	/// </summary>
	public SEN_CMR_SEQ mPrKeep;

	/// <summary>
	/// Same role as mPrKeep for queue 1.
	/// </summary>
	public SEN_CMR_SEQ mAhdKeep;

	public int mPrCnt;

	public int mAhdCnt;

	public int mFadeCnt;

	public int mQuakeCnt;

	public int mCharaCnt;

	/// <summary>
	/// Camera position and reference for the current frame; Play loads them from the camera and
	/// writes them back after the queues run, unless a sync object is active.
	/// </summary>
	public Vector3 mNowPos;

	public Vector3 mNowRef;

	public CameraID mNowCameraID;

	/// <summary>
	/// Horizontal angle, height and horizontal distance derived from mNowPos and mNowRef at the
	/// start of each Play.
	/// </summary>
	public float mNowAngle;

	public float mNowHeight;

	public float mNowDist;

	public bool mSyncFlg;

	public int mSyncEohId;

	public int mSyncMode;

	public Vector3 mSyncOfsRef;

	public string mSyncFname;

	public float mSyncAngle;

	public float mSyncHeight;

	public float mSyncDist;

	public Vector3 mOnePos;

	public Vector3 mOneRef;

	public float mOneAngle;

	public float mStAngle;

	public float mOneHeight;

	public float mOneDist;

	public Vector3 mStPos;

	public Vector3 mStRef;

	public Vector3 mVeloPos;

	public Vector3 mVeloRef;

	public int mAsFrame;

	public Vector3 mSlowPos;

	public Vector3 mSlowRef;

	public Vector3 mSlowAhd;

	/// <summary>
	/// When set, Play starts from mQuakePos and mQuakeRef instead of the camera's own position and
	/// reference.
	/// </summary>
	public bool mQuakeFlg;

	public CCameraPas mCmrPas = new CCameraPas();

	public Vector3 mQuake;

	public Vector3 mQuakePos;

	public Vector3 mQuakeRef;

	/// <summary>
	/// The handler table is built before ZeroInitialize runs. Until Initialize attaches a pool,
	/// mSeqNum is zero, so SearchSeq finds nothing and every command method drops its command.
	/// </summary>
	public CSceneCmrSeq() : base()
	{
		mNowPos = Vector3.zero;
		mNowRef = Vector3.zero;
		mSyncOfsRef = Vector3.zero;
		mSyncFname = string.Empty;
		mOnePos = Vector3.zero;
		mOneRef = Vector3.zero;
		mStPos = Vector3.zero;
		mStRef = Vector3.zero;
		mVeloPos = Vector3.zero;
		mVeloRef = Vector3.zero;
		mSlowPos = Vector3.zero;
		mSlowRef = Vector3.zero;
		mSlowAhd = Vector3.zero;
		mQuake = Vector3.zero;
		mQuakePos = Vector3.zero;
		mQuakeRef = Vector3.zero;
		mScsCmrSeqCallTbl = new CSceneCmrSeqFunc();
		ZeroInitialize();
	}

	protected void AddVector(ref Vector3 ans, Vector3 src, Vector3 plus)
	{
		ans = src + plus;
	}

	protected void SubVector(ref Vector3 ans, Vector3 src, Vector3 sub)
	{
		ans = src - sub;
	}

	protected void DivVector(ref Vector3 ans, Vector3 src, float div)
	{
		ans = src / div;
	}

	protected void NormalizeVector(ref Vector3 nor, Vector3 src)
	{
		nor = src.normalized;
	}

	protected float DistVector(Vector3 src, Vector3 dest)
	{
		return Vector3.Distance(src, dest);
	}

	/// <summary>
	/// Returns an entry to the pool: SCMRSID_NON_FUNC marks it free for SearchSeq, and clearing
	/// next unlinks it from its queue.
	/// </summary>
	protected void InitSceneCmrSeq(SEN_CMR_SEQ seq)
	{
		seq.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_NON_FUNC;
		seq.pos = Vector3.zero;
		seq.refer = Vector3.zero;
		seq.param = (seq.param2 = (seq.param3 = 0f));
		seq.iparam = (seq.iparam2 = (seq.iparam3 = 0));
		seq.name = string.Empty;
		seq.next = null;
	}

	/// <summary>
	/// Frees every entry of a queue by walking it with GetNextSeq in mode 2, which resets each
	/// entry unconditionally and returns the successor read before the reset. The loop body is
	/// empty; all the work happens in the iterator step.
	/// </summary>
	protected void ClearCmrSeqCommand(CSceneCmrSeq obj, SEN_CMR_SEQ seq)
	{
		for (SEN_CMR_SEQ entry = seq; entry != null; entry = obj.GetNextSeq(entry, 2))
		{
		}
	}

	/// <summary>
	/// Runs one queue for a frame, starting at root_seq. A handler result of 1 stops the queue with
	/// that entry still at the head, so it runs again next frame. Any other result moves on,
	/// freeing the finished entry through GetNextSeq. Result 2 first swaps the entry for the kept
	/// entry of queue 0 or 1. Example: queue A→B→C with mPrKeep=A; if B returns 2, entry becomes A,
	/// the step yields B again, and A and B stay claimed.
	/// </summary>
	protected void PlaySubFunc(int icnt, ref SEN_CMR_SEQ root_seq, ref SEN_CMR_SEQ end_seq)
	{
		SEN_CMR_SEQ entry = root_seq;
		for (; entry != null; entry = GetNextSeq(entry, icnt))
		{
			// Codes 1 to 38 index the handler table; any other code ends the whole queue at once
			// without running that entry.
			if ((int)entry.code > 0 && (int)entry.code < 39)
			{
				int result = mScsCmrSeqCallTbl.mFunc[(int)entry.code](entry, this);
				if (result != 0)
				{
					if (result == 1)
					{
						break;
					}
					if (result == 2)
					{
						// In queue 2, result 2 breaks without changing the entry, and queues 3 and
						// 4 match no case; all three take the normal step.
						switch (icnt)
						{
						case 0:
							entry = mPrKeep;
							break;
						case 1:
							entry = mAhdKeep;
							break;
						case 2:
							break;
						}
					}
				}
				continue;
			}
			entry = null;
			break;
		}
		// Writes back the entry that stopped the loop, or null when the queue ran out; an emptied
		// queue also drops its tail, so the next append sets both ends.
		root_seq = entry;
		if (entry == null)
		{
			end_seq = null;
		}
	}

	/// <summary>
	/// Resets every field and detaches the pool without freeing queued entries, unlike Clear, which
	/// walks each queue first; the constructor and Initialize call it before a pool is attached.
	/// </summary>
	public void ZeroInitialize()
	{
		mSeq = null;
		mSeqNum = 0;
		mNowPos = Vector3.zero;
		mNowRef = Vector3.zero;
		mPrKeep = null;
		mAhdKeep = null;
		mPrCnt = 0;
		mAhdCnt = 0;
		mFadeCnt = 0;
		mQuakeCnt = 0;
		mCharaCnt = 0;
		mNowAngle = (mNowHeight = (mNowDist = 0f));
		mSyncFlg = false;
		mSyncEohId = -1;
		mSyncMode = 0;
		mSyncOfsRef = Vector3.zero;
		mSyncFname = string.Empty;
		mSyncAngle = (mSyncHeight = (mSyncDist = 0f));
		mOnePos = Vector3.zero;
		mOneRef = Vector3.zero;
		mOneAngle = (mOneHeight = (mOneDist = 0f));
		mStPos = Vector3.zero;
		mStRef = Vector3.zero;
		mVeloPos = Vector3.zero;
		mVeloRef = Vector3.zero;
		mAsFrame = 0;
		mSlowPos = Vector3.zero;
		mSlowRef = Vector3.zero;
		mSlowAhd = Vector3.zero;
		mQuakeFlg = false;
		mCmrPas.Initialize();
		mQuake = Vector3.zero;
		mQuakePos = Vector3.zero;
		mQuakeRef = Vector3.zero;
		mNowPrSeq = null;
		mEndPrSeq = null;
		mNowAhdSeq = null;
		mEndAhdSeq = null;
		mNowFadeSeq = null;
		mEndFadeSeq = null;
		mNowQuakeSeq = null;
		mEndQuakeSeq = null;
		mNowCharaSeq = null;
		mEndCharaSeq = null;
	}

	/// <summary>
	/// Attaches a pool of num entries and, through Clear, marks every one free. The anxiety camera
	/// settings that follow are fixed constants applied on every initialization.
	/// </summary>
	public void Initialize(SEN_CMR_SEQ[] seq, int num)
	{
		ZeroInitialize();
		mSeq = seq;
		mSeqNum = num;
		Clear();
		mAci.Initialize();
		mAci.roll_length = 0.0061359233f;
		mAci.shake_length = new Vector4(0.002f, 0.006f, 0.0015f, 0.0005f);
		mAci.shake_length = new Vector4(0.002f, 0.006f, 0.0015f, 0.0005f);
		mAci.shake_step = new Vector4(0.09738937f, 1.2597786f, 0.11623893f, 0.3173009f);
		mAci.roll_step = new Vector4(0.02199115f, 0.03455752f, 0.07225663f, 0.091106184f);
	}

	/// <summary>
	/// Empties all five queues and then resets every pool entry, so claimed entries that no queue
	/// head reaches are freed as well. Each queue is walked before its head is nulled, because
	/// ClearCmrSeqCommand needs the head.
	/// </summary>
	public void Clear()
	{
		mPrKeep = null;
		mAhdKeep = null;
		mPrCnt = 0;
		mAhdCnt = 0;
		mFadeCnt = 0;
		mQuakeCnt = 0;
		mCharaCnt = 0;
		mNowPos = Vector3.zero;
		mNowRef = Vector3.zero;
		mNowAngle = (mNowHeight = (mNowDist = 0f));
		mSyncFlg = false;
		mSyncEohId = -1;
		mSyncMode = 0;
		mSyncOfsRef = Vector3.zero;
		mSyncFname = string.Empty;
		mSyncAngle = (mSyncHeight = (mSyncDist = 0f));
		mOnePos = Vector3.zero;
		mOneRef = Vector3.zero;
		mOneAngle = (mOneHeight = (mOneDist = 0f));
		mStPos = Vector3.zero;
		mStRef = Vector3.zero;
		mVeloPos = Vector3.zero;
		mVeloRef = Vector3.zero;
		mAsFrame = 0;
		mSlowPos = Vector3.zero;
		mSlowRef = Vector3.zero;
		mSlowAhd = Vector3.zero;
		mQuakeFlg = false;
		mCmrPas.Initialize();
		mQuake = Vector3.zero;
		mQuakePos = Vector3.zero;
		mQuakeRef = Vector3.zero;
		ClearCmrSeqCommand(this, mNowPrSeq);
		mNowPrSeq = null;
		mEndPrSeq = null;
		ClearCmrSeqCommand(this, mNowAhdSeq);
		mNowAhdSeq = null;
		mEndAhdSeq = null;
		ClearCmrSeqCommand(this, mNowFadeSeq);
		mNowFadeSeq = null;
		mEndFadeSeq = null;
		ClearCmrSeqCommand(this, mNowQuakeSeq);
		mNowQuakeSeq = null;
		mEndQuakeSeq = null;
		ClearCmrSeqCommand(this, mNowCharaSeq);
		mNowCharaSeq = null;
		mEndCharaSeq = null;
		// Without a pool (before Initialize, or with num zero or less), only the queues are
		// cleared.
		if (mSeq == null || mSeqNum <= 0)
		{
			return;
		}
		int i = 0;
		int count = mSeqNum;
		while (i != count)
		{
			InitSceneCmrSeq(mSeq[i]);
			i++;
		}
	}

	/// <summary>
	/// True once the position, angle, fade and quake queues are all empty; the character queue is
	/// not consulted.
	/// </summary>
	public bool CheckEnd()
	{
		if (mNowPrSeq == null && mNowAhdSeq == null && mNowFadeSeq == null && mNowQuakeSeq == null)
		{
			return true;
		}
		return false;
	}

	public bool CheckEndQuake()
	{
		return mNowQuakeSeq == null;
	}

	/// <summary>
	/// Per-frame driver: camera state is read before the queues run, so handlers see this frame's
	/// values, and it is written back afterwards.
	/// </summary>
	public void Play()
	{
		mNowCameraID = App.mainEvent.mScriptData.GetActiveCameraID();
		CCameraControl camera = (CCameraControl)(object)App.mainEvent.mScriptData.GetCamera(mNowCameraID);
		// A missing camera or event object handle mother discards all queued commands rather than
		// keeping them for a later frame.
		if (camera == null)
		{
			Clear();
			return;
		}
		if (mEohMother == null)
		{
			Clear();
			return;
		}
		mNowPos = camera.GetPos();
		mNowRef = camera.GetRef();
		if (mQuakeFlg)
		{
			mNowPos = mQuakePos;
			mNowRef = mQuakeRef;
		}
		// The angle comes from the horizontal direction from position to reference. Example: pos
		// (0,5,0) and ref (0,1,10) give direction (0,0,1), angle Atan2(0,-1)=π, height 4 and
		// distance 10. If the two points share x and z, the normalized vector is zero and the
		// angle is 0.
		Vector3 v = default(Vector3);
		SubVector(ref v, mNowRef, mNowPos);
		Vector3 nor = new Vector3(v.x, 0f, v.z);
		NormalizeVector(ref nor, nor);
		mNowAngle = Mathf.Atan2(0f - nor.x, 0f - nor.z);
		mNowHeight = mNowPos.y - mNowRef.y;
		Vector3 src = mNowPos;
		src.y = 0f;
		Vector3 dest = mNowRef;
		dest.y = 0f;
		mNowDist = DistVector(src, dest);
		// Queues run in a fixed order, 0 to 4, within one frame, so a later queue's handlers see
		// any fields that earlier ones changed.
		for (int i = 0; i < 5; i++)
		{
			switch (i)
			{
			case 0:
				PlaySubFunc(i, ref mNowPrSeq, ref mEndPrSeq);
				break;
			case 1:
				PlaySubFunc(i, ref mNowAhdSeq, ref mEndAhdSeq);
				break;
			case 2:
				PlaySubFunc(i, ref mNowFadeSeq, ref mEndFadeSeq);
				break;
			case 3:
				PlaySubFunc(i, ref mNowQuakeSeq, ref mEndQuakeSeq);
				break;
			case 4:
				PlaySubFunc(i, ref mNowCharaSeq, ref mEndCharaSeq);
				break;
			}
		}
		// With sync active the camera is not set here. Instead, a follow procedure holding this
		// object is added to the late update of the character found through mEohMother by
		// mSyncEohId.
		if (mSyncFlg)
		{
			CCharacter2 character = mEohMother.GetCharacter(mSyncEohId);
			if (character.unityCharacter != null)
			{
				UnityCharacter.CameraFollowFrameProc procedure = new UnityCharacter.CameraFollowFrameProc(this);
				character.unityCharacter.AddLateUpdateProc(procedure);
			}
		}
		else
		{
			camera.SetPos(mNowPos);
			camera.SetRef(mNowRef);
		}
		// Runs on both the sync and the direct path, after the position has been decided.
		mAci.Step(camera);
	}

	/// <summary>
	/// Linear scan for the first free pool entry; it returns null when all mSeqNum entries are in
	/// use, and every command method then drops its command without notice. The returned entry
	/// stays free until the caller sets its code.
	/// </summary>
	public SEN_CMR_SEQ SearchSeq()
	{
		SEN_CMR_SEQ[] array = mSeq;
		int i = 0;
		int count = mSeqNum;
		while (i != count)
		{
			if (array[i].code == CSceneCmrSeqFunc.SCMRSID.SCMRSID_NON_FUNC)
			{
				array[i].next = null;
				return array[i];
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Claims a free entry and appends it to queue 0. Example: with only A queued, head and tail
	/// are A; after the call, A.next is the new entry B, the tail is B and the head is still A. On
	/// an empty queue the entry becomes both head and tail.
	/// </summary>
	public SEN_CMR_SEQ SearchNextPrSeq()
	{
		SEN_CMR_SEQ entry = SearchSeq();
		if (entry == null)
		{
			return null;
		}
		if (mEndPrSeq != null)
		{
			mEndPrSeq.next = entry;
		}
		mEndPrSeq = entry;
		entry.next = null;
		if (mNowPrSeq == null)
		{
			mNowPrSeq = entry;
		}
		return entry;
	}

	/// <summary>
	/// Same append scheme for queue 1; the fade, quake and character versions below follow it as
	/// well.
	/// </summary>
	public SEN_CMR_SEQ SearchNextAhdSeq()
	{
		SEN_CMR_SEQ entry = SearchSeq();
		if (entry == null)
		{
			return null;
		}
		if (mEndAhdSeq != null)
		{
			mEndAhdSeq.next = entry;
		}
		mEndAhdSeq = entry;
		entry.next = null;
		if (mNowAhdSeq == null)
		{
			mNowAhdSeq = entry;
		}
		return entry;
	}

	public SEN_CMR_SEQ SearchNextFadeSeq()
	{
		SEN_CMR_SEQ entry = SearchSeq();
		if (entry == null)
		{
			return null;
		}
		if (mEndFadeSeq != null)
		{
			mEndFadeSeq.next = entry;
		}
		mEndFadeSeq = entry;
		entry.next = null;
		if (mNowFadeSeq == null)
		{
			mNowFadeSeq = entry;
		}
		return entry;
	}

	public SEN_CMR_SEQ SearchNextQuakeSeq()
	{
		SEN_CMR_SEQ entry = SearchSeq();
		if (entry == null)
		{
			return null;
		}
		if (mEndQuakeSeq != null)
		{
			mEndQuakeSeq.next = entry;
		}
		mEndQuakeSeq = entry;
		entry.next = null;
		if (mNowQuakeSeq == null)
		{
			mNowQuakeSeq = entry;
		}
		return entry;
	}

	public SEN_CMR_SEQ SearchNextCharaSeq()
	{
		SEN_CMR_SEQ entry = SearchSeq();
		if (entry == null)
		{
			return null;
		}
		if (mEndCharaSeq != null)
		{
			mEndCharaSeq.next = entry;
		}
		mEndCharaSeq = entry;
		entry.next = null;
		if (mNowCharaSeq == null)
		{
			mNowCharaSeq = entry;
		}
		return entry;
	}

	/// <summary>
	/// Returns the successor of seq and, unless the queue has a kept entry, frees seq back to the
	/// shared pool by resetting it to SCMRSID_NON_FUNC. The successor is read first because the
	/// reset clears next. Fade, quake and character queues (seq_no 2, 3 and 4) differ here: they
	/// are always reset.
	/// </summary>
	public SEN_CMR_SEQ GetNextSeq(SEN_CMR_SEQ seq, int seq_no)
	{
		if (seq == null)
		{
			return null;
		}
		SEN_CMR_SEQ next = seq.next;
		switch (seq_no)
		{
		case 2:
		case 3:
		case 4:
			InitSceneCmrSeq(seq);
			break;
		// While mPrKeep is set, consumed queue-0 entries stay claimed and linked, which
		// PlaySubFunc relies on when it resumes from mPrKeep.
		case 0:
			if (mPrKeep == null)
			{
				InitSceneCmrSeq(seq);
			}
			break;
		case 1:
			if (mAhdKeep == null)
			{
				InitSceneCmrSeq(seq);
			}
			break;
		}
		return next;
	}

	/// <summary>
	/// Queue-0 commands: each claims an entry through SearchNextPrSeq and stores its arguments in
	/// fixed fields, with any frame count in iparam.
	/// </summary>
	public void PRDelay(int frm)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_PRDELAY;
			entry.iparam = frm;
		}
	}

	public void SetPos(Vector3 pos)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_POS;
			entry.pos = pos;
		}
	}

	public void SetRef(Vector3 refer)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_REF;
			entry.refer = refer;
		}
	}

	public void Move(Vector3 pos, Vector3 refer, int frm)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE;
			entry.pos = pos;
			entry.refer = refer;
			entry.iparam = frm;
		}
	}

	/// <summary>
	/// Extended variant: type goes in iparam2 and wait in param3, beside the frame count in iparam;
	/// MoveRef2 and MovePos2 use the same layout.
	/// </summary>
	public void Move2(Vector3 pos, Vector3 refer, int frm, int type, float wait)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE2;
			entry.pos = pos;
			entry.refer = refer;
			entry.iparam = frm;
			entry.param3 = wait;
			entry.iparam2 = type;
		}
	}

	public void MoveRef(Vector3 refer, int frm)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_REF;
			entry.refer = refer;
			entry.iparam = frm;
		}
	}

	public void MoveRef2(Vector3 refer, int frm, int type, float wait)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_REF2;
			entry.refer = refer;
			entry.iparam = frm;
			entry.iparam2 = type;
			entry.param3 = wait;
		}
	}

	public void MovePos(Vector3 pos, int frm)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_POS;
			entry.pos = pos;
			entry.iparam = frm;
		}
	}

	public void MovePos2(Vector3 pos, int frm, int type, float wait)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_POS2;
			entry.pos = pos;
			entry.iparam = frm;
			entry.iparam2 = type;
			entry.param3 = wait;
		}
	}

	public void InitPas()
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_INIT_PAS;
		}
	}

	public void SetPasFrm(int frm)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_PAS_FRM;
			entry.iparam = frm;
		}
	}

	public void AddPas(Vector3 pos, Vector3 refer)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_ADD_PAS;
			entry.pos = pos;
			entry.refer = refer;
		}
	}

	public void StartPas()
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_START_PAS;
		}
	}

	/// <summary>
	/// slow goes in param and the frame count in iparam; AHDSlowing keeps its frame count in
	/// iparam2 instead.
	/// </summary>
	public void PRSlowing(float slow, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_PR_SLOW;
			entry.param = slow;
			entry.iparam = frame;
		}
	}

	public void PRKeep()
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_PR_KEEP;
		}
	}

	public void PRReturn()
	{
		SEN_CMR_SEQ entry = SearchNextPrSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_PR_RETURN;
		}
	}

	public void AHDDelay(int frm)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_AHDDELAY;
			entry.iparam = frm;
		}
	}

	public void SetAngle(float ang)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_ANGLE;
			entry.param = ang;
		}
	}

	public void SetHeight(float height)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_HEIGHT;
			entry.param = height;
		}
	}

	public void SetDist(float dist)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_DIST;
			entry.param = dist;
		}
	}

	/// <summary>
	/// Packs angle, height and distance into pos x, y and z; MoveAHD, MoveAHD2 and the long
	/// SetSyncObj use the same packing.
	/// </summary>
	public void SetAHD(float ang, float height, float dist)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_AHD;
			entry.pos[0] = ang;
			entry.pos[1] = height;
			entry.pos[2] = dist;
		}
	}

	public void MoveAHD(float ang, float height, float dist, int frm)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_AHD;
			entry.pos[0] = ang;
			entry.pos[1] = height;
			entry.pos[2] = dist;
			entry.iparam = frm;
		}
	}

	public void MoveAHD2(float ang, float height, float dist, int frm, int type, float wait)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_MOVE_AHD2;
			entry.pos[0] = ang;
			entry.pos[1] = height;
			entry.pos[2] = dist;
			entry.iparam = frm;
			entry.iparam2 = type;
			entry.param3 = wait;
		}
	}

	/// <summary>
	/// ofs_ref goes in refer, eoh_id in iparam and mode in iparam2; an empty name is stored as
	/// null.
	/// </summary>
	public void SetSyncObj(int eoh_id, Vector3 ofs_ref, float ang, float height, float dist, int mode, string name)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_SYNC_OBJ;
			entry.refer = ofs_ref;
			entry.pos[0] = ang;
			entry.pos[1] = height;
			entry.pos[2] = dist;
			entry.iparam = eoh_id;
			entry.iparam2 = mode;
			if (name != string.Empty)
			{
				entry.name = name;
			}
			else
			{
				entry.name = null;
			}
		}
	}

	/// <summary>
	/// Short form: zero offset and mode 3. Angle, height and distance are not written, so pos keeps
	/// the zero that InitSceneCmrSeq set when the entry was freed.
	/// </summary>
	public void SetSyncObj(int eoh_id, string name)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_SET_SYNC_OBJ;
			entry.refer = new Vector3(0f, 0f, 0f);
			entry.iparam = eoh_id;
			entry.iparam2 = 3;
			entry.name = name;
		}
	}

	public void ReleaseSyncObj()
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_RELEASE_SYNC_OBJ;
		}
	}

	public void AHDSlowing(float slow, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_AHD_SLOWING;
			entry.param = slow;
			entry.iparam2 = frame;
		}
	}

	public void AHDKeep()
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_AHD_KEEP;
		}
	}

	public void AHDReturn()
	{
		SEN_CMR_SEQ entry = SearchNextAhdSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_AHD_RETURN;
		}
	}

	/// <summary>
	/// Queue-2 commands; FadeIn and FadeOut pack the colour into pos as r, g and b, with the count
	/// in iparam.
	/// </summary>
	public void FadeDelay(int cnt)
	{
		SEN_CMR_SEQ entry = SearchNextFadeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_FASE_DELAY;
			entry.iparam = cnt;
		}
	}

	public void FadeInit()
	{
		SEN_CMR_SEQ entry = SearchNextFadeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_FASE_INIT;
		}
	}

	public void FadeIn(int cnt, float r, float g, float b)
	{
		SEN_CMR_SEQ entry = SearchNextFadeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_FASE_IN;
			entry.iparam = cnt;
			entry.pos[0] = r;
			entry.pos[1] = g;
			entry.pos[2] = b;
		}
	}

	public void FadeOut(int cnt, float r, float g, float b)
	{
		SEN_CMR_SEQ entry = SearchNextFadeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_FASE_OUT;
			entry.iparam = cnt;
			entry.pos[0] = r;
			entry.pos[1] = g;
			entry.pos[2] = b;
		}
	}

	public void QuakeDelay(int frame)
	{
		SEN_CMR_SEQ entry = SearchNextQuakeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_QUAKE_DELAY;
			entry.iparam = frame;
		}
	}

	public void Quake(Vector3 quake, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextQuakeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_QUAKE;
			entry.pos = quake;
			entry.iparam = frame;
		}
	}

	/// <summary>
	/// With a negative frame, the offset is first divided by that frame; x and z are then zeroed,
	/// so only the vertical part remains. Example: quake (3,6,9) with frame -2 gives (0,-3,0); with
	/// frame 30 it gives (0,6,0).
	/// </summary>
	public void Quake2(Vector3 quake, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextQuakeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_QUAKE2;
			entry.pos = quake;
			entry.iparam = frame;
			if (frame <= -1)
			{
				DivVector(ref entry.pos, entry.pos, entry.iparam);
			}
			entry.pos[0] = 0f;
			entry.pos[2] = 0f;
		}
	}

	/// <summary>
	/// len goes in pos, a_len in param2 and the frame count in iparam.
	/// </summary>
	public void Anxiety(float a_len, Vector3 len, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextQuakeSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_ANXIETY;
			entry.pos = len;
			entry.iparam = frame;
			entry.param2 = a_len;
		}
	}

	public void CharaDelay(int frame)
	{
		SEN_CMR_SEQ entry = SearchNextCharaSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_CHARA_DELAY;
			entry.iparam = frame;
		}
	}

	/// <summary>
	/// chr_no goes in iparam, dist in param2 and the frame count in iparam3, unlike most commands,
	/// which keep frames in iparam.
	/// </summary>
	public void CharaAttach(int chr_no, float dist, int frame)
	{
		SEN_CMR_SEQ entry = SearchNextCharaSeq();
		if (entry != null)
		{
			entry.code = CSceneCmrSeqFunc.SCMRSID.SCMRSID_CHARA_ATTACH;
			entry.iparam = chr_no;
			entry.param2 = dist;
			entry.iparam3 = frame;
		}
	}

	/// <summary>
	/// Must be set before Play; until then, each Play call clears every queue.
	/// </summary>
	public void SetEventObjectHandleMother(ScriptEventObjectHandleMother eoh)
	{
		mEohMother = eoh;
	}
}
