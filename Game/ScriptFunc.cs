/*
 * Static entry point that script commands and the event loop use to reach the event state held in
 * App.mainEvent and its mScriptData. Nearly every member forwards to that object without checks of
 * its own, so App.mainEvent must exist before any of them is used. Party-talk calls go to
 * partytalk instead, and extended commands go through EXT_FUNC into the mScriptData.mExtFunc
 * table. The class also keeps its own static state: two 32-entry debug log rings, the X04 camera
 * distance and height, and the script text that LoadScriptText fills and GetScriptText reads.
 */
using UnityEngine;

//=============================================================================
//	関数定義ファイル.
//=============================================================================
public class ScriptFunc
{
	/// <summary>
	/// Loaded from the bin_ext/ directory by LoadTreasureList.
	/// </summary>
	private const string TREASURE_FILE_NAME = "TreasureList4.cfg" ;

	//	スクリプトのログ、フリップでチェックしたりとか
	public static string[]			mDbgLog ;
	/// <summary>
	/// Both arrays stay null until SetLog or SetPrint runs with DebugDefs.SCRIPT_DISPLAY_LOG set,
	/// so anything reading them must allow for null.
	/// </summary>
	public static string[]			mDbgPrint ;



	//=============================================================================
	//	X04スペシャルｶﾒﾗ制御用計算値
	//=============================================================================
	protected const float			X04CAMERA_REF		= 25.0f ;			// カメラ注視点高さ調整
	protected const float			X04CAMERA_DIST		= 200.0f ;			// カメラ距離
	protected const float			X04CAMERA_HEIGHT	= 100.0f ;			// カメラ高さ
	/// <summary>
	/// Working values read by RscenarioX04CameraCtrl; they start equal to X04CAMERA_DIST and
	/// X04CAMERA_HEIGHT.
	/// </summary>
	protected static float			x04_dist			= 200.0f ;			// カメラ距離
	protected static float			x04_height			= 100.0f ;			// カメラ高さ

	protected const string			mScriptTextFilename = "event/text/script.txt" ;
	/// <summary>
	/// Parsed message data from LoadScriptText, kept as an opaque object and handed back to
	/// menu_mes.GetMesStringData; null until it is loaded or set.
	/// </summary>
	protected static object			mScriptText ;

	public	static int				EventNameLine ;
	//-------------------------------------------------------------------------
	public static void SetLog(string log)
	{
		// With logging off this is a no-op and the array is never allocated.
		if (DebugDefs.SCRIPT_DISPLAY_LOG)
		{
			if (mDbgLog == null)
			{
				mDbgLog = new string[32];
			}

			// Shifts every entry one slot toward index 0, dropping the oldest, then writes the new
			// entry at the last index; with 32 slots, after 33 calls the first message is gone and
			// the newest sits at index 31.
			int i = 1;
			for (; i < mDbgLog.Length; i++)
			{
				mDbgLog[i - 1] = mDbgLog[i];
			}
			mDbgLog[i - 1] = log;
		}
	}
	//	ログ出力＋画面表示のあれ
	public static void SetPrint(string str)
	{
		if (DebugDefs.SCRIPT_DISPLAY_LOG)
		{
			if (mDbgPrint == null)
			{
				mDbgPrint = new string[32];
			}

			// Same 32-slot shift as SetLog, in a separate array so printed lines and log lines age
			// independently.
			int i = 1;
			for (; i < mDbgPrint.Length; i++)
			{
				mDbgPrint[i - 1] = mDbgPrint[i];
			}
			mDbgPrint[i - 1] = str;
		}
	}

	public static bool		main_chara_fade_diet_flag
	{
		// These accessors read and write fields of App.mainEvent directly, so values persist
		// between calls and are shared with everything else using that object.
		get{ return App.mainEvent.main_chara_fade_diet_flag ; }
		set{		            App.mainEvent.main_chara_fade_diet_flag = value ; }
	}

	//	マージング先イベント名
	public static	string		in_name
	{
		get{ return App.mainEvent.in_name ; }
		set{		App.mainEvent.in_name = value ; }
	}

	public static int		in_start_event
	{
		get{ return App.mainEvent.in_start_event ; }
		set{		App.mainEvent.in_start_event = value ; }
	}

