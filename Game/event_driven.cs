/// <summary>
/// イベント駆動型引数格納構造体(受け取る側専用)
/// </summary>
public struct MEVENT_DRIVEN_ARG
{
	public menu_drive_id.eMENU_EV_ID next_event_id;
}

/// <summary>
/// イベント駆動型環境構造体
/// </summary>
public struct MEVENT_DRIVEN_ENV
{
	public menu_drive_id.eMENU_EV_ID	next_event_id;
}

/// <summary>
/// イベント駆動型状態テーブル構造体
/// </summary>
public class MEVENT_DRIVEN_TBL
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="event_id"></param>
	/// <param name="event_func"></param>
	public MEVENT_DRIVEN_TBL(int event_id, EVENT_DRIVEN_FUNC event_func)
	{
		this.event_id = event_id;
		this.event_func = event_func;
	}

	/// <summary>
	/// SearchEvent treats the first entry whose id is below 1 as the end of the table. Real entries
	/// therefore need ids of 1 or more, and every table must end with such an entry, for example
	/// MENUEVID_DEFEND.
	/// </summary>
	public int					event_id;	//!< 状態捜査のためのキーとなる値
	public EVENT_DRIVEN_FUNC	event_func;	//!< 状態関数
}

/// <summary>
/// メニュー用のイベント駆動システム
/// </summary>
public class CMenuEventDriven
{
	protected MEVENT_DRIVEN_ENV			env;			//!< イベント駆動の環境
	protected MEVENT_DRIVEN_ARG			arg_info;		//!< イベント駆動の引数
	/// <summary>
	/// Null means a switch is pending: the next Step looks up env.next_event_id and calls the new
	/// function with true.
	/// </summary>
	protected MEVENT_DRIVEN_TBL 		now_event;		//!< 現在有効になっている状態評価
	protected MEVENT_DRIVEN_TBL[] 		event_tbl;		//!< イベント駆動型テーブル

	public CMenuEventDriven(){
		
	}

	/// <summary>
	/// 指定したIDが現在のIDと一致しているか
	/// </summary>
	/// <returns></returns>
	public bool IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID _chk_id)
	{
		// 見つからなかった場合でも無視する
		if(event_tbl == null)
			return true;

		// This variant treats "nothing to check" as a match. IsCheckDriveEvent_2 returns 0 and
		// IsCheckDriveEvent_3 returns false and logs in the same cases.
		if(now_event == null)
			return true;

		if(now_event.event_id == (int)_chk_id)
			return true;

		return false;
	}

	/// <summary>
	/// 指定したIDが現在のIDと一致しているか(一致すれば1、それ以外は0を返す)
	/// </summary>
	/// <returns></returns>
	public int IsCheckDriveEvent_2(menu_drive_id.eMENU_EV_ID _chk_id)
	{
		if(event_tbl == null)
			return 0;

		if(now_event == null)
			return 0;

		if(now_event.event_id != (int)_chk_id)
			return 0;

		return 1;
	}

	/// <summary>
	/// 指定したIDが現在のIDと一致しているか
	/// </summary>
	/// <returns></returns>
	public bool IsCheckDriveEvent_3(menu_drive_id.eMENU_EV_ID _chk_id)
	{
		if(event_tbl == null)
		{
			UIDebug.LogWarning("event_tabl is null.");
			return false;
		}

		if(now_event == null)
		{
			UIDebug.LogWarning("now_event is null.");
			return false;
		}

		if(now_event.event_id == (int)_chk_id)
			return true;

		UIDebug.LogWarning("now_event.event_id is diff.");
		return false;
	}

	/// <summary>
	/// イベントの始動
	/// </summary>
	/// <param name="ev_id"></param>
	/// <param name="callfunc"></param>
	/// <returns></returns>
	public bool Drive(int ev_id, bool callfunc = false)
	{
		if(event_tbl == null)			return false;

		MEVENT_DRIVEN_TBL	_p_tbl = SearchEvent((menu_drive_id.eMENU_EV_ID)ev_id);
		// An id not in the table returns false and leaves the current event running.
		if(_p_tbl == null)				return false;

		// 評価テーブルを初期化
		now_event = null;
		// Clearing now_event and storing the id makes the next Step start this event.
		env.next_event_id = (menu_drive_id.eMENU_EV_ID)ev_id;

		MEVENT_DRIVEN_ARG	_ev_arg;
		_ev_arg.next_event_id = (menu_drive_id.eMENU_EV_ID)ev_id;

		// With callfunc, the function runs at once with true, and its argument carries ev_id as
		// next_event_id. Its return value is discarded.
		if(callfunc)
		{
			// 評価テーブルの駆動
			now_event = SearchEvent(env.next_event_id);
			if(now_event != null)
			{
				env.next_event_id = menu_drive_id.eMENU_EV_ID.MENUEVID_NONE;
				now_event.event_func(_ev_arg, true);
			}
		}

		return true;
	}

	/// <summary>
	/// 状態テーブルの設定
	/// </summary>
	/// <param name="ev"></param>
	public void EntryEvent(MEVENT_DRIVEN_TBL[] ev)
	{
		event_tbl = ev;
	}

	/// <summary>
	/// 状態捜索
	/// </summary>
	/// <param name="ev_id"></param>
	/// <returns></returns>
	public MEVENT_DRIVEN_TBL SearchEvent(menu_drive_id.eMENU_EV_ID ev_id)
	{
		int	i;
		
		if(event_tbl == null)
			return null;

		// This is a linear scan with no bounds check, so it relies on the terminator entry.
		// Searching for MENUEVID_NONE (0) can never match and returns null.
		for(i=0;event_tbl[i].event_id >= 1;i++){
			if(event_tbl[i].event_id == (int)ev_id)
				return event_tbl[i];
		}

		return null;
	}

	/// <summary>
	/// 駆動部
	/// </summary>
	/// <returns></returns>
	public int Step()
	{
		// Returns 1 without a table; otherwise returns the event function's result, or 0 when
		// nothing is pending.
		if(event_tbl == null)
			return 1;

		int _ret = 0;

		if(now_event == null)
		{
			now_event = SearchEvent(env.next_event_id);
			if(now_event != null)
			{
				env.next_event_id = menu_drive_id.eMENU_EV_ID.MENUEVID_NONE;
				arg_info.next_event_id = menu_drive_id.eMENU_EV_ID.MENUEVID_NONE;
				_ret = now_event.event_func(arg_info, true);
			}
		}
		else
		{
			// Every later Step calls the same function with false until Drive selects another
			// event.
			_ret = now_event.event_func(arg_info, false);
		}

		return _ret;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		now_event = null;
		// The table is dropped too, so EntryEvent must be called again before Drive or Step do
		// anything.
		event_tbl = null;
		env.next_event_id = menu_drive_id.eMENU_EV_ID.MENUEVID_NONE;
		arg_info.next_event_id = menu_drive_id.eMENU_EV_ID.MENUEVID_NONE;
	}

	/// <summary>
	/// 状況表示
	/// </summary>
	public void PrintDrive()
	{
		if(now_event != null)
		{
			UIDebug.Log("Now_Driveing_Event");
			UIDebug.Log(now_event.event_id.ToString());
		}
		else
		{
			UIDebug.Log("Now_Driveing_Event");
			UIDebug.Log("null");
		}
	}
}
