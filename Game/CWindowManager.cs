/*
 * Tracks up to sixteen message windows, each with a draw level and an active level, against a
 * current draw level and active level. Stepping back starts a clip: BeginClip lowers the current
 * levels, and the caller then polls StepClip_2 each frame until the clip animation finishes.
 * StepClip_2 then calls EndClip, which zeroes every window level above the new current levels.
 * When DQ messages were assigned as a whole array, EndClip also restores those windows' active
 * state and cursor row.
 */
using UnityEngine;

public class CWindowManager : CppClass
{
	protected const int MENU_MES_NUM = 16;

	protected bool clip_start_flag;
	protected byte assign_mode;

	protected CMessage[] pMessage = new CMessage[MENU_MES_NUM];
	protected short DrawLevelNow;
	protected short ActiveLevelNow;
	protected short SubLevel;
	protected short[] ActiveLevel = new short[MENU_MES_NUM];
	protected short[] DrawLevel = new short[MENU_MES_NUM];

	public CWindowManager()
	{
		Initialize();
	}

	public void BeginClip(int sublevel)
	{
		if (clip_start_flag)
		{
			return;
		}
		// A second call while a clip is running is ignored, so the levels drop only once per clip.
		SubLevel = (short)sublevel;
		clip_start_flag = true;
		// Clamped at zero, so stepping back from 2 by 5 gives 0, not -3.
		DrawLevelNow -= (short)sublevel;
		if (DrawLevelNow < 1)
		{
			DrawLevelNow = 0;
		}
		ActiveLevelNow -= (short)sublevel;
		if (ActiveLevelNow < 1)
		{
			ActiveLevelNow = 0;
		}
		dq_mes.BeginMessageClip(-76);
	}
	public int EndClip()
	{
		clip_start_flag = false;

		// Any window whose level is above the current one is closed by zeroing its entry.
		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			if (DrawLevelNow < DrawLevel[i])
			{
				DrawLevel[i] = 0;
			}
		}
		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			if (ActiveLevelNow < ActiveLevel[i])
			{
				ActiveLevel[i] = 0;
				if (pMessage[i] && assign_mode != 0)
				{
					(pMessage[i] as CDQMes).SetNoneActive(false);
					// A negative in_active_recover_sel means no cursor row is restored.
					if ((pMessage[i] as CDQMes).in_active_recover_sel >= 0)
					{
						pMessage[i].SetInactiveCursorPos(-1, -1);
						pMessage[i].NowCursorGyou = (pMessage[i] as CDQMes).in_active_recover_sel;
					}
				}
			}
		}
		return 1;
	}

	public int GetNowLv()
	{
		return ActiveLevelNow;
	}
	public bool IsClip()
	{
		return clip_start_flag;
	}

	public void WinNextState(uint open_bit, uint active_bit, int arg_lv = -1)
	{
	}
	public void WinPrevState(int prev_num = 1)
	{
		BeginClip(prev_num);
	}
	public void WinPrevSet(int lv)
	{
		// With DrawLevelNow 3 and lv 1, prev_num is 2, so the clip lowers both levels by 2; a
		// target at or above the current level does nothing.
		int prev_num = DrawLevelNow - lv;

		if (prev_num < 1)
		{
			return;
		}

		WinPrevState(prev_num);
	}

	/// <summary>
	/// Sets the levels directly and closes windows at once, without waiting for a clip.
	/// </summary>
	public void WinPrevInstant(int lv)
	{
		DrawLevelNow = (short)(lv);
		ActiveLevelNow = (short)(lv);

		EndClip();
	}
	public void WinPrevInstantP(int rev)
	{
		// With an active level of 2 and rev 5, lv becomes -3 and is clamped to 0.
		int lv = GetNowLv() - rev;
		if (lv < 0)
		{
			lv = 0;
		}
		WinPrevInstant(lv);
	}

	/// <summary>
	/// Returns 1 while the clip is still running, 2 on the call that ends it, and 0 when no clip is
	/// pending.
	/// </summary>
	public int StepClip_2()
	{
		if (dq_mes.CheckMessageClipNow())
		{
			return 1;
		}
		if (clip_start_flag)
		{
			EndClip();
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Returns the slot index that holds mes, or -1 if mes is null or not assigned.
	/// </summary>
	public int BeAssigned(CMessage mes)
	{
		if (!mes)
		{
			return -1;
		}
		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			if (mes == pMessage[i])
			{
				return i;
			}
		}
		return -1;
	}

	public bool CheckDrawMes(CMessage mes)
	{
		int assign = BeAssigned(mes);
		if (assign < 0)
		{
			return false;
		}
		if (DrawLevel[assign] != 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// lv is used directly as a slot index, so it must be from 0 to 15.
	/// </summary>
	public bool CheckDrawMesLevel(int lv)
	{
		if (DrawLevel[lv] != 0)
		{
			return true;
		}
		return false;
	}

	public void AssignClipMes(CMessage[] pMes)
	{
		int i = 0;
		// Copying stops at the first null entry, and all later slots are cleared.
		for (i = 0; i < MENU_MES_NUM && pMes[i]; i++)
		{
			pMessage[i] = pMes[i];
		}
		for (; i < MENU_MES_NUM; i++)
		{	// なかったとき clear
			pMessage[i] = null;
		}
	}
	public void AssignClipDQMes(CDQMes[] pMes)
	{
		AssignClipMes(pMes);
		assign_mode = 1;
	}

	/// <summary>
	/// Sets one slot only and leaves assign_mode as it is; ids outside 0 to 15 are ignored.
	/// </summary>
	public void AssignClipDQMes(int id, CDQMes pMes)
	{
		if (id < 0 || id >= MENU_MES_NUM)
		{
			return;
		}
		pMessage[id] = pMes;
	}

	public void InitClipInfo()
	{
		// ClipInfo初期化
		clip_start_flag = false;
		DrawLevelNow = 0;
		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			DrawLevel[i] = 0;
		}
		ActiveLevelNow = 0;
		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			ActiveLevel[i] = 0;
		}

		for (int i = 0; i < MENU_MES_NUM; i++)
		{
			if (pMessage[i])
			{
				pMessage[i].SetInactiveCursorPos(-1, -1);
				// In assign mode, every assigned message is expected to be a CDQMes.
				if (assign_mode != 0)
				{
					CDQMes mes = (pMessage[i] as CDQMes);
					Debug.Assert(!(mes == null));
					mes.SetNoneActive(false);
				}
			}
		}

		SubLevel = 0;
	}
	public virtual void Initialize()
	{
		clip_start_flag = false;
		assign_mode = 0;

		for (int i = 0; i < pMessage.Length; i++)
		{
			pMessage[i] = null;
		}
		DrawLevelNow = 0;
		ActiveLevelNow = 0;
		SubLevel = 0;
		for (int i = 0; i < ActiveLevel.Length; i++)
		{
			ActiveLevel[i] = 0;
		}
		for (int i = 0; i < DrawLevel.Length; i++)
		{
			DrawLevel[i] = 0;
		}
	}
}