	public static ED_EVENT_INFO EdEventInfo
	{
		// Reaches through mScriptData, so the value reflects whichever ScriptFunctionData is
		// attached to App.mainEvent at the time of the call.
		get{ return App.mainEvent.mScriptData.mEvInfo ; }
		set{		App.mainEvent.mScriptData.mEvInfo = value ; }
	}
	public static CDramaMessageManager EventStreamMan
	{
		get{ return App.mainEvent.mScriptData.mEventStreamMan ; }
		set{		App.mainEvent.mScriptData.mEventStreamMan = value ; }
	}
	public static CTalkMasIdManager TalkMesIdMan
	{
		get{ return App.mainEvent.mScriptData.mTalkMesIdMan ; }
		set{		App.mainEvent.mScriptData.mTalkMesIdMan = value ; }
	}

	public static CEventBootCtrl EventBootCtrl
	{
		// Read-only here: the boot controller is created by the ScriptFunctionData constructor and
		// cannot be replaced through this property.
		get { return App.mainEvent.mScriptData.mEventBootCtrl ; }
	}

	public static string EventName
	{
		get{ return App.mainEvent.mLastEventName ; }
		set{ App.mainEvent.mLastEventName = value ; }
	}

	public	static void  InitEvent( CScene scene ) 
	{
		App.mainEvent.InitEvent( scene ) ;
	}

	public	static int RunEvent( int prog_no , CScene scene ) 
	{
		return App.mainEvent.RunEvent( prog_no, scene ) ;
	}

	public	static bool CheckEventProgram( int  prog_no ) 
	{ 
		return App.mainEvent.CheckEventProgram( prog_no ) ;
	}

	public	static int EventLoop() 
	{   
		return App.mainEvent.EventLoop() ;
	}


	public static void EdEventInit() 
	{
		App.mainEvent.EdEventInit() ;
	}

	public static void EdEventMapInit()
	{
		App.mainEvent.EdEventMapInit() ;
	}

	public static void ReleaseEventStream()
	{
		App.mainEvent.ReleaseEventStream() ;
	}

	public static void SetEventScript( byte[] script )
	{
		App.mainEvent.SetEventScript( script ) ;
	}

	public static bool IsEventScriptStay()
	{
		return App.mainEvent.IsEventScriptStay() ;
	}


	public static bool IsUsedEventStream()
	{
		return App.mainEvent.IsUsedEventStream() ;
	}

	//
	//	デバッグ情報表示用ルーチン
	//
	public	static void EdEventDraw()
	{
		App.mainEvent.EdEventDraw() ;
	}

	// パーティトークメッセージマネージャ管理オブジェクト
	public	static CPartyTalkMesManager GetPartyTalkMesMan()
	{
		return App.mainEvent.GetPartyTalkMesMan() ;
	}

	//　マップアニメーションマネージャー管理オブジェクト
	public	static CMapObjAnimeManager GetMapObjAnimeManager()
	{
		return App.mainEvent.GetMapObjAnimeManager() ;
	}

	//	ストリームスタックIDの初期化
	public static void InitEventStrmStackID()
	{
		App.mainEvent.InitEventStrmStackID();
	}

	/**
	@brief	イベントスクリプトのセットアップ
	@param[in,out] script	EVENT スクリプト処理
	@param[in]  head		スクリプトデータ
	@param[in]  mgstack		スタック
	*/
	public static void VillEventSetupScript( CEvent script, byte[] head, mgCStack mgstack )
	{
		// The script is wired to the shared mExtFunc table, so every script set up here dispatches
		// its extended commands to the same ScriptExtFunctionTable.
		script.SetupScript( head, 80, 4, App.mainEvent.mScriptData.mExtFunc ) ;
	}

	public static void StepEvChrTurnHead()
	{
		App.mainEvent.mScriptData.StepEvChrTurnHead() ;
	}






	public static bool IsPartyTalkMode()
	{
		// Party-talk members forward to partytalk rather than to App.mainEvent.
		return partytalk.IsPartyTalkMode() ;
	}

	public	static void	InitPartyTalk()
	{
		partytalk.InitPartyTalk() ;
	}

