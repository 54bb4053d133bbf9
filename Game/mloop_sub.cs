
/// <summary>
/// Keeps flag state for event viewing, event skipping, test play and presentation, plus play-time
/// helpers. Event-view bits are set with OR and cleared with AND-NOT, and CheckEventViewInfo is
/// true if any tested bit is set. GetJumpFesta returns false, so GetGameShowPlayTime returns
/// int.MaxValue - 1 rather than 10800 seconds. convtime_hourmin turns seconds into hours and
/// minutes, for example 3725 into 1:02, and from 3599940 seconds on it reports 999:59. convtime_sec
/// divides by 60, so 7200 gives 120.
/// </summary>
public static class mloop_sub
{
	//------------------------------------------------
	//テストプレイモード

	private static eTESTPLAY_MODE	GameShowMode;


	//------------------------------------------------
	//EVENTSKIP 無効化区間

	//制御
	private static EVVIEW			BootEventView;
	public static void SetEventViewInfo(EVVIEW bit, bool set)
	{
		if(set)
		{
			BootEventView |= bit;
		}
		else
		{
			BootEventView &= ~bit;
		}
	}
	public static bool CheckEventViewInfo(EVVIEW bit)
	{
		return (BootEventView & bit) != 0;
	}
	//問い合わせ
	public static bool IsEventSkipEnable()
	{
		return false;
	}




	//--------------------------------------------------------------

	private static bool				EventSkipFunc = false;//イベントカットスキップ機能自動起動フラグ
	public static void EventSkipFuncAuto(bool f)
	{
		EventSkipFunc = f;
	}
	public static bool IsEventSkipFuncAuto()
	{
		return EventSkipFunc;
	}
	
	public static bool GetPresentationMode()
	{
		return false;
	}
	private static bool				_presentation_flag;
	public static void SetPresentationMode(bool f)
	{
		_presentation_flag = f;
	}
	
	public static void EventSkipSwitch(bool flag)
	{
	}

	public static void SetGameShowMode(eTESTPLAY_MODE f)
	{
		GameShowMode = f;
	}
	public static eTESTPLAY_MODE GetGameShowMode()
	{
		return GameShowMode;
	}
	public static bool GetJumpFesta()
	{
		return false;
	}

	//システムが適した最大値を返す（int型に入ることは保証する形で）
	public static int GetGameShowPlayTime()
	{
		if(GetJumpFesta())
		{
			return (3 * 60 * 60);//s単位 = 3[h] 3hで時間切れ
		}
		return int.MaxValue - 1;
	}

	///*[brief] 時間　*/
	public static void convtime_hourmin( ulong sec ,out ulong hour ,out ulong min)
	{
		ulong result = sec;
		ulong all_min = result/60;
		hour = all_min / 60;
		min = all_min % 60;
		
		if(result >=3599940) // 999:59以上は表示できないので999:59でMAX
		{
			hour = 999;
			min = 59;
		}
	}
	
	/*[brief] 時間　*/
	public static int convtime_sec( ulong time )
	{
		int sec = (int)(time/60);//sec /= 60;	/* ここから先は秒単位で処理(1/60の誤差) */	//minute
		return sec;
	}
	
	//
	public static float GetStepRateByFrameRate()
	{
		return 1.0f;
	}
	
}
