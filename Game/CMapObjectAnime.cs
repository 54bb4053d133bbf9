using UnityEngine;

/// <summary>
/// Drives one map object toward mNext by rotation, position or scale, moving each axis by the
/// remaining gap divided by mSpeed and capped at mMaxSpeed.
/// </summary>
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
	/// A pause of 1 freezes the animation only when mOption has the OPTION_PAUSE bit set.
	/// </summary>
	public void Step(int pause)
	{
		if (pause == 1 && (this.mOption & 1) != 0)
		{
			return;
		}
		// A destroyed object or an idle type clears both fields, so the switch falls to default
		// and returns.
		if (!this.mObject || this.mAnimeType == CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON)
		{
			this.mObject = null;
			this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
		}
		int num = 0;
		switch (this.mAnimeType)
		{
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_ROT_END:
		{
			Vector3 a = this.mObject.GetRotation();
			Vector3 vector = this.mNext - a;
			// Wraps each angle difference so the rotation takes the short way round instead of
			// spinning past the wrap point.
			for (int i = 0; i < 3; i++)
			{
				vector[i] = mg_calc.mgAngleLimit(vector[i]);
			}
			// Eases in: with mSpeed 4, a 40 degree gap moves 10 this step, then 7.5, and so on,
			// until the cap or the end test applies.
			vector /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(vector[i]) > this.mMaxSpeed)
				{
					vector[i] = this.mMaxSpeed * (vector[i] / mg_calc.mgAbs(vector[i]));
				}
				vector[i] = mg_calc.mgAngleLimit(vector[i]);
			}
			// Snaps to the target once within 0.01 so the shrinking steps end.
			if (mg_calc.mgDistVector(a, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				a = this.mNext;
				num = 1;
			}
			else
			{
				mg_calc.mgAddVector(out a, a, vector);
				for (int i = 0; i < 3; i++)
				{
					vector[i] = mg_calc.mgAngleLimit(vector[i]);
				}
			}
			this.mObject.SetRotation(a);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_MOVE:
		{
			Vector3 b = this.mObject.GetPosition();
			Vector3 vector = this.mNext - b;
			vector /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(vector[i]) > this.mMaxSpeed)
				{
					vector[i] = this.mMaxSpeed * (vector[i] / mg_calc.mgAbs(vector[i]));
				}
			}
			if (mg_calc.mgDistVector(b, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				b = this.mNext;
				num = 1;
			}
			else
			{
				mg_calc.mgAddVector(out b, b, vector);
			}
			this.mObject.SetPosition(b);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_SCALE:
		{
			Vector3 c = this.mObject.GetScale();
			Vector3 vector = this.mNext - c;
			vector /= this.mSpeed;
			for (int i = 0; i < 3; i++)
			{
				if (mg_calc.mgAbs(vector[i]) > this.mMaxSpeed)
				{
					vector[i] = this.mMaxSpeed * (vector[i] / mg_calc.mgAbs(vector[i]));
				}
			}
			if (mg_calc.mgDistVector(c, this.mNext) < 0.01f)
			{
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
				c = this.mNext;
				num = 1;
			}
			else
			{
				mg_calc.mgAddVector(out c, c, vector);
			}
			this.mObject.SetScale(c);
			break;
		}
		case CMapObjectAnime.MAP_ANIME.MAP_ANIME_JORO:
			// Waits 120 steps before the object is enabled and starts scaling; time_count counts
			// only while stop_flag is 1.
			if (this.time_count > 120)
			{
				this.mObject.Enable();
				Vector3 d = this.mObject.GetScale();
				Vector3 vector = this.mNext - d;
				vector /= this.mSpeed;
				for (int i = 0; i < 3; i++)
				{
					if (mg_calc.mgAbs(vector[i]) > this.mMaxSpeed)
					{
						vector[i] = this.mMaxSpeed * (vector[i] / mg_calc.mgAbs(vector[i]));
					}
				}
				if (mg_calc.mgDistVector(d, this.mNext) < 0.01f)
				{
					this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
					d = this.mNext;
					num = 1;
				}
				else
				{
					mg_calc.mgAddVector(out d, d, vector);
				}
				this.mObject.SetScale(d);
			}
			break;
		default:
			return;
		}
		// The bounds are rebuilt only on the step the target is reached, not while moving.
		if (num == 1 && this.mParts)
		{
			this.mParts.CreateBoundBox();
		}
		if (this.stop_flag == 1)
		{
			this.time_count++;
			// The timeout is mStopTime times 30 steps, so the default of 3 gives 90 steps, after
			// which the animation is dropped even if unfinished.
			if (this.time_count >= this.mStopTime * 30)
			{
				this.mObject = null;
				this.mAnimeType = CMapObjectAnime.MAP_ANIME.MAP_ANIME_NON;
			}
		}
	}
}
