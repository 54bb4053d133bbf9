/*
 * Moves a camera along a spline through up to 16 stored positions, with a second spline for the
 * point it looks at. Callers store the point pairs and set a total frame count. They then call
 * Setup to build both splines, call Run, and call Step once per frame until CheckEnd is true.
 */
using UnityEngine;

public class CCameraPas
{
	protected int mPointNum;
	protected int	mFrame;
	protected Vector3[] mCmrPos = new Vector3[CMR_PAS_MAX];
	protected Vector3[] mCmrRef = new Vector3[CMR_PAS_MAX];
	protected C3DSpline mSplinePos;
	protected C3DSpline mSplineRef;
	protected bool mRunFlag;

	public const int CMR_PAS_MAX = 16;

	public CCameraPas()
	{
		mSplinePos = new C3DSpline();
		mSplineRef = new C3DSpline();
		this.Initialize();
	}

	public int AddCameraPas(Vector3 pos, Vector3 refer)
	{
		if(mPointNum >= CMR_PAS_MAX)
		{
			return 1;
		}
		mCmrPos[mPointNum] = pos;
		mCmrRef[mPointNum] = refer;
		mPointNum++;
		return 0;
	}

	/// <summary>
	/// Inserts by carrying each displaced pair up one slot: with A, B, C stored, inserting X at 1
	/// gives A, X, B, C. When the array is full, the last pair drops off and the count stays at 16.
	/// </summary>
	public int InsCameraPas(int no, Vector3 pos, Vector3 refer)
	{
		if(no >= CMR_PAS_MAX)
		{
			return 1;
		}
		int i;
		Vector3 iposm, irefm, isavepm, isaverm;
		iposm = pos;
		irefm = refer;

		for(i = no; i<= mPointNum; i++)
		{
			if( i == CMR_PAS_MAX)
			{
				break;
			}

			isavepm = mCmrPos[i];
			isaverm = mCmrRef[i];

			mCmrPos[i] = iposm;
			mCmrRef[i] = irefm;

			iposm = isavepm;
			irefm = isaverm;
		}

		mPointNum++;

		if (mPointNum >= CMR_PAS_MAX)
		{
			mPointNum = CMR_PAS_MAX;
		}

		return 0;
	}

	public int SetCameraPas(int no, Vector3 pos, Vector3 refer)
	{
		if(no >= CMR_PAS_MAX)
		{
			return 1;
		}
		mCmrPos[no] = pos;
		mCmrRef[no] = refer;

		return 0;
	}

	public int GetCameraPas( int no, ref Vector3 pos, ref Vector3 refer)
	{
		if(no >= CMR_PAS_MAX)
		{
			return 1;
		}
		pos = mCmrPos[no];
		refer = mCmrRef[no];
		return 0;
	}

	/// <summary>
	/// Pairs after no shift down one slot, and the count drops but never below zero.
	/// </summary>
	public int DelCameraPas( int no)
	{
		if(no >= CMR_PAS_MAX)
		{
			return 1;
		}

		for (int i = no; i < mPointNum; i++)
		{
			if (i + 1 < CMR_PAS_MAX)
			{
				mCmrPos[i] = mCmrPos[i+1];
				mCmrRef[i] = mCmrRef[i+1];

			}
			else
			{
				mCmrPos[i] = Vector3.zero;
				mCmrRef[i] = Vector3.zero;
			}
		}
		mPointNum--;
		if (mPointNum < 0)
		{
			mPointNum = 0;
		}

		return 0;
	}

	public int GetPointNum()
	{
		return mPointNum;
	}

	public int SetFrame(int frm)
	{
		mFrame = frm;

		return 0;
	}

	public int GetFrame()
	{
		return mFrame;
	}

	public void Initialize()
	{
		for (int i = 0; i < CMR_PAS_MAX; i++)
		{
			mCmrPos[i] = Vector3.zero;
			mCmrRef[i] = Vector3.zero;
		}

		mPointNum = 0;
		mRunFlag = false;
		mFrame = 0;
		mSplinePos.Initialize();
		mSplineRef.Initialize();
	}

	/// <summary>
	/// Each segment gets mFrame / (points - 1) frames, so 90 frames over 4 points gives 30 per
	/// segment. Each spline is first built with speed 0 and walked with Step, summing the distances
	/// between successive samples. That length divided by mFrame becomes the speed for the final
	/// build. Returns 1 with no points.
	/// </summary>
	public int Setup()
	{
		int i;
		int[] iflame = new int[CMR_PAS_MAX];
		float[] ilength = new float[CMR_PAS_MAX];
		float tlength = 0.0f;
		float speedp;
		Vector3 vlast, vnow;
		vlast = vnow = Vector3.zero;
		
		if(mPointNum <= 0)
		{
			return 1;
		}

		for(i = 0; i < mPointNum - 1; i++)
		{
			ilength[i] = Vector3.Distance(mCmrPos[i], mCmrPos[i+1]);
			tlength += ilength[i];
		}

		for(i = 0; i < mPointNum - 1; i++)
		{
			iflame[i] = mFrame / (mPointNum - 1);
		}

		mSplinePos.SetUpSpline(mCmrPos, iflame, mPointNum, 0.0f);

		tlength = 0.0f;

		for(;;)
		{
			mSplinePos.GetNowXYZ(ref vlast);
			
			if (mSplinePos.Step() != 0)
			{
				break;
			}

			mSplinePos.GetNowXYZ(ref vnow);

			tlength += Vector3.Distance(vlast, vnow);
		}
		speedp = tlength / mFrame;

		mSplinePos.SetUpSpline(mCmrPos, iflame, mPointNum, speedp);

		tlength = 0.0f;

		for(i = 0; i < mPointNum - 1; i++)
		{
			ilength[i] = Vector3.Distance(mCmrRef[i], mCmrRef[i+1]);
			tlength += ilength[i];
		}

		for(i = 0; i < mPointNum - 1; i++)
		{
			iflame[i] = mFrame / (mPointNum - 1);
		}

		mSplineRef.SetUpSpline(mCmrRef, iflame, mPointNum, 0.0f);

		tlength = 0.0f;

		for(;;)
		{
			mSplineRef.GetNowXYZ(ref vlast);
			
			if (mSplineRef.Step() != 0)
			{
				break;
			}

			mSplineRef.GetNowXYZ(ref vnow);

			tlength += Vector3.Distance(vlast, vnow);
		}
		speedp = tlength / mFrame;

		mSplineRef.SetUpSpline(mCmrRef, iflame, mPointNum, speedp);

		return 0;
	}

	public void Run()
	{
		mRunFlag = true;
	}

	public void Step(ref Vector3 pos, ref Vector3 refer)
	{
		bool ipos = false, iref = false;
		
		if (mRunFlag == false)
		{
			return;
		}
		// Both splines step on every call. The run ends only when both report their end in the
		// same call, and that call still outputs positions.
		if (mSplinePos.StepS() != 0)
		{
			ipos = true;
		}
		if (mSplineRef.StepS() != 0)
		{
			iref = true;
		}
		if (ipos == true && iref == true)
		{
			mRunFlag = false;
		}

		mSplinePos.GetNowXYZ(ref pos);
		mSplineRef.GetNowXYZ(ref refer);
		return ;
	}

	public bool CheckEnd()
	{
		return ! mRunFlag;
	}
};