	public	static void	InitPartyTalkEnable()
	{
		partytalk.InitPartyTalkEnable() ;
	}
	
	public	static void	EndPartyTalk( dqCScene scene)
	{
		partytalk.EndPartyTalk( scene ) ;
	}

	public	static void DrawPartyCtrlGuidMes()
	{
		partytalk.DrawPartyCtrlGuidMes() ;
	}


	public	static void	SetNowPartyTalkID( int id )
	{
		partytalk.SetNowPartyTalkID( id ) ;
	}

	public	static	int		PartyTalkSelectCharacter( CScene scene, out int dead_event )
	{
		int	ret ;

		// dead_event is produced by partytalk and passed through untouched.
		ret = partytalk.PartyTalkSelectCharacter( scene , out dead_event ) ;
		return ret ;
	}

	//	宝箱リスト（TreasureList4.cfg）を読み込む
	public static void LoadTreasureList(FileBytePtr read_buf, mgCStack mgstack )
	{
		CTreasureManager treasureManager = GetTreasureManager();
		// Without a treasure manager the method returns before touching the file directory, so the
		// flag-shop set is not loaded either.
		if (treasureManager == null)
		{
			return;
		}

		int size;
		// The directory switch brackets only the treasure load; ChangeDir(null) runs whether or
		// not LoadFile2 succeeded.
		file.ChangeDir("bin_ext/");
		if (file.LoadFile2(TREASURE_FILE_NAME, ref read_buf, out size))
		{
			// size is the byte count reported by LoadFile2, so the manager is given only that many
			// bytes of the buffer.
			treasureManager.Load(mgstack, (BytePtr)read_buf, size);
		}
		file.ChangeDir(null);

		// Runs after the treasure load whatever its result, reusing the same read_buf.
		CFlagShop.LoadFlagSet( read_buf, mgstack );
	}

	public	static void PTT_ACTIVE_FNAME(string fname )
	{
		CPartyTalkMesManager partyTalkMgr = GetPartyTalkMesMan() ;
		// A missing manager is treated as a script assertion, not skipped silently.
		if( partyTalkMgr == null )
		{
			throw new ScriptAssertException( "_PTT_ACTIVE_FNAME: CPartyTalkMesManager() fail" ) ;
		}

		partyTalkMgr.SetActiveFileName( fname ) ;

		//スリープ対策
		ResumeExtensionData.SetPttFname(fname);
	}

	/// <summary>
	/// The event scene is cast through object to dqCScene, so a scene of another type throws
	/// InvalidCastException; the flag is also mirrored into ResumeExtensionData.
	/// </summary>
	public static void ENCOUNT_FLAG(bool flag)
	{
		((dqCScene)(object)App.mainEvent.mScriptData.mEventScene).SetEncountFlag(flag);

		//スリープ対策
		ResumeExtensionData.SetEncountFlag(flag);
	}

	/// <summary>
	/// Returns the flag as it was before any write: type 0 stores flag (true as 1, false as 0), and
	/// any other type only reads. Example: with 1 stored, RULA_FLAG(0) returns true and clears the
	/// stored value to 0.
	/// </summary>
	public static bool		RULA_FLAG(int type, bool flag = false)		//引数の一つ目は、「0:書込み可 1:読込みのみ」
	{
		bool	ret;
		
		ret = ( ((dqCScene)(object)App.mainEvent.mScriptData.mEventScene).GetRulaFlag() > 0 );

		if( type == 0 )
		{
			((dqCScene)(object)App.mainEvent.mScriptData.mEventScene).SetRulaFlag(flag ? 1 : 0);
		}
		return ret;
	}

