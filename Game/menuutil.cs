/*
 * Static helpers for menus: random numbers, pad input with auto-repeat setup, sound-effect
 * playback, centring and scaling of boxes, number-to-text conversion, and cursor movement in lists
 * and grids. loopkey_check is shared input state. KeyInputLoopStop and KeyInputLoopStopOrder set
 * key bits in it. CheckKeyInputLoop and CheckKeyDown read those bits until InitLoopInputKey clears
 * them.
 */
using System;
using UnityEngine;
using static input;

public static class menuutil
{
	private static void MENU_PRINTF(object _o)
	{
	}

	private static void M_PRINTF(object _o, object n)
	{
	}

	private static void MENU_null(object _o, object s)
	{
	}

	private static void M_STACK_NAME(object st, object n)
	{
	}

	/// <summary>
	/// The float result is truncated toward zero. With equal false the top end is pulled just below
	/// max, so iRand(0, 3, false) gives 0, 1 or 2.
	/// </summary>
	public static int iRand(int min, int max, bool equal)
	{
		float value = menuutil.fRand(min, max, equal);
		return (int)value;
	}

	public static float fRand(float min, float max, bool equal)
	{
		if (!equal)
		{
			// Random.Range on floats can return max itself, so a small step is taken off to leave
			// max out.
			max -= 3.05175781E-05f;
		}
		return UnityEngine.Random.Range(min, max);
	}

	public static void InitLoopInputKey()
	{
		menuutil.loopkey_check = 0;
	}

