/*
 * Steps one map object's animation per call, moving its rotation, position or scale toward the
 * target mNext and snapping to it when close. The caller fills mObject, mAnimeType, mNext, mSpeed
 * and mMaxSpeed, then calls Step once per frame. When the target is reached, the owning part's
 * bounding box is rebuilt. A frame counter also drops the object after a set time.
 */
using UnityEngine;

public class CMapObjectAnime
{
	public enum MAP_ANIME
	{
		MAP_ANIME_NON = 0,
		MAP_ANIME_ROT,
		MAP_ANIME_ROT_END,
		MAP_ANIME_MOVE,
		MAP_ANIME_SCALE,
		MAP_ANIME_JORO,
		MAP_ANIME_MAX
	}

	public enum OPTION
	{
		OPTION_PAUSE = 1,
		OPTION_MAX
	}

	public CObjectFrame mObject;

	public CMapObjectAnime.MAP_ANIME mAnimeType;

	public Vector3 mNext;

	public int mStopTime;

	public float mSpeed;

	public float mMaxSpeed;

	public CMapParts mParts;

	public int mOption;

	/// <summary>
	/// Only when this is 1 does time_count advance and the timed release in Step run.
	/// </summary>
	public int stop_flag;

	public int time_count;

	public CMapObjectAnime()
	{
		this.Initialize();
	}

	public void Initialize()
	{
		this.mParts = null;
		this.mObject = null;
		this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
		this.mNext = Vector3.zero;
		this.mSpeed = -1f;
		this.mOption = 0;
		this.time_count = 0;
		this.stop_flag = 1;
		this.mStopTime = 3;
	}

	/// <summary>
	/// Types other than ROT_END, MOVE, SCALE and JORO hit the default branch and return early, so
	/// no counting or release happens for them. After a finish sets the type to NON, the next call
	/// also clears mObject.
	/// </summary>
	public void Step(int pause)
	{
		// Skips the whole step, timer included, only when the caller is paused and bit 1
		// (OPTION_PAUSE) is set in mOption.
		if (pause == 1 && (this.mOption & 1) != 0)
		{
			return;
		}
		if (!this.mObject || this.mAnimeType == CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON)
		{
			this.mObject = null;
			this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
		}
		int reached = 0;
		switch (this.mAnimeType)
		{
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_ROT_END:
		{
			Vector3 rot = this.mObject.GetRotation();
			Vector3 delta = this.mNext - rot;
			for (int i = 0; i < 3; i++)
			{
				// Wraps each axis difference with mgAngleLimit before scaling, so the rotation
				// takes the wrapped difference rather than the raw one.
				delta[i] = mg_calc.mgAngleLimit(delta[i]);
			}
			// Each step covers 1/mSpeed of the remaining difference, so motion slows near the
			// target. Example: rot 0, target 10, mSpeed 4 gives 2.5, then a clamp to mMaxSpeed 2
			// gives 2.
			delta /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(delta[i]) > this.mMaxSpeed)
				{
					// Keeps the sign but limits the magnitude to mMaxSpeed.
					delta[i] = this.mMaxSpeed * (delta[i] / mg_calc.mgAbs(delta[i]));
				}
				delta[i] = mg_calc.mgAngleLimit(delta[i]);
			}
			// Within 0.01 the value is snapped exactly to mNext and the animation ends.
			if (mg_calc.mgDistVector(rot, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				rot = this.mNext;
				reached = 1;
			}
			else
			{
				mg_calc.mgAddVector(out rot, rot, delta);
				for (int i = 0; i < 3; i++)
				{
					delta[i] = mg_calc.mgAngleLimit(delta[i]);
				}
			}
			this.mObject.SetRotation(rot);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_MOVE:
		{
			Vector3 pos = this.mObject.GetPosition();
			Vector3 delta = this.mNext - pos;
			delta /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(delta[i]) > this.mMaxSpeed)
				{
					delta[i] = this.mMaxSpeed * (delta[i] / mg_calc.mgAbs(delta[i]));
				}
			}
			if (mg_calc.mgDistVector(pos, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				pos = this.mNext;
				reached = 1;
			}
			else
			{
				mg_calc.mgAddVector(out pos, pos, delta);
			}
			this.mObject.SetPosition(pos);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_SCALE:
		{
			Vector3 scale = this.mObject.GetScale();
			Vector3 delta = this.mNext - scale;
			delta /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(delta[i]) > this.mMaxSpeed)
				{
					delta[i] = this.mMaxSpeed * (delta[i] / mg_calc.mgAbs(delta[i]));
				}
			}
			if (mg_calc.mgDistVector(scale, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				scale = this.mNext;
				reached = 1;
			}
			else
			{
				mg_calc.mgAddVector(out scale, scale, delta);
			}
			this.mObject.SetScale(scale);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_JORO:
			// Does nothing until more than 120 counted steps have passed, then enables the object
			// and grows its scale the same way as MAP_ANIME_SCALE.
			if (this.time_count > 120)
			{
				this.mObject.Enable();
				Vector3 scale = this.mObject.GetScale();
				Vector3 delta = this.mNext - scale;
				delta /= this.mSpeed;
				for (int i = 0; i < 3; i++)
				{
					if (mg_calc.mgAbs(delta[i]) > this.mMaxSpeed)
					{
						delta[i] = this.mMaxSpeed * (delta[i] / mg_calc.mgAbs(delta[i]));
					}
				}
				if (mg_calc.mgDistVector(scale, this.mNext) < 0.01f)
				{
					this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
					scale = this.mNext;
					reached = 1;
				}
				else
				{
					mg_calc.mgAddVector(out scale, scale, delta);
				}
				this.mObject.SetScale(scale);
			}
			break;
		default:
			return;
		}
		if (reached == 1 && this.mParts)
		{
			// Rebuilds the bounds once the final value has been written, so collision matches the
			// finished pose.
			this.mParts.CreateBoundBox();
		}
		if (this.stop_flag == 1)
		{
			this.time_count++;
			// mStopTime is in units of 30 steps; the default 3 releases the object after 90
			// counted steps.
			if (this.time_count >= this.mStopTime * 30)
			{
				this.mObject = null;
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
			}
		}
	}
}