	public static void PTT_INTERRUPT_CODE(int inter_code, int inter_mode, float x = 0, float y = 0, float z = 0, float dist = 0)
	{
		CPartyTalkMesManager partyTalkMgr = GetPartyTalkMesMan() ;
		if( partyTalkMgr == null )
		{
			throw new ScriptAssertException( "_PTT_INTERRUPT_CODE: CPartyTalkMesManager() fail" ) ;
		}


		// inter_mode is cast to INTER_MODE; a value matching no case leaves the manager unchanged.
		switch( (CPartyTalkMesManager.INTER_MODE)inter_mode )
		{
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE:

			// NONE ignores inter_code and stores -1.
			partyTalkMgr.SetInterCode( -1, CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE ) ;

			break ;
			
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR:

			partyTalkMgr.SetInterCode( inter_code, CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR ) ;

			break ;
			
		case CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS:
			{
				// Only STEPS uses the coordinates and dist; they are packed into a Vector3 and
				// passed to the manager together with dist.
				UnityEngine.Vector3		pos ;

				pos.x = ( float )x ;
				pos.y = ( float )y ;
				pos.z = ( float )z ; 

				partyTalkMgr.SetInterCode( inter_code, CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS, pos, dist ) ;
			}
			break ;
		}

		return ;
	}

	public static CTreasureManager GetTreasureManager()
	{
		return App.mainEvent.mScriptData.mCTreasureManager ;
	}


	/// <summary>
	/// Book data uses the same manager type as treasures, but a separate instance.
	/// </summary>
	public static CTreasureManager GetBookManager()
	{
		return App.mainEvent.mScriptData.mBookManager ;
	}

	public static CTalkMasIdManager GetBookMesManager()
	{
		return App.mainEvent.mScriptData.mBookMesManager ;
	}


	//
	//	以下スクリプト文字列操作で
	//
	public static bool GetStackBool( ScriptStack stack )
	{
		return stack.GetBool() ;
	}

	public static int GetStackInt( ScriptStack stack )
	{
		return stack.GetInt() ;
	}

	public static float GetStackFloat( ScriptStack stack )
	{
		return stack.GetFloat() ;
	}

	public static string GetStackString( ScriptStack stack )
	{
		return stack.GetString() ;
	}

	public static void GetStackVector( out UnityEngine.Vector3 v3, ScriptStack stack )
	{
		// Each stack++ passes the current stack value to the read and then applies ScriptStack's
		// increment, so x, y and z come from three successive entries in that order.
		v3.x = GetStackFloat( stack++ ) ;
		v3.y = GetStackFloat( stack++ ) ;
		v3.z = GetStackFloat( stack++ ) ;
	}

	public static void SetStack( ScriptStack stack, bool val )
	{
		stack.SetStackPtrBool( val ) ;
	}

	public static void SetStack( ScriptStack stack, int val )
	{
		stack.SetStackPtrInt( val ) ;
	}

	public static void SetStack( ScriptStack stack, float val )
	{
		stack.SetStackPtrFloat( val ) ;
	}

	public static void SetStackStrList( ScriptStack stack, string[] str )
	{
		stack.SetStringList( str ) ;
	}

	public static void SetStackString( ScriptStack stack, int str_idx )
	{
		stack.SetStackPtrStrIdx( str_idx ) ;
	}


	//	EVENTシーケンサ拡張命令
	protected static bool EXT_FUNC( int func, ScriptStack sp, int num, ref int retry, object obj = null ) {
		// func selects the command in the ScriptExtFunctionTable behind mExtFunc; sp, num, retry
		// and obj pass through unchanged and the result comes straight from that table.
		return App.mainEvent.mScriptData.mExtFunc.Function( func, sp, num, ref retry, obj ) ; } 



	//
	//	カメラ自動追尾Ｘ０４スペシャル(ムービー用)変数初期化
	//
	public static bool _RESET_CAMERA(ScriptStack sp, int num, ref int retry, object obj = null) {
		// Wrappers like this let callers run one extended command by name with the standard script
		// argument set.
		return EXT_FUNC( ScriptExtFunctionTable.RESET_CAMERA, sp, num, ref retry, obj ) ; 
	}

	//	引数無しの専用バージョン
	public static bool _CAMERA_MINDIST_BYPASS(ScriptStack sp, int num, ref int retry, object obj = null) {
		return EXT_FUNC( ScriptExtFunctionTable.CAMERA_MINDIST_BYPASS, sp, num, ref retry, obj ) ; 
	}

