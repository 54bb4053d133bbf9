/*
 * Chooses which talk message code a party member shows. It keeps a normal table and an outline
 * table, and an optional interrupt code that overrides the requested entry. It also holds
 * per-member talk counters and the active map file name. An interrupt set in STEPS mode ends once
 * the controlled character has walked a given distance, tracked by InterruptModeStep. MapInit
 * drops the tables and counters and cancels any pending interrupt.
 */
using UnityEngine;

public class CPartyTalkMesManager : CppClass
{
	public enum INTER_MODE
	{
		INTER_MODE_NONE,
		INTER_MODE_FLOOR,
		INTER_MODE_STEPS,
		INTER_MODE_MAX
	}

	protected bool mOutlineMesFlag;

	protected CTalkMasIdManager mMesData;

	protected CTalkMasIdManager mOutlineMesData;

	protected int mInterruptCode;

	protected CPartyTalkMesManager.INTER_MODE mInterruptMode;

	protected Vector3 mOrigin;

	protected float mRunDist;

	protected float mDist;

	/// <summary>
	/// Indexed by character id 0 to 5; the setters and getters ignore or reject ids outside that
	/// range.
	/// </summary>
	protected int[] mTalkCount = new int[6];

	protected string mLoadMapName;

	public CPartyTalkMesManager()
	{
		this.Initialize();
	}

	protected float DistVector(Vector3 src, Vector3 dest)
	{
		return Vector3.Distance(src, dest);
	}

	public void Initialize()
	{
		this.mMesData = null;
		this.mOutlineMesData = null;
		this.mInterruptCode = -1;
		this.mInterruptMode = CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
		this.mOutlineMesFlag = false;
		for (int i = 0; i < this.mTalkCount.Length; i++)
		{
			this.mTalkCount[i] = 0;
		}
		this.mLoadMapName = string.Empty;
	}

	public void ClearMessageData()
	{
		this.mMesData = (this.mOutlineMesData = null);
	}

	/// <summary>
	/// Leaves mOrigin, mRunDist and mDist unchanged, so a STEPS interrupt set this way measures
	/// from whatever values were stored before.
	/// </summary>
	public void SetInterCode(int ic, CPartyTalkMesManager.INTER_MODE im)
	{
		this.mInterruptCode = ic;
		this.mInterruptMode = im;
	}

	public void SetInterCode(int ic, CPartyTalkMesManager.INTER_MODE im, Vector3 ori, float d)
	{
		this.mInterruptCode = ic;
		this.mInterruptMode = im;
		this.mOrigin = ori;
		// Resets walked distance so the new threshold counts only from ori.
		this.mRunDist = 0f;
		this.mDist = d;
	}

	public int GetInterCode()
	{
		return this.mInterruptCode;
	}

	public bool GetInterInfo(out int code, out int mode, out float x, out float y, out float z, out float dist)
	{
		code = this.mInterruptCode;
		mode = (int)this.mInterruptMode;
		x = this.mOrigin.x;
		y = this.mOrigin.y;
		z = this.mOrigin.z;
		dist = this.mDist;
		// True while some interrupt mode is active; the out values are filled either way.
		return this.mInterruptMode != CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
	}

	public void SetTalkCount(int cid, int cnt)
	{
		if (0 > cid || cid >= 6)
		{
			return;
		}
		this.mTalkCount[cid] = cnt;
		// Because cnt is an int, this triggers only for int.MaxValue, which is stored as 0.
		if (this.mTalkCount[cid] >= 2147483647)
		{
			this.mTalkCount[cid] = 0;
		}
	}

	public int GetTalkCount(int cid)
	{
		if (0 > cid || cid >= 6)
		{
			// -1 tells the caller the id was out of range, since stored counts are written as
			// given.
			return -1;
		}
		return this.mTalkCount[cid];
	}

	public void SetActiveFileName(string fname)
	{
		if (fname != null)
		{
			this.mLoadMapName = fname;
		}
		else
		{
			this.mLoadMapName = string.Empty;
		}
	}

	public string GetActiveFileName()
	{
		return this.mLoadMapName;
	}

	public void SetOutlineFlag(bool ol)
	{
		this.mOutlineMesFlag = ol;
	}

	public bool GetOutlineFlag()
	{
		return this.mOutlineMesFlag;
	}

	public void CreateMessageData(mgCStack mgstack, byte[] fp, int size)
	{
		if (mgstack == null || fp == null)
		{
			return;
		}
		if ((this.mMesData = new CTalkMasIdManager()) == null)
		{
			return;
		}
		this.mMesData.Load(fp, size, mgstack);
	}

	public void CreateOutlineMesData(mgCStack mgstack, BytePtr fp, int size)
	{
		if (mgstack == null || fp.bytes == null)
		{
			return;
		}
		if ((this.mOutlineMesData = new CTalkMasIdManager()) == null)
		{
			return;
		}
		this.mOutlineMesData.Load(fp, size, mgstack);
	}

	public int GetMessageCode(int vid, int ch, int time, int count)
	{
		int result = -1;
		int num = ch;
		// The outline table ignores the interrupt code; the normal table uses mInterruptCode in
		// place of ch whenever it is 0 or more. Returns -1 if the chosen table was never created.
		if (this.mOutlineMesFlag)
		{
			if (this.mOutlineMesData == null)
			{
				return -1;
			}
			result = this.mOutlineMesData.GetMessageCode(vid, num, time, count);
		}
		else
		{
			if (this.mMesData == null)
			{
				return -1;
			}
			if (this.mInterruptCode >= 0)
			{
				num = this.mInterruptCode;
			}
			result = this.mMesData.GetMessageCode(vid, num, time, count);
		}
		return result;
	}

	public void InterruptModeStep(dqCScene no_use_scene)
	{
		switch (this.mInterruptMode)
		{
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR:
			break;
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS:
		{
			// Reads the scene from mloop.GetMainScene rather than the parameter.
			dqCScene mainScene2 = mloop.GetMainScene();
			CCharacter2 controlChara2;
			if ((controlChara2 = mainScene2.GetControlChara()) == null)
			{
				// With no controlled character, the interrupt is cancelled at once.
				this.mInterruptCode = -1;
				this.mInterruptMode = CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
				return;
			}
			Vector3 position = controlChara2.GetPosition();
			// Adds the distance moved since the last call and moves the origin up, so the path
			// length is summed. Example: origin (0,0,0) to (3,4,0) adds 5; with mDist 10, two such
			// steps end the interrupt.
			this.mRunDist += this.DistVector(this.mOrigin, position);
			this.mOrigin = position;
			if (this.mRunDist >= this.mDist)
			{
				this.mInterruptCode = -1;
				this.mInterruptMode = CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
			}
			break;
		}
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE:
			break;
		default:
			return;
		}
	}

	public void MapInit()
	{
		this.mMesData = null;
		this.mOutlineMesData = null;
		for (int i = 0; i < 6; i++)
		{
			this.mTalkCount[i] = 0;
		}
		// Both FLOOR and STEPS interrupts are cancelled on a map change; FLOOR mode is cleared
		// only here or by a new SetInterCode.
		switch (this.mInterruptMode)
		{
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR:
			this.mInterruptCode = -1;
			this.mInterruptMode = CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
			break;
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS:
			this.mInterruptCode = -1;
			this.mInterruptMode = CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE;
			break;
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE:
			break;
		default:
			return;
		}
	}
}