	/// <summary>
	/// Only while the key is auto-repeating is its bit recorded. From then on CheckKeyDown ignores
	/// that key until the bits are reset.
	/// </summary>
	public static bool KeyInputLoopStop(int id)
	{
		if (GamePad.GetAutoRepeatStatus((uint)id) != 0)	// 0: the key is not auto-repeating
		{
			menuutil.loopkey_check |= id;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Records the bit whether or not the key repeats, and always returns 1.
	/// </summary>
	public static int KeyInputLoopStopOrder(int id)
	{
		menuutil.loopkey_check |= id;
		return 1;
	}

	/// <summary>
	/// Tests whether stepping now by add would leave the range min to max. For example, now 9, add
	/// 1 and max 9 gives 10, so the repeat stop is checked. Inside the range it returns false and
	/// records nothing.
	/// </summary>
	public static bool check_keyinput_loop_stop(int id, int now, int add, int min, int max)
	{
		int next = now + add;
		if (next < min || max < next)
		{
			return menuutil.KeyInputLoopStop(id);
		}
		return false;
	}

	public static bool CheckKeyInputLoop(int id)
	{
		return (menuutil.loopkey_check & id) != 0;
	}

	public static bool CheckKeyDown(int id)
	{
		return !menuutil.CheckKeyInputLoop(id) && GamePad.Down(id);
	}

	/// <summary>
	/// When the pressed pad shares any bit with mask 564, sound effect 0 is played before returning
	/// true.
	/// </summary>
	public static bool MenuPadDown(int pad, int bit = 0)
	{
		if (GamePad.Down(pad))
		{
			if ((pad & 564) != 0)
			{
				menuutil.MenuSePlay(0);
			}
			return true;
		}
		return false;
	}

	public static BytePtr MenuCalcBufAlignment(BytePtr buf)
	{
		BytePtr byteptr = buf;
		return byteptr;
	}

	/// <summary>
	/// A negative se_id plays nothing. Otherwise the number is logged and the effect is played from
	/// snd_id.
	/// </summary>
	public static void MenuSePlay(SND_ID snd_id, int se_id)
	{
		if (se_id < 0)
		{
			return;
		}
		UIDebug.Log(string.Format("se_no : {0}", se_id));
		snd_mngr.sndSePlay(snd_id, se_id, 0);
	}

	public static void MenuSePlay(int se_no)
	{
		if (se_no < 0)
		{
			return;
		}
		dq_sound.SystemSePlay(se_no);
	}

	/// <summary>
	/// Clears the stack, resets the SP port, loads a sound bank from the buffer and plays se_id
	/// from it. It returns the loaded ID, or SND_ERROR when the buffer or the stack is missing.
	/// </summary>
	public static SND_ID MenuSePlay(int se_id, BytePtr sndbuffer, mgCStack st)
	{
		if (!sndbuffer || !st)
		{
			return snd_def.SND_ERROR;
		}
		st.Clear();
		snd_mngr.sndInitPort(SND_PORT.SP);
		SND_ID sndId = snd_mngr.sndLoadSound(SND_PORT.SP, (FileBytePtr)sndbuffer);
		snd_mngr.sndSePlay(sndId, se_id, 0);
		return sndId;
	}

	/// <summary>
	/// Moves the box so it is centred on the origin. The midpoint (max+min)/2 is taken off both
	/// corners. For example, min (0,0,0) and max (4,2,2) become (-2,-1,-1) and (2,1,1).
	/// </summary>
	public static void ReCalcBox(out mgVu0FBOX des, mgVu0FBOX src)
	{
		Vector3 v;
		mg_calc.mgVu0AddVector(out v, src.max, src.min);
		mg_calc.mgVu0ScaleVector(out v, v, 0.5f);
		mg_calc.mgVu0SubVector(out des.max, src.max, v);
		mg_calc.mgVu0SubVector(out des.min, src.min, v);
	}

	/// <summary>
	/// The scale is the mgDistVector of the corner (wh,wh,wh) divided by that of the centred box's
	/// max corner. For example, distances of 2 and 4 give 0.5. A negative ratio is made positive,
	/// and a zero source distance gives 1.
	/// </summary>
	public static float MenuAdjustPolygonScale(mgVu0FBOX srcbox, float wh)
	{
		mgVu0FBOX box;
		menuutil.ReCalcBox(out box, srcbox);
		mgVu0FBOX target = new mgVu0FBOX();
		target.Set(default(Vector3), default(Vector3));
		target.max.x = wh;
		target.max.y = wh;
		target.max.z = wh;
		float targetDist = mg_calc.mgDistVector(target.max);
		float srcDist = mg_calc.mgDistVector(box.max);
		float result = 1f;
		if (srcDist != 0f)
		{
			result = targetDist / srcDist;
			if (result <= 0f)
			{
				result = -result;
			}
		}
		return result;
	}

	public static float MenuAdjustPolygonScale(mgCModel actchrfrm, float wh)
	{
		return 0f;
	}

	/// <summary>
	/// Auto-repeat is switched off first. The delay is 8 and the interval 3, doubled to 16 and 6 at
	/// 60 fps, then time-adjusted. Repeat masks by type: 0 uses 61450, 3 uses 61455, 5 and 6 use
	/// 61452, 7 and 8 use 61440. Types 1, 2, 4 and any other value leave repeat off.
	/// </summary>
	public static void DqSetMenuKeyCtrlEnv(int type)
	{
		GamePad.AutoRepeatOff();
		eFRAMERATE nowFrameRate = mloop.GetNowFrameRate();
		int repeatDelay = 8;
		int repeatInterval = 3;
		if (nowFrameRate == eFRAMERATE.FRMRATE_60)
		{
			repeatDelay *= 2;
			repeatInterval *= 2;
		}
		repeatDelay = GameDeltaFrame.TIMESPEED_ADJUSTRATE(repeatDelay);
		repeatInterval = GameDeltaFrame.TIMESPEED_ADJUSTRATE(repeatInterval);
		if (type == 0)
		{
			GamePad.SetAutoRepeat(61450, repeatDelay, repeatInterval);
		}
		else if (type == 8)
		{
			GamePad.SetAutoRepeat(61440, repeatDelay, repeatInterval);
		}
		else if (type != 5 && type != 6)
		{
			if (type != 1)
			{
				if (type != 2)
				{
					if (type == 3)
					{
						GamePad.SetAutoRepeat(61455, repeatDelay, repeatInterval);
					}
					else if (type != 4)
					{
						if (type == 7)
						{
							GamePad.SetAutoRepeat(61440, repeatDelay, repeatInterval);
						}
					}
				}
			}
		}
		else
		{
			GamePad.SetAutoRepeat(61452, repeatDelay, repeatInterval);
		}
	}

	/// <summary>
	/// Sets dst to start at src's current address, with src's remaining size. Nothing happens if
	/// either stack is missing.
	/// </summary>
	public static void MenuInheriteStack(mgCStack src_stack, mgCStack dst_stack)
	{
		if (!src_stack || !dst_stack)
		{
			return;
		}
		dst_stack.SetBuffer(src_stack.GetAddress(), src_stack.GetRemain());
	}

	/// <summary>
	/// Counts the decimal digits of the absolute value, so 0 gives 1 and -123 gives 3.
	/// </summary>
	public static int GetNumberKeta(int number)
	{
		int keta = 1;
		int value = Mathf.Abs(number);
		while (value > 9)
		{
			value /= 10;
			keta++;
		}
		return keta;
	}

	/// <summary>
	/// Computes _base raised to num by repeated multiplying, so (10, 3) gives 1000. When num is 0
	/// or less the result is 1.
	/// </summary>
	public static int GetKaijyou(int _base, int num)
	{
		if (num <= 0)
		{
			return 1;
		}
		int result = _base;
		for (int i = 0; i < num - 1; i++)
		{
			result *= _base;
		}
		return result;
	}

	/// <summary>
	/// If buff is null or number is negative, buff is left unchanged. Digits are added from the
	/// most significant one. For 305 the steps are: 305/100 = 3 with 5 left, 5/10 = 0, and the last
	/// step adds 5, giving "305".
	/// </summary>
	public static void ConvertNumberToStringNumber(ref string buff, int number)
	{
		if (buff == null || number < 0)
		{
			return;
		}
		buff = string.Empty;
		int rest = number;
		int keta = menuutil.GetNumberKeta(number);
		for (int i = keta; i > 0; i--)
		{
			if (i - 1 == 0)
			{
				buff += menuutil.Dq_MojiNumTable[rest];
				break;
			}
			int kaijyou = menuutil.GetKaijyou(10, i - 1);
			int digit = rest / kaijyou;
			buff += menuutil.Dq_MojiNumTable[digit];
			rest -= digit * kaijyou;
		}
	}

	/// <summary>
	/// Scrolls topline so that nowline falls inside the viewNum visible rows. For example, topline
	/// 0, viewNum 5 and nowline 7 give topline 3.
	/// </summary>
	public static void MenuCheckLine(ref int topline, int nowline, int viewNum)
	{
		int diff = nowline - topline;
		if (diff < 0)
		{
			topline = nowline;
		}
		while (topline + viewNum <= nowline)
		{
			topline++;
		}
	}

	public static int MenuListKeyCheck(int selkey, ref int select, ref int topline, int max, int view_num, int side_or_ver, int loop)
	{
		int prev = select;
		uint[] keyBits = new uint[]
		{
			1U,
			2U,
			4U,
			8U
		};
		// side_or_ver 0 uses bits 1 and 2 for back and forward. A value of 1 uses bits 4 and 8.
		int keyIndex = side_or_ver * 2;
		if ((selkey & (long)((ulong)keyBits[keyIndex])) != 0L)
		{
			select--;
		}
		if ((selkey & (long)((ulong)keyBits[keyIndex + 1])) != 0L)
		{
			select++;
		}
		int[] wrapTable = new int[]
		{
			0,
			max - 1,
			max - 1,
			0
		};
		// With loop 0 the selection is clamped to the range 0 to max-1. With loop 1 it wraps:
		// below 0 goes to max-1, and past the end goes to 0.
		int wrapIndex = loop * 2;
		if (select < 0)
		{
			select = wrapTable[wrapIndex];
		}
		if (select > max - 1)
		{
			select = wrapTable[wrapIndex + 1];
		}
		menuutil.MenuCheckLine(ref topline, select, view_num);
		int result = 0;
		if (prev != select)
		{
			// Returns 1 only when the selection changed.
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Moves select in a grid that is side columns wide with view_num cells per page, and always
	/// returns 0. Left and right step by one column. At a row edge with loop on, they turn the page
	/// instead. Up and down step by side and, with loop on, wrap within the page. For example, side
	/// 3, view_num 9, up from 1 gives 1-3+9 = 7, and down from 7 gives 7+3-9 = 1.
	/// </summary>
	public static int MenuRectListKeyCheck(int selectkey, ref int select, ref int page, int max, int view_num, int side, int vertical, bool loop)
	{
		int prev = select;
		// Integer division counts only full pages. For example, max 20 and view_num 9 give 2
		// pages.
		int pageNum = max / view_num;
		int pageAdd = 0;
		if ((selectkey & 4) != 0)
		{
			if (select % side == 0)
			{
				if (loop && !menuutil.KeyInputLoopStop(32768))
				{
					select++;
					pageAdd--;
				}
			}
			else
			{
				select--;
			}
		}
		else if ((selectkey & 8) != 0)
		{
			if (select % side == side - 1)
			{
				if (loop && !menuutil.KeyInputLoopStop(8192))
				{
					select--;
					pageAdd++;
				}
			}
			else
			{
				select++;
			}
		}
		// Pages change only when there is at least one full page. A page change restores the previous
		// selection, so that column step is undone.
		if (pageNum != 0)
		{
			int prevPage = page;
			page += pageAdd;
			// The page wraps: going below 0 gives the last page, and going past the last page
			// gives 0.
			if (page < 0)
			{
				page = pageNum - 1;
			}
			if (pageNum <= page)
			{
				page = 0;
			}
			if (prevPage != page)
			{
				select = prev;
			}
		}
		if ((selectkey & 1) != 0)
		{
			int up = -side;
			if (select + up < 0)
			{
				if (loop && !menuutil.KeyInputLoopStop(4096))
				{
					select += up;
					select += view_num;
				}
			}
			else
			{
				select += up;
			}
		}
		if ((selectkey & 2) != 0)
		{
			int down = side;
			if (view_num <= select + down)
			{
				if (loop && !menuutil.KeyInputLoopStop(16384))
				{
					select += down;
					select -= view_num;
				}
			}
			else
			{
				select += down;
			}
		}
		return 0;
	}

	/// <summary>
	/// Item types 1 and 3 return 1, except that type 3 returns 2 when the main map does not boot
	/// into battle. All other types return 0.
	/// </summary>
	public static int IsNeedLoadAttachItem(int item_no)
	{
		int itemType = itemdata.GetItemType(item_no);
		if (itemType == 1 || itemType == 3)
		{
			if (itemType == 3 && !dq_mapinfo.IsBootBattle(dq_mapjump.GetMainMapNo()))
			{
				return 2;
			}
			return 1;
		}
		return 0;
	}

	public static BytePtr TextureMemEntry(BytePtr img, int size, mgCStack stk, int blk)
	{
		if (img.isNull || stk == null)
		{
			return BytePtr.Null;
		}
		// Asks Alloc64 for (size >> 4) + 1, so 100 bytes asks for 7, and then copies size bytes
		// into the new block.
		BytePtr buffer = stk.Alloc64((size >> 4) + 1);
		Conversion.memcpy(buffer, img, size);
		return buffer;
	}

	public const int MENU_SE_CUR = -1;

	public const int MENU_SE_OK = 0;

	public const int MENU_SE_CANCEL = -1;

	public const int MENU_SE_DISABLE = 1;

	public const int MENU_SE_WINOPEN = 3;

	public const int MENU_SE_EQUIP_HARD = 9;

	public const int MENU_SE_READ_BOOK = 21;

	public const int MENU_SE_CLOSE_BOOK = 22;

	private const int MENU_ALIGNMENT_SIZE = 64;

	public const int DC2_MENU_PADENV_DEFAULT = 0;

	public const int DC2_MENU_PADENV_OFF = 1;

	public const int DQ8_MENU_PADENV_MAP = 2;

	public const int DQ8_MENU_PADENV_SHOPSELL = 3;

	public const int DQ8_MENU_PADENV_YESNO = 4;

	public const int DQ8_MENU_PADENV_FLDCMDPAGE = 5;

	public const int DQ8_MENU_PADENV_SHPCMDPAGE = 6;

	public const int DQ8_MENU_MONSTER_LIST = 7;

	public const int DQ8_MENU_PADENV_DEFAULT_2 = 8;

	public const int RECTLIST_KEY_LOOP_NO = 0;

	public const int RECTLIST_KEY_LOOP = 1;

	/// <summary>
	/// One bit per key id. Set bits stay until InitLoopInputKey clears them.
	/// </summary>
	private static int loopkey_check = 0;

	/// <summary>
	/// Indexed by a single digit from 0 to 9 in ConvertNumberToStringNumber.
	/// </summary>
	public static string[] Dq_MojiNumTable = new string[]
	{
		"0",
		"1",
		"2",
		"3",
		"4",
		"5",
		"6",
		"7",
		"8",
		"9"
	};
}