	//=============================================================================
	//
	//	カメラ自動追尾Ｘ０４スペシャル(ムービー用)制御
	//
	//=============================================================================
	public static void RscenarioX04CameraCtrl( dqCScene scene )
	{
		// Returns without moving anything when the scene, its control character or its active
		// camera is missing.
		if (scene == null)
		{
			return ;
		}

		Vector3		p_pos, c_pos, pos, ref_p ;
		CCameraControl cur_camera ;
		CCharacter2 ch ;

		// イベントシーンから操作キャラ取得
		ch = scene.GetControlChara() ;

		// イベントシーンから描画中のカメラ取得（このカメラを動かします）
		cur_camera = scene.GetActiveCamera() ;

		if (ch == null || cur_camera == null)
		{
			return ;
		}

		p_pos = ch.GetPosition() ;
		c_pos.x = p_pos.x ;
		c_pos.z = p_pos.z ;
		// The look-at point is the character position raised by X04CAMERA_REF.
		c_pos.y = p_pos.y + X04CAMERA_REF ;

		ref_p = new Vector3(c_pos.x, c_pos.y, c_pos.z) ;

		// Sin(0) is 0 and Cos(0) is 1, so the camera sits x04_dist along +Z from the look-at point
		// and x04_height above it. Example: with the starting values, a character at (10, 0, 5)
		// gives ref (10, 25, 5) and pos (10, 125, 205).
		pos = new Vector3(
			Mathf.Sin( 0 ) * x04_dist + c_pos.x,
			c_pos.y + x04_height,
			Mathf.Cos( 0 ) * x04_dist + c_pos.z
		) ;

		// Both points are written on every call, overriding whatever the camera held.
		cur_camera.SetRef(ref_p.x, ref_p.y, ref_p.z) ;
		cur_camera.SetPos(pos.x, pos.y, pos.z) ;

		return ;
	}

	//-------------------------------------------------------------------------
	/**
	@brief	スクリプト用のテキストのフルパスを取得
	@param[out] fn		フルパス
	*/
	public static void	GetScriptTextFullPath( out string fn )
	{
		lang_func.ConvertLanguageFilePath( mScriptTextFilename, out fn ) ;
	}

	//-------------------------------------------------------------------------
	/**
	@brief	スクリプト用のテキスト設定
	@param[in]	fp	スクリプトテキスト
	*/
	public static void SetScriptText( object fp )
	{
		mScriptText = fp ;
	}

	//-------------------------------------------------------------------------
	/**
	@brief	スクリプト用のテキスト読み込み
	@param[in]	stack		スタックポインタ
	@param[in]	buff		読み込み先バッファの先頭アドレス
	@param[in]	file_size	ファイルサイズ
	*/
	public static void LoadScriptText( mgCStack stack, BytePtr buff, int file_size )
	{
		// The final true is passed to LoadIDMessageText unchanged; the parsed result replaces any
		// script text held before.
		SetScriptText( menu_mes.LoadIDMessageText( stack, buff, file_size, true ) ) ;
		return ;
	}

	//-------------------------------------------------------------------------
	/**
	@brief	スクリプト用のテキスト読み込み
	@param[in]  scene		シーンポインタ
	@param[in]	stack		スタックポインタ
	*/
	public static void LoadScriptText( CScene scene, mgCStack stack )
	{
		mgCStack read_mem = scene.GetReadMemory() ;
		// read_buf is taken from the scene's read memory; stack mode is ended and the block
		// released before the file is read, and read_buf is then handed to LoadFile2 by ref.
		FileBytePtr read_buf = (FileBytePtr)read_mem.StartStackMode( 2, 0, 64 );
		read_mem.EndStackMode();
		read_mem.Free( (BytePtr)read_buf ) ;

		int		file_length ;
		string	fn ;

		GetScriptTextFullPath( out fn ) ;

		// If the file does not load, mScriptText keeps its previous value.
		if( file.LoadFile2( fn, ref read_buf, out file_length ) )
		{
			LoadScriptText( stack, (BytePtr)read_buf, file_length ) ;
		}

		return ;
	}

	//-------------------------------------------------------------------------
	/**
	@brief	スクリプト用のテキスト取得
	*/
	public static string GetScriptText( int mes_no )
	{
		string	str ;

		// mScriptText must have been loaded or set first; the lookup by mes_no is done entirely by
		// menu_mes.
		str = menu_mes.GetMesStringData( mScriptText, mes_no ) ;

		return	str ;
	}
}
