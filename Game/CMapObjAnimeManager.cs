/*
 * Owns a fixed pool of 12 CMapObjectAnime slots, steps them all on each Step call with one shared
 * pause value, and hands out free ones.
 */
using UnityEngine;

public class CMapObjAnimeManager : CppClass
{
	public const int MAPOBJ_ANIME_NUM = 12;

	private CMapObjectAnime[] anime;
	private int pause;

	public CMapObjAnimeManager()
	{
		anime = new CMapObjectAnime[MAPOBJ_ANIME_NUM];
		for (int i = 0; i < MAPOBJ_ANIME_NUM; i++)
		{
			anime[i] = new CMapObjectAnime();
		}
		Initialize();
	}

	public void Initialize()
	{
		pause = 0;
		for (int i = 0; i < MAPOBJ_ANIME_NUM; i++)
		{
			anime[i].Initialize();
		}
	}

	public void Step()
	{
		for (int i = 0; i < MAPOBJ_ANIME_NUM; i++)
		{
			anime[i].Step(pause);
		}
	}

	public void SetPause(bool p)
	{
		pause = ((!p) ? 0 : 1);
	}

	private bool GetPause()
	{
		return pause == 1;
	}

	/// <summary>
	/// Scans every slot and returns the last one whose mAnimeType is 0, reinitialised, or null when
	/// none is free.
	/// </summary>
	public CMapObjectAnime GetNotusedAnime()
	{
		CMapObjectAnime cMapObjectAnime = null;
		for (int i = 0; i < MAPOBJ_ANIME_NUM; i++)
		{
			if (anime[i].mAnimeType == 0)
			{
				cMapObjectAnime = anime[i];
			}
		}
		if (cMapObjectAnime != null)
		{
			cMapObjectAnime.Initialize();
		}
		return cMapObjectAnime;
	}
}
