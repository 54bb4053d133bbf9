/*
 * Moves a character along one spline through up to 16 stored points and reports a heading from
 * each step's movement. Points go into mPos, SetFrame gives the total frames and Setup builds the
 * spline. After Run, each Step call outputs the next position and yaw until CheckEnd is true.
 */
using UnityEngine;

public class CCharaPas
{
	public const int CHARA_PAS_MAX = 16;

	protected int	mFrame;
	protected int mPointNum;
	public readonly Vector3[] mPos = new Vector3[CHARA_PAS_MAX];
	protected readonly C3DSpline mSpline = new C3DSpline();
	protected bool mRunFlag;
	protected bool mEndFlag;

	public CCharaPas()
	{
		this.Initialize();
	}

	public void Initialize()
	{
		for (int i = 0; i < CHARA_PAS_MAX; i++)
		{
			mPos[i] = Vector3.zero;
		}
		mFrame = 0;
		mPointNum = 0;
		mSpline.Initialize();
		mRunFlag = false;
		mEndFlag = false;
	}

	public int AddCharaPas(Vector3 pos)
	{
		if(this.mPointNum >= CCharaPas.CHARA_PAS_MAX)
		{
			return 1;
		}
		this.mPos[this.mPointNum] = pos;
		this.mPointNum++;
		return 0;
	}

	public int Setup()
	{
		int i;
		int[] iflame = new int[CHARA_PAS_MAX];
		float[] ilength = new float[CHARA_PAS_MAX];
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
			ilength[i] = Vector3.Distance(mPos[i], mPos[i+1]);
			tlength += ilength[i];
		}

		for(i = 0; i < mPointNum - 1; i++)
		{
			iflame[i] = mFrame / (mPointNum - 1);
		}

		mSpline.SetUpSpline(mPos, iflame, mPointNum, 0.0f);

		tlength = 0.0f;

		for(;;)
		{
			mSpline.GetNowXYZ(ref vlast);
			
			if (mSpline.Step() != 0)
			{
				break;
			}

			mSpline.GetNowXYZ(ref vnow);

			tlength += Vector3.Distance(vlast, vnow);
		}
		// The length measured by walking the speed-0 spline, divided by mFrame, becomes the final
		// speed; for example, 120 units over 60 frames gives 2 per frame.
		speedp = tlength / mFrame;

		mSpline.SetUpSpline(mPos, iflame, mPointNum, speedp);

		return 0;
	}

	public void Run()
	{
		if (mPointNum <= 0) return;
		mRunFlag = true;
}

	public void Step(ref Vector3 pos, ref float angle)
	{
		float inx;
		Vector3 nowvec, lastvec;
		nowvec = lastvec = Vector3.zero;

		if (mRunFlag == false)
		{
			return;
		}

		// After the previous call reached the spline end, this call only outputs the end position
		// that was stepped to and stops the run.
		if (mEndFlag == true)
		{
			mSpline.GetNowXYZ(ref pos);
			mRunFlag = false;
			mEndFlag = false;
			return;
		}

		mSpline.GetNowXYZ(ref pos);
		if (mSpline.StepS() != 0)
		{
			mEndFlag = true;
		}
		mSpline.GetNowXYZ(ref nowvec);
		
		// The heading is atan2(x, z) of this step's movement on the XZ plane, so motion along +X
		// gives π/2. It is kept in (-π, π], and a step with no XZ movement leaves angle unchanged.
		lastvec = nowvec - pos;
		if (lastvec[0] != 0 || lastvec[2] != 0)
		{
			inx = Mathf.Atan2((float)lastvec[0], (float)lastvec[2]);
			inx = inx - (int)(inx / (2 * Mathf.PI)) * Mathf.PI * 2.0f;/*←0～2π*/
			if (inx > Mathf.PI)						/*↓-π～π*/
			{
				inx -= Mathf.PI * 2.0f;
			}
			if (inx <= -Mathf.PI)
			{
				inx += Mathf.PI * 2.0f;
			}

			angle = inx;
		}
	}

	public bool CheckEnd()
	{
		return ! mRunFlag;
	}

	public int InsCharaPas(int no, Vector3 pos)
	{
		if(no >= CHARA_PAS_MAX)
		{
			return 1;
		}
		int i;
		Vector3 iposm, isavepm;
		iposm = pos;

		for(i = no; i<= mPointNum; i++)
		{
			if( i == CHARA_PAS_MAX)
			{
				break;
			}

			isavepm = mPos[i];

			mPos[i] = iposm;

			iposm = isavepm;
		}

		mPointNum++;

		if (mPointNum >= CHARA_PAS_MAX)
		{
			mPointNum = CHARA_PAS_MAX;
		}

		return 0;
	}

	public int SetCharaPas(int no, Vector3 pos)
	{
		if(no >= CHARA_PAS_MAX)
		{
			return 1;
		}
		mPos[no] = pos;

		return 0;
	}

	public int GetCharaPas( int no, ref Vector3 pos)
	{
		if(no >= CHARA_PAS_MAX)
		{
			return 1;
		}
		pos = mPos[no];
		return 0;
	}

	public int DelCharaPas( int no)
	{
		if(no >= CHARA_PAS_MAX)
		{
			return 1;
		}

		for (int i = no; i < mPointNum; i++)
		{
			if (i + 1 < CHARA_PAS_MAX)
			{
				mPos[i] = mPos[i+1];

			}
			else
			{
				mPos[i] = Vector3.zero;
			}
		}
		mPointNum--;
		if (mPointNum < 0)
		{
			mPointNum = 0;
		}

		return 0;
	}

	public void SetFrame(int frm)
	{
		mFrame = frm;
	}
	
	public int GetFrame()
	{
		return mFrame;
	}
	
	public int GetPointNum()
	{
		return mPointNum;
	}

	public C3DSpline GetCSpline()
	{
		return mSpline;
	}
	
	/// <summary>
	/// mPos is copied element by element because a readonly array field cannot be replaced, and the
	/// spline state is copied through C3DSpline.Copy.
	/// </summary>
	public void Copy(CCharaPas obj)
	{
		this.mFrame = obj.mFrame;
		this.mPointNum = obj.mPointNum;
		this.mRunFlag = obj.mRunFlag;
		this.mEndFlag = obj.mEndFlag;
		for(int i=0; i<this.mPos.Length; ++i){
			this.mPos[i] = obj.mPos[i];
		}
		this.mSpline.Copy(obj.mSpline);
	}
}
