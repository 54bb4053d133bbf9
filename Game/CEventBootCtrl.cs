/*
 * Holds one pending event trigger tied to the control character: moving at least mDist from an
 * origin, travelling mDist in total, coming closer than mDist, or the scene time crossing a boot
 * time. Each Entry method replaces whatever was armed, and Check is polled, returning -1 until the
 * condition holds, then the event number once, after which it disarms itself.
 */
using UnityEngine;

public class CEventBootCtrl
{
	protected enum BOOT
	{
		BOOT_NONE = -1,
		BOOT_DIST_FAR,
		BOOT_DIST_RUN,
		BOOT_TIMER,
		BOOT_DIST_NEAR
	}

	protected BOOT mCtrl;
	protected int mEventNo;
	protected Vector3 mOrigin;
	protected float mDist;
	protected float mRunDist;
	protected float mOldTime;
	protected float mBootTime;

	public CEventBootCtrl()
	{
		Initialize();
	}
	public void Initialize()
	{
		mCtrl = BOOT.BOOT_NONE;
		mEventNo = -1;
		mOrigin = Vector3.zero;
	}

	public int Check(dqCScene scene)
	{
		if (mEventNo < 0 || mCtrl < 0)
		{
			return -1;
		}
		if (scene == null)
		{
			return -1;
		}
		CCharacter2 cChara;
		if ((cChara = scene.GetControlChara()) == null)
		{
			return -1;
		}
		int retval = -1;
		Vector3 pos;
		switch (mCtrl)
		{
		case BOOT.BOOT_DIST_FAR:
			pos = cChara.GetPosition();
			if (mDist <= mg_calc.mgDistVector(mOrigin, pos))
			{
				retval = mEventNo;
				Initialize();
			}
			break;
		case BOOT.BOOT_DIST_RUN:
			pos = cChara.GetPosition();
			// Adds the distance covered since the last Check and moves the origin up, so the sum
			// is path length; with mDist 10, steps of 4, 4 and 3 fire on the third Check at 11.
			mRunDist += mg_calc.mgDistVector(mOrigin, pos);
			mOrigin = pos;
			if (mRunDist >= mDist)
			{
				retval = mEventNo;
				Initialize();
			}
			break;
		case BOOT.BOOT_TIMER:
			float nowTime = scene.GetTime();
			// The first Check only records the time; firing needs mBootTime to lie after the
			// previous Check's time and at or before this one's, so the crossing is seen exactly
			// once.
			if (mOldTime < 0)
			{
				mOldTime = nowTime;
			}
			if (mOldTime < mBootTime && mBootTime <= nowTime)
			{
				retval = mEventNo;
				Initialize();
			}
			mOldTime = nowTime;
			break;
		case BOOT.BOOT_DIST_NEAR:
			pos = cChara.GetPosition();
			if (mDist > mg_calc.mgDistVector(mOrigin, pos))
			{
				retval = mEventNo;
				Initialize();
			}
			break;
		default:
			Initialize();
			break;
		}
		return retval;
	}

	public bool EntryDistFar(int ev_no, Vector3 p, float d)
	{
		if (mCtrl >= 0)
		{
			Initialize();
		}
		mCtrl = BOOT.BOOT_DIST_FAR;
		mEventNo = ev_no;
		mOrigin = p;
		mDist = d;
		return true;
	}

	public bool EntryDistRun(int ev_no, Vector3 p, float d)
	{
		if (mCtrl >= 0)
		{
			Initialize();
		}
		mCtrl = BOOT.BOOT_DIST_RUN;
		mEventNo = ev_no;
		mOrigin = p;
		mDist = d;
		mRunDist = 0f;
		return true;
	}

	public bool EntryTimer(int ev_no, float t)
	{
		if (mCtrl >= 0)
		{
			Initialize();
		}
		mCtrl = BOOT.BOOT_TIMER;
		mEventNo = ev_no;
		mBootTime = t;
		mOldTime = -1f;
		return true;
	}

	public bool EntryDistNear(int ev_no, Vector3 p, float d)
	{
		if (mCtrl >= 0)
		{
			Initialize();
		}
		mCtrl = BOOT.BOOT_DIST_NEAR;
		mEventNo = ev_no;
		mOrigin = p;
		mDist = d;
		return true;
	}
}
