/*
 * Turns keyboard keys and on-screen controls into a per-frame pad button mask, and loads character
 * setup from SPI script files held inside a character pack. CGamePad rebuilds its mask on each
 * Update and keeps the previous frame's mask, so the press and release queries compare two frames;
 * it also keeps per-button auto-repeat counters. The character loader puts its load state into the
 * shared static ScanInfo, lets the script interpreter call one tag callback per script line, and
 * then clears that state. Tag order matters: KEY lines need an earlier KEY_START, and KEY_END
 * attaches them to the motion from the last successful MOTION. The remaining classes carry load
 * options, model, texture-animation and frame-index data between these steps.
 */
using sceVu0IVECTOR = mgVu0UBVECTOR;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Call Update once per frame before any Down/Up query, because those compare pad with old_pad.
/// While key_lock is set, every query returns 0 or false, but the stored state is left unchanged.
/// </summary>
public class CGamePad : CppClass
{
	/// <summary>
	/// CaptureStart sets capture_flag to KEY_CAPTURE, CapturePlay sets it to KEY_PLAY, and
	/// CaptureEnd sets it back to 0.
	/// </summary>
	protected const int KEY_CAPTURE				= 0x0001;
	protected const int KEY_PLAY				= 0x0002;
	
	protected int		fd;
	protected int		port;
	protected int		slot;
	protected int		socket_no;
	/// <summary>
	/// pad and old_pad are separate objects. Update copies pad into old_pad before clearing
	/// pad.button, so the previous frame's bits survive for the edge queries.
	/// </summary>
	protected PAD_STATUS	pad = new PAD_STATUS();
	protected PAD_STATUS	old_pad = new PAD_STATUS();
	/// <summary>
	/// Holds one auto-repeat slot per bit of a 32-bit button mask: array index i belongs to button
	/// bit 1 &lt;&lt; i.
	/// </summary>
	protected AUTOREPEAT_INFO	rep = new AUTOREPEAT_INFO();
	protected bool		key_lock;
	protected bool		debug_key_lock;
	protected bool		vibration;
	protected bool		vib_counter;
	protected int     	capture_flag;
	protected int     	capture_cnt;
	private int         cnt = 0;

	public CGamePad()
	{
		InitParam();
		port = slot = -1;
	}
	
	public void		InitParam()
	{
		key_lock = false;
		vibration = true;
		vib_counter = false;
		capture_flag = 0;
		capture_cnt = 0;
		port = -1;
		slot = -1;
		socket_no = -1;
	
		pad.phase = 0;
		pad.button = 0;
		// Every stick axis is reset to 128. The GetRX/GetLX family passes these fields through
		// input.AxisCalibration, so the reading at rest depends on that calibration.
		pad.r3v = pad.r3h = pad.l3v = pad.l3h = 128;
		
		for( int i = 0; i < 6; i++ )
		{
			pad.act_direct[i] = 0;
			pad.act_cnt[i]    = 0;
			// old_act_direct starts at 0xff, not 0, so it differs from act_direct's starting value
			// of 0 in all six slots.
			pad.old_act_direct[i] = 0xff;
		}	
		
		/* オートリピート */
		rep.button = 0;
		rep.auto_repeat = 0;
		// Clears all 32 repeat slots, one for each bit that rep.button can hold.
		for( int i = 0; i < 32; i++ )
		{
			rep.count[i] = 0;
			rep.repeat[i] = 0;
			rep.start[i] = 0;
		}
	}
	
	/**
	 *	@brief	初期化
	 */
   public void	Init( int p, int s, object buf )
	{
		// p, s and buf are not read here; Init only resets through InitParam, so port, slot and
		// socket_no stay at -1.
		InitParam();
	}
	
	public void Close()
	{
	}
	
   public void	WaitEnable()
	{
	}
	
	public bool	Connect()
	{
		return true;
	}
	
	public bool	ConnectDualShock()
	{
		return false;
	}

   /// <summary>
   /// Builds pad.button from nothing on each call: it saves the last frame, clears the mask, then
   /// ORs in message-window advance, the field pad's centre button and the mapped keyboard keys.
   /// Bits added before Update, for example by SetDownButtonBit, are lost when the mask is cleared.
   /// </summary>
   public void	Update()
	{
		// The copy must come before the mask is cleared. Done the other way round, old_pad would
		// always be 0, and GetPadDown would report every held key as newly pressed on every frame.
		pad.CopyTo(old_pad);
		pad.button = 0;
		
		//フィールドまたは戦闘中でウィンドウ表示時でスキップ可なら
		if( FieldNGUI.Validate || BattleNGUI.IsValid())
		{
			MessageWindowControl mw = MessageWindowManager.Instance.Controller;
			
			// The controller can be null when no message window exists, so check it before asking
			// for its input style.
			if(mw != null && mw.GetInputStyle() == MessageWindow.InputStyle.Window)
			{
				pad.button |= 32;	//メッセージ送り
			}
		}
		// The field pad's centre button is the pad's A (talk, check).
		if (FieldGUIManager.GUIPad != null && FieldGUIManager.GUIPad.isPressCenter)
		{
			pad.button |= 1;
		}
		// A player's keys are the pad's: the cross keys, decide (Return), cancel (Escape, the back key) and the
		// square button (Space), as the legacy menus read them (the alchemy pot: 580/576 decide, 321 cancel, 128 mix).
		int[] keys = { (int)KeyCode.UpArrow, scelib.SCE_PADLup, (int)KeyCode.DownArrow, scelib.SCE_PADLdown, (int)KeyCode.LeftArrow, scelib.SCE_PADLleft,
			(int)KeyCode.RightArrow, scelib.SCE_PADLright, (int)KeyCode.Return, input.SCE_PADL3, (int)KeyCode.Escape, scelib.SCE_PADselect, (int)KeyCode.Space, scelib.SCE_PADRleft };
		// keys holds pairs: entry i is a Unity KeyCode and entry i + 1 is the pad bit it sets, so
		// the loop steps by 2. Input.GetKey stays true while a key is held, so the bit stays set
		// on each frame and Down reports it only on the first frame.
		for (int i = 0; i < keys.Length; i += 2)
		{
			if (Input.GetKey((KeyCode)keys[i]))
			{
				pad.button |= keys[i + 1];
			}
		}
	}
	
	public void	Step(int s = 0)
	{
	}
	
   public int	GetRX()
	{
		// All four stick getters read the raw axis byte through input.AxisCalibration and never
		// read pad.button.
		return input.AxisCalibration(pad.r3h);
	}
	
   public int	GetRY()
	{
		return input.AxisCalibration(pad.r3v);
	}
	
   public int	GetLX()
	{
		return input.AxisCalibration(pad.l3h);
	}
	
   public int	GetLY()
	{
		return input.AxisCalibration(pad.l3v);
	}

	public int AllOn()
	{
		// ORs the button mask with the four calibrated axis values, so only a zero test is
		// meaningful: the result is 0 only when no button is set and all four axes calibrate to 0.
		// Unlike GetPadOn, key_lock is not checked here.
		return pad.button | GetRX() | GetRY() | GetLX() | GetLY();
	}

	/// <summary>
	/// Every bit set in id switches that button's repeat off and zeroes its count, start and repeat
	/// values. For example, id 0x5 clears slots 0 and 2. bit is a uint, so it reaches 0x80000000 on
	/// the last pass.
	/// </summary>
	public void	CancelAutoRepeat(uint id)
	{
		uint bit = 0x00000001;	/* A ... */
		AUTOREPEAT_INFO p = rep;
		for( int i = 0; i < 32; i++ )
		{
			if( (id & bit) != 0 )
			{
				p.button &= ~bit;
				p.auto_repeat &= ~bit;
				p.count[i] = 0;
				p.start[i] = 0;
				p.repeat[i] = 0;
			}
			bit <<= 1;
		}
	}

	/// <summary>
	/// Returns 1 as soon as one button in id has its auto_repeat state bit set, and 0 otherwise. id
	/// 0 always gives 0.
	/// </summary>
	public int	GetAutoRepeatStatus(uint id)
	{
		uint bit = 0x00000001;	/* A ... */
		AUTOREPEAT_INFO p = rep;
		for( int i = 0; i < 32; i++ )
		{
			if( ((id & bit) != 0) && ((p.auto_repeat & bit) != 0))
			{
				return (1);
			}
			bit <<= 1;
		}
		return (0);
	}

   /// <summary>
   /// Enables repeat for each bit in id and restarts that slot: the state bit is cleared, count is
   /// set to 0, and the start and repeat intervals are stored.
   /// </summary>
   public void	SetAutoRepeat(int id, int start_cnt, int repeat_cnt)
	{
		int i;
		int	bit = 0x01;	/* A ... */
		
		// Intervals below 2 are raised to 2. For example, SetAutoRepeat(1, 0, 5) stores start 2
		// and repeat 5 in slot 0.
		if( repeat_cnt <= 1 )	repeat_cnt = 2;
		if( start_cnt <= 1) 	start_cnt  = 2;
		
		AUTOREPEAT_INFO p = rep;
		// bit is an int, so on the 32nd pass it becomes the sign bit; (id & bit) still tests bit
		// 31 correctly.
		for( i = 0; i < 32; i++ )
		{
			if( (id & bit) != 0 )
			{
				p.button |= (uint)bit;
				p.auto_repeat &= (uint)~bit;
				p.count[i] = 0;
				p.start[i] = start_cnt;
				p.repeat[i] = repeat_cnt;
			}
			bit <<= 1;
		}
	}

  public void	KeyLock(bool flag)
	{
		key_lock = flag;
	}

   public void	DebugKeyLock(bool flag)
	{
		debug_key_lock = flag;
	}

   public int	GetPadOn()
	{
		if( key_lock ) return (0);
		return pad.button;
	}
		
   public int	GetPadDown()
	{
		if( key_lock ) return (0);
		// Gives the bits that are on now but were off last frame. For example, pad 0b0110 with
		// old_pad 0b0100 gives 0b0010.
		return (pad.button & ~old_pad.button);
	}

   public int	GetPadUp()
	{
		if( key_lock ) return (0);
		// Gives the bits that were on last frame but are off now. For example, pad 0b0010 with
		// old_pad 0b0110 gives 0b0100.
		return (~pad.button & old_pad.button);
	}
	
	//スティック入力を-1～1のfloatに合わせ込んで取得
   public float	GetRXf()
	{
		// Divides the calibrated value by 128, so a reading of 64 gives 0.5f and -128 gives -1.0f.
		return GetRX() / 128.0f;
	}
   public float	GetRYf()
	{
		return GetRY() / 128.0f;
	}
   public float	GetLXf()
	{
		return GetLX() / 128.0f;
	}

   public float	GetLYf()
	{
		return GetLY() / 128.0f;
	}
	
	// id/PAD to bit no が扱い易い形だから　これでいいか。
   public bool	On(int id)
	{	
		if( key_lock ) return (false);
		// id may hold several bits; the result is true when any one of them is held.
		return (((pad.button & id) != 0));
	}		
	
   public bool	Down(int id)
	{
		if( key_lock ) return (false);
		// True when any bit in id is newly pressed this frame. As with On and Up, key_lock forces
		// false.
		return (((pad.button & ~old_pad.button & id) != 0));
	}
   public bool	Up(int id)
	{
		if( key_lock ) return (false);
		return (((~pad.button & old_pad.button & id) != 0));
	}

   public void	AutoRepeatOff()
	{
		// Passing all 32 bits turns repeat off for every button.
		CancelAutoRepeat(0xffffffff);
	}
	
	public void	GetSetting( out GAMEPAD_SETTING setting )
	{
		// Only the enable mask and the start and repeat intervals are saved. The running counts
		// and state bits are not saved, so restoring a setting starts every repeat afresh.
		setting = new GAMEPAD_SETTING();
		
		setting.autorep_button = (int)rep.button;
		for( int i = 0; i < 32; i++ )
		{
			setting.autorep_start[i] = rep.start[i];
		
			setting.autorep_repeat[i]  = rep.repeat[i];
		}
	}
	
	public void	Setting( GAMEPAD_SETTING setting )
	{
		// Clearing everything first means buttons missing from autorep_button end up with repeat
		// off, not with whatever they had before.
		AutoRepeatOff();
	
		int btn_id = 0x0001;
		int bit = setting.autorep_button;
		
		for( int i = 0; i < 32; i++ )
		{
			if( (bit & btn_id) != 0 )
			{
				// Values pass through SetAutoRepeat, so a stored interval below 2 comes back as 2.
				// A GetSetting/Setting round trip keeps only intervals that are already 2 or more.
				SetAutoRepeat( btn_id, 
					setting.autorep_start[i], setting.autorep_repeat[i] );
			}
			
			btn_id <<= 1;
		}
	}

	/// <summary>
	/// Makes the bits read as newly pressed until the next Update. That Update copies them into
	/// old_pad and clears pad.button, so on the following frame Up(bit) is true unless the mapped
	/// key is actually held.
	/// </summary>
	public void	SetDownButtonBit(int bit)
	{
		pad.button |= bit;
		old_pad.button &= ~bit;
	}
	
   public void	CaptureStart()
	{
		capture_flag = KEY_CAPTURE;
		capture_cnt = 0;
	}
   public void	CaptureEnd()
	{
		capture_flag = 0;
		capture_cnt = 0;
	}
   public void	CapturePlay()
	{
		capture_flag = KEY_PLAY;
	}
	
   public void	Capture(PAD_STATUS pad)
	{
    }
	
	public void	Play(PAD_STATUS pad)
	{
	}
	
   public void	SaveCapture()
	{
	}	

   public void	LoadCapture()
	{		
		file.SetCurrentDir("");
    	FileBytePtr adr = (FileBytePtr)BytePtr.Null;
		file.LoadFile2("host0:key_cap.bin", ref adr );
		file.SetCurrentDir(null);
	}
   
   /// <summary>
   /// Describes one captured frame: a 16-bit button mask and one byte for each of the four stick
   /// axes.
   /// </summary>
   public struct CAPTURE_DATA
   {
   		ushort button;
   		byte l3v;
   		byte l3h;
   		byte r3v;
   		byte r3h;
   }
}

/// <summary>
/// ローディング終了描画スレッドと同期をとるサポート。ロードスレッドでは
/// SetEnableNowLoading()は呼ばない。mglib.mgGetDrawManager().End3D()から呼ばれる
/// mgCDrawManager::CallNowDrawFunc()から呼ばれるのを前提にしてる。
/// ローディング終了描画スレッドは存在しないので、スレッドIDやセマフォはダミー。
/// 存在しない前提のコードが多いので、違うプラットフォームだと注意して移植のこと。
/// </summary>
public static class nowload
{
	const int 	STACK_SIZE = 0x1000;
	static sbyte[]  ThreadStack = new sbyte[STACK_SIZE];

	static int		TheadID = -1;
	static int		StepSema = -1;
	static int		StepFlag = 0;	/* 分割ローディング実行フラグ */
	static int		EndFlag = 0;	/* 終了要求フラグ */
	static bool		EnableFlag = false;
  	
	public static void bss_align<T>( T val )
	{
	}
	
	public static void	SetEnableNowLoading( bool flag )
	{
		EnableFlag = flag;
	}
}

public class NowLoadingInfo
{
	public int priority;
	
	public NowLoadingInfo()
	{
		// Each new instance starts with priority 100.
		priority = 100;
	}
}

////////////////////////////////////////
// class オブジェクト (VU0)
////////////////////////////////////////

public static class outline
{
	static public uint glibMicro_OlineDraw;
	static public int ol_test_level = -1; /* アウトラインテストレベル退避用 */
	
	public static void DrawDivSpriteVu( mgCDrawPrim dprim, mgIRECT rc, int[] ofs )
	{
	}
	
	public static void DrawDivSprite( mgCDrawPrim dprim, mgIRECT rc, mgCTexture tex, 
		sceVu0IVECTOR col, int ox, int oy, int z, int s )
	{
	}
	
	public static void DrawDivSprite4( mgCDrawPrim dprim, mgIRECT rc, mgCTexture tex, 
		sceVu0IVECTOR col, int level, int[] o, int z )
	{
	}
}


////////////////////////////////////////
// class 動作データ (game/status/Character.cs)
////////////////////////////////////////
public static class character
{
 	//--------------------------------------------------
	//	インデックスオブジェクト IDの定義
	//--------------------------------------------------
	public const int INDEXOBJ_ID_CENTER = 0;	//フレーム :センタ
	public const int INDEXOBJ_ID_FOOT = 1;		//フレーム :足踏みポイント
	public const int INDEXOBJ_ID_BODY = 2;		//フレーム :武器シースなどの体付きポイント
	public const int INDEXOBJ_ID_DMG = 3;		//フレーム :ダメージポイント
	public const int INDEXOBJ_ID_MOV = 4;		//フレーム :距離取得ポイント
	public const int INDEXOBJ_ID_NECK = 5;		//フレーム :頭の付け根
	public const int INDEXOBJ_ID_WAIST = 6;		//フレーム :腰
	public const int INDEXOBJ_ID_END = 7;		//終端
	public const int INDEX_OBJECT_NUM = 2;      // 格納obj数 2 foot -> head for 古龍
	/// <summary>
	/// When the character has no entry table yet, _OBJECT_NAME2 creates one with this many slots (6
	/// * 4 = 24).
	/// </summary>
	public const int INDEX_OBJECT_NUM2 = 6 * 4; // 格納obj数 6 * 4 for デフォルトキャラ
	public const int OUTLINE_DRAW_ID_TOP = 1;

	
	//---
	//	ローダ
	//---
		// .info ファイル用の SPI スクリプトのタグ定義
	private static readonly SPI_TAG_PARAM[] tag = new SPI_TAG_PARAM[]{
		new SPI_TAG_PARAM( "V2",		new SPI_FUNC(character._V2) ),				// Ver2
		new SPI_TAG_PARAM( "NAME",		new SPI_FUNC(character._NAME) ),			// キャラクターネーム
		new SPI_TAG_PARAM( "IMG",		new SPI_FUNC(character._IMG) ),				// テクスチャアニメ　ファイル名
		new SPI_TAG_PARAM( "IMG_END",	new SPI_FUNC(character._IMG_END) ),			// テクスチャアニメ　読み込み終了
		new SPI_TAG_PARAM( "BODY_SIZE",	new SPI_FUNC(character._BODY_SIZE) )   ,	// キャラクターの大きさ(直径と半径)
		new SPI_TAG_PARAM( "SCALE",		new SPI_FUNC(character._SCALE) )       ,	// スケール
		new SPI_TAG_PARAM( "MATERIAL_ANIME",new SPI_FUNC(character._MATERIAL_ANIME) ),// マテリアルアニメーション(太陽拳対策・非採用)
		new SPI_TAG_PARAM( "POLY_NUM",	 new SPI_FUNC(character._POLY_NUM) )   ,	// ポリゴン数
		new SPI_TAG_PARAM( "MODEL",		 new SPI_FUNC(character._MODEL) )	   ,	// モデル ファイル名
		new SPI_TAG_PARAM( "SHADOW_MODEL", new SPI_FUNC(character._SHADOW_MODEL))  , 	// 影モデル
		new SPI_TAG_PARAM( "OBJECT_NAME_NUM", new SPI_FUNC(character._OBJECT_NAME_NUM) ),	// フレーム数登録【旧】
		new SPI_TAG_PARAM( "OBJECT_NAME2",	new SPI_FUNC(character._OBJECT_NAME2) ),		// フレーム名 参照　登録【新 V3？】
		new SPI_TAG_PARAM( "OBJECT_NAME3",	new SPI_FUNC(character._OBJECT_NAME3) ),		// フレーム名 参照　登録【新 V3？】
		new SPI_TAG_PARAM( "MOTION",	new SPI_FUNC(character._MOTION) )	,	// モーション名 登録
		new SPI_TAG_PARAM( "AMIXER",	new SPI_FUNC(character._AMIXER) )	,	// モーション名 登録
		new SPI_TAG_PARAM( "OUTLINE",	new SPI_FUNC(character._OUTLINE) ),			// 外側を表示するか(0-false 1-true)
		new SPI_TAG_PARAM( "OUTLINE_LEVEL",	new SPI_FUNC(character._OUTLINE_LEVEL) ),// 外側を表示するか(0-true偽装　その他true固定)
		new SPI_TAG_PARAM( "KEY_START",	new SPI_FUNC(character._KEY_START) )   ,	// キー打ち込み開始
		new SPI_TAG_PARAM( "KEY",		new SPI_FUNC(character._KEY) )         ,	// キー打ち込み 打ち込み
		new SPI_TAG_PARAM( "KEY_END",	new SPI_FUNC(character._KEY_END) )     ,	// キー打ち込み 終了
		new SPI_TAG_PARAM( "CLOTH_START",	new SPI_FUNC(character._CLOTH_START)),	// 布
		new SPI_TAG_PARAM( "CLOTH",		new SPI_FUNC(character._CLOTH) )       ,	// 布
		new SPI_TAG_PARAM( "CLOTH_END",	new SPI_FUNC(character._CLOTH_END) )   ,	// 布
	} ;
	
	// スキンキャラ用の SPI スクリプトのタグ定義
	private static readonly SPI_TAG_PARAM[] skin_tag = new SPI_TAG_PARAM[]{
		new SPI_TAG_PARAM( "IMG",		new SPI_FUNC(character._SKIN_IMG) ),				// テクスチャアニメ　ファイル名
		new SPI_TAG_PARAM( "IMG_END",	new SPI_FUNC(character._SKIN_IMG_END) ),			// テクスチャアニメ　読み込み終了
		new SPI_TAG_PARAM( "MODEL",		new SPI_FUNC(character._SKIN_MODEL) )	,	// モデル ファイル名
		new SPI_TAG_PARAM( "SHADOW_MODEL", new SPI_FUNC(character._SKIN_SHADOW_MODEL))
	} ;
	
	////////////////////////////////////////////////////////////
	// スクリプトローダー
	////////////////////////////////////////////////////////////
	
	/**
	 * プリセットファイル用のメモリを確保し加工データ(frameがつぶれバラしたモーション)
	 * を格納する。
	 * (original: dispair.c > chrCreatePresetInfo())
	 * param ---> 	chr	       : パック内部のデータ、ファイルの先頭
	 * 				stack      : [HI] stackメモリプール
	 * 				pinfo      : [OUT] プリセットファイル名格納配列
	 * 				max_num    : [IN/OUT] 配列要素の数(0..max_num-1)/ 確保した数
	 * return --->  プリセットファイル (chrで渡されたポインタと同じ)
	 */
	public static FileBytePtr chrCreatePresetInfo( BytePtr chr, mgCStack stack, 
		LoadChrInfo.PresetInfo[] pinfo, ref int max_num )
	{
		// h is read from the start of the pack; each pass advances adr by the current header's
		// next_adr and reloads h there.
		FILE_PACK_HEADER	h = FILE_PACK_HEADER.LoadCreate(chr);
		BytePtr 	adr = chr;
		int			i = 0;
		

		while( h.EnableData() )
		{
			// ファイルの拡張子を取得
			string fname = h.fname;
			// ext is checked for null before comparing, and stricmp ignores case, so "MOT" and
			// "Img" also match.
			string ext = file.GetExt(fname);
			
			// mot / img ファイルであれば格納する
			// (original: dispair.c>chrCreatePresetInfo)
			
			if( ext != null && (Conversion.stricmp(ext, "img")==0 ||
				Conversion.stricmp(ext, "mot")==0)) {
				// When all max_num slots are filled the walk stops, so later .img/.mot entries
				// stay in the pack unchanged. pinfo must already hold max_num non-null PresetInfo
				// objects, because fields are written into them directly.
				if( i >= max_num )
					break;
				
				//メモリ確保しコピー（リソース管理に登録がないため）
				BytePtr addr = new BytePtr(new byte[h.size]);
				// h.adr is an offset from this header's own position, not from the start of the
				// pack.
				BytePtr srcAddr = adr + h.adr;
				Conversion.memcpy(addr, srcAddr, h.size);
				pinfo[i].fname = fname;
				pinfo[i].adr = addr;
				pinfo[i].size = h.size;
				
				i++;
				
				// The entry is blanked in the pack memory itself by writing the header back at
				// adr. The pack then no longer exposes this file, and the only copy is in pinfo.
				h.fname = " empty header";
				h.size = 0;
				h.Store(adr);
			}
			// next_adr is not among the fields rewritten above, so the walk still continues to the
			// following header after blanking.
			adr += h.next_adr;
			h.Load(adr);
		}

		// On return, max_num holds the number of entries copied. For example, with max_num 4 and
		// six matching files, the first four are copied and blanked and max_num stays 4.
		max_num = i;
		return (FileBytePtr)chr;
	}

	public static BytePtr SearchPresetFile( LoadChrInfo info, string fname, out int size )
	{
		size = 0;
		
		// A missing or empty table gives a null pointer with size 0 instead of searching.
		if( info.pPresetInfoTbl == null || info.PresetInfoNum == 0 ) return BytePtr.Null;
		
		// 合致するプリセットデータを検索
		for( int i = 0; i < info.PresetInfoNum; i++ ) 
		{
			LoadChrInfo.PresetInfo pinfo = info.pPresetInfoTbl[i];
			// Names are compared case-insensitively, and the first match wins. The returned
			// pointer is the private copy made by chrCreatePresetInfo, not the original pack
			// bytes.
			if( string.Compare(pinfo.fname, fname, true)== 0 ) {
				size = pinfo.size;
				return(pinfo.adr);
			}
		}
		return BytePtr.Null;
	}
	
	 //--------------------------------------------------
	//	SPIスクリプトからデータ設定
	//--------------------------------------------------
	private static SCAN_INFO ScanInfo = new SCAN_INFO();
	/**
	 * SPIスクリプトからデータ設定
	 * info ファイルを読み込む。
	 */
	public static void ScanInfoFile( CCharacter chr, LoadChrInfo info )
	{
		// ロード情報を保持
		ScanInfo.LoadInfo 		= info;

		// Callbacks reach the character and load info only through ScanInfo, so these fields must
		// be set before AnalysisInfoConfig runs. Fields not set here, such as ModelID, keep the
		// reset values Cleanup left.
		ScanInfo.nowChr 		= chr;
		ScanInfo.nowMotionID 	= 0;
		ScanInfo.nowMotion 		= null;
		ScanInfo.olDrawLevelFlag= false;

		SetTopNodeName(chr, info);
		AnalysisInfoConfig(info, tag);
		ScanInfo.LoadInfo.CopyOutputData(ref info);
		// Cleanup drops the references to the character and load info and empties the key list
		// once the scan is finished.
		ScanInfo.Cleanup();
	}
	
	/// <summary>
	/// If the pack path has no relative Unity path, it returns false and leaves TopNodeName
	/// unchanged. Otherwise it looks the path up in the TOP_NODE column of the character attribute
	/// table. Both callers ignore the return value.
	/// </summary>
	static bool SetTopNodeName(CCharacter chr, LoadChrInfo info)
	{
		// ファイル名のうちUnity用のものを取る（ケース不一致おkにする）
		string fname = UnityCharacter.GetRelativePath( info.pack.filepath );
		if(string.IsNullOrEmpty(fname))	return false;

		chr.TopNodeName = App.charaAttr.GetTable(fname,CharacterAttribute.TYPE.TOP_NODE);
		return true;
	}

	public static void AnalysisInfoConfig(LoadChrInfo info, SPI_TAG_PARAM[] spi_tags)
	{
		/* ファイルポインタを取得し解析 */
		int fsize;
		BytePtr fp = (BytePtr)file.GetPackFile(info.pack, info.info, out fsize);
		// When the info entry is not in the pack, only a warning is logged and no tag callbacks
		// run, so the character gets nothing from its script.
		if( fp.isNull )
		{
			Debug.LogWarning("not found: pack=" + info.pack.filepath + ", info=" + info.info + " \n");
		}
		else
		{
			CScriptInterpreter.Analysis( fp, fsize, spi_tags );
		}

	}
	
	/** 
	 * スクリプトを読み込み、スキャンして次の情報を登録する。
	 * ・ キャラに対するテクスチャアニメの登録。IMGタグ用
	 * ・ キャラに対する新モデル情報の登録。MODELタグ用
	 * ・ キャラに対する影モデル情報の登録。SHADOW_MODELタグ用
	 */
	public static void ScanInfoSkinFile( CCharacter chr, LoadChrInfo info )
	{	
		if( !chr ) return;

	
		// ロード情報を保持
		ScanInfo.LoadInfo = info;

		ScanInfo.nowChr = chr;
		ScanInfo.nowMotionID = 0;
		
		// _SKIN_MODEL uses this id when its script line gives no model id of its own.
		ScanInfo.ModelID = info.model_id;

		SetTopNodeName(chr, info);
		AnalysisInfoConfig(info, skin_tag);
		ScanInfo.LoadInfo.CopyOutputData(ref info);
		ScanInfo.Cleanup();
	}

	//---
	// スクリプトインタプリタから呼ばれるコールバック関数
	//	各タグを渡され、このキャラクタクラスに登録する。
	//---
	
	//--------------------------------------------------
	//	_V2		: V2キャラかどうか
	//--------------------------------------------------
	private static int _V2(SPI_STACK st, int n)
	{
		return (1);
	}
	
	//--------------------------------------------------
	//	_NAME	: この名前と合致するキャラクタ名か(介入しない)
	//--------------------------------------------------
	private static int _NAME(SPI_STACK st, int n)
	{
		return (1);
	}
	
	//--------------------------------------------------
	//	_BODY_SIZE	: 広場などで見かける人が出たり消えたりする現象を防ぐためにChar.SScanInfoFileに情報を格納します
	//--------------------------------------------------
	private static int _BODY_SIZE(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);
		
		// Arguments are read in order: first height, then width, then a third value.
		chr.Height	= strinput.spiGetStackFloat(st++);
		chr.Width	= strinput.spiGetStackFloat(st++);
		float dither	= strinput.spiGetStackFloat(st++);
		
		return (1);
	}
	
	//--------------------------------------------------
	//	_SCALE	: スケール
	//--------------------------------------------------
	private static int _SCALE(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);
		
		// The vector takes three stack entries, hence the advance by 3. ChrScale is stored before
		// SetScale, so the stored scale and the applied scale match.
		chr.ChrScale = strinput.spiGetStackVector(st);
		st += 3;
		chr.SetScale( chr.ChrScale );

		return (1);
	}
	
	//--------------------------------------------------
	//	_MATERIAL_ANIME	: 現在は無使用
	//--------------------------------------------------
	private static int _MATERIAL_ANIME(SPI_STACK st, int n)
	{
		return(1);	//失敗というよりはファイル存在しないパターンも。
	}
	
	//--------------------------------------------------
	//	_POLY_NUM	: ポリゴン数
	//--------------------------------------------------
	private static int _POLY_NUM(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);
		
		if( n >= 1 )
		{
			int pn	= strinput.spiGetStackInt(st++);
		}
		if( n == 2 )
		{
			int ssn	= strinput.spiGetStackInt(st++);
		}
		
		return (1);
	}
	
	
	
	
	//--------------------------------------------------
	//	_IMG : 取り外しは_IMG_BEGIN _IMG_END 間でのみ可能
	//--------------------------------------------------
	private static int _IMG(SPI_STACK st, int n)
	{
    	CCharacter chr = ScanInfo.nowChr;
    	if(chr==null)   
			return (0);
		
		// Argument order is data id first, then file name. The texture animation is loaded from
		// the current pack's path, and LoadTexAnime's result becomes the tag's result.
		int		data_id = strinput.spiGetStackInt(st++);
		string	fname = strinput.spiGetStackString(st++);
		

		string packpath = ScanInfo.LoadInfo.pack.filepath;
	
		return chr.LoadTexAnime(packpath, fname, data_id);
	}
	
	//--------------------------------------------------
	//	_IMG_END : 取り外しは_IMG_BEGIN _IMG_END 間でのみ可能
	//--------------------------------------------------
	private static int _IMG_END(SPI_STACK st, int n)
	{
		return (1);
	}
	

	//--------------------------------------------------
	//	_MODEL	: モデルを登録する
	//--------------------------------------------------
	// ファイル名の他に、使用する他のデータIDを格納
	private static int _MODEL(SPI_STACK st, int n)
	{
		
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);
		
		// Only the first argument, the model file name, is read. The model is built from the
		// current load info.
		string fname = strinput.spiGetStackString(st++);

		
		// データロード
		return chr.ConstructChrModel( ScanInfo.LoadInfo, fname);
	}
	
	//--------------------------------------------------
	//	_SHADOW_MODEL	: 影モデルを登録する
	//--------------------------------------------------
	private static int _SHADOW_MODEL(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);


		// Without a unityCharacter the tag still returns 1, and no shadow object is made.
		if( chr.unityCharacter ){
			chr.unityCharacter.ShadowInstantiate();
			chr.unityCharacter.SetShadowObjActive(chr.GetShadowModelEnable());
		}
		
		return (1);
	}
	
	//--------------------------------------------------
	//	_MOTION/_AMIXER : モーションを登録する（新旧形式を同時に記載還。）
	//--------------------------------------------------
	private static int _MOTION(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		if(!chr) return (0);
		
		int mode = 0;

		// nowMotionID is updated even if building the motion fails. nowMotion changes only on
		// success, so after a failed MOTION the next KEY_END still targets the previous motion.
		ScanInfo.nowMotionID =  strinput.spiGetStackInt(st++);
		string fname = strinput.spiGetStackString(st++);
		// The optional third argument selects the mode; with two arguments, mode stays 0.
		if( n >= 3 )
		{
			mode = strinput.spiGetStackInt(st++);
		}
			
		
		CMotionData MotionData = chr.ConstructChrMotion( ScanInfo.LoadInfo, ScanInfo.nowMotionID, fname, mode);
		if(!MotionData)
			return (0);

		ScanInfo.nowMotion = MotionData;
		return (1);
	}
	
	private static int _AMIXER(SPI_STACK st, int n)
	{
		return _MOTION( st, n );
	}
	
	
	//--------------------------------------------------
	//	_KEY		: キー打ち込み
	//--------------------------------------------------
	private static int _KEY_START(SPI_STACK st, int n)
	{
		
		mgCStack stack = ScanInfo.LoadInfo.motion_stack;
		
		// The tag fails unless the load info has a motion stack; otherwise it starts a fresh key
		// list with a count of 0.
		if(!stack)  return (0);
		
		ScanInfo.nowKeyPtr = (List<MOTION_KEY>)( new List<MOTION_KEY>());
		ScanInfo.KeyNum = 0;
		return (1);
	}
	private static int _KEY(SPI_STACK st, int n)
	{
		// A key needs four arguments in this order: name, start key, end key, step.
		if(n < 4) return (0);
		
		if(ScanInfo.nowKeyPtr == null)  return (0);

		
		MOTION_KEY _MOTION_KEY = new MOTION_KEY();
		ScanInfo.nowKeyPtr.Add(_MOTION_KEY);

		
		
		string t = strinput.spiGetStackString(st++);
		// A missing name is stored as an empty string, never as null.
		_MOTION_KEY.name = (t != null) ? t : string.Empty;
		_MOTION_KEY.start_key = strinput.spiGetStackInt(st++);
		_MOTION_KEY.end_key = strinput.spiGetStackInt(st++);
		_MOTION_KEY.step = strinput.spiGetStackFloat(st++);
		
		ScanInfo.KeyNum ++;
		return (1);
	}
	
	//--------------------------------------------------
	//	_KEY END	: キー打ち込み 終了
	//--------------------------------------------------
	private static int _KEY_END(SPI_STACK st, int n)
	{
		if(ScanInfo.nowKeyPtr == null)  return (0);
		if(!ScanInfo.nowMotion)         return (0);

		// ToArray hands the motion its own array, so clearing the list in Cleanup does not touch
		// the keys it received. The list is kept after this, so KEY lines before the next
		// KEY_START append to the same list.
		ScanInfo.nowMotion.SetMotionKey(ScanInfo.nowKeyPtr.ToArray(),ScanInfo.KeyNum);
		return (1);
	}
	
	//--------------------------------------------------
	//	_OUTLINE_LEVEL		: アウトラインレベルを設定する
	//--------------------------------------------------
	private static int _OUTLINE_LEVEL(SPI_STACK st, int n)
	{
		return (1);
	}
	
	//--------------------------------------------------
	//	_OUTLINE		: アウトラインを描くかどうかを扱う
	//--------------------------------------------------
	private static int _OUTLINE(SPI_STACK st, int n)
	{
		return (1);
	}
	
	//--------------------------------------------------
	//	_OBJECT_NAME_NUM		: フレーム数登録
	//--------------------------------------------------
	private static int _OBJECT_NAME_NUM(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		mgCStack stack = ScanInfo.LoadInfo.model_stack;
		
		// The table is sized by the first argument, but only if no table exists yet; later calls
		// leave the table and EntryObjNum unchanged.
		if(!chr || !stack) return (0);

		if(chr.GetEntryObjectPtr() == null)
		{
			chr.CreateEntryObject(strinput.spiGetStackInt(st),stack);
			ScanInfo.EntryObjNum = 0;
		}

		return (1);
	}
	
	//--------------------------------------------------
	//	_OBJECT_NAME2 : フレーム名 参照　登録【新】
	//--------------------------------------------------
	private static int _OBJECT_NAME2(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		mgCStack stack = ScanInfo.LoadInfo.model_stack;
		
		if(!chr || !stack) return (0);

		if(chr.GetEntryObjectPtr() == null)
		{
			//参照対象のフレーム数　baseと言える場所は4+2の6つを
			//特殊タグ【foot】を含め、後は常に4つ分を参照できる枠を取る。
			
			chr.CreateEntryObject( INDEX_OBJECT_NUM2,stack );
			// The slot counter restarts only when the table is created here, so entries from an
			// earlier OBJECT_NAME_NUM table stay counted.
			ScanInfo.EntryObjNum = 0;
		}

		int id = strinput.spiGetStackInt(st++);
		string name;
		mgCFrame frame = chr.GetFrame();
		if(!frame)  return (0);

		if(id <= INDEXOBJ_ID_MOV)
		{
			/* スタンダードな登録方法【旧方式】
			 * スクリプトのid順にオブジェクトが登録される方法。
			 */
			int name_cnt = (n -1) / 2;
			if( n <= 2 ) name_cnt = 1;
			
			for(int i = 0; i < name_cnt; i ++)
			{
				CHRINFO_INDEXOBJ indexObj = chr.GetEntryObject( ScanInfo.EntryObjNum );
				if( !indexObj ) return (0);
				
				name = strinput.spiGetStackString(st++);
				
				// Ids from INDEXOBJ_ID_BODY upward always have a float after each name; CENTER and
				// FOOT have one only when n is 3 or more. The float is read to move past it.
				if( id >= INDEXOBJ_ID_BODY )  strinput.spiGetStackFloat(st++);
				else if( n >= 3 )  strinput.spiGetStackFloat(st++);
				
				// An empty name does not use up a slot, so the next name is written into the same
				// entry.
				if(!string.IsNullOrEmpty(name))
				{
					// Only CENTER and FOOT names are also registered on the character by
					// SetObjectID.
					if(id < INDEXOBJ_ID_BODY)
						chr.SetObjectID(id,name );
					
					indexObj.frm_id = name;
					indexObj.id = id;
					
					ScanInfo.EntryObjNum ++;
	            }
			}
		}
		else
		{
			/* 新方式登録方法【新方式】：別の場所から読んでもらう(複数可)
			 * id          :  追加ボーンのインデックス番号
			 * name        :  フレーム名
			 * X1          :  位置加算
			 * Y1          :  ○
			 * X2          :  ○
			 * Y2          :  ○
			 * 
			 * /XXX OBJECT_NAME2 ＜id０＞ ＜name１＞ 					// bind without data
			 * /XXX OBJECT_NAME2 ＜id０＞ ＜name１＞ ＜X1＞ ＜Y1＞  	// 位置加算
			 * /XXX OBJECT_NAME2 ＜id０＞ ＜name１＞ ＜X1＞ ＜Y1＞ ＜X2＞ ＜Y2＞
			 * 
			 * OBJECT_NAME_NUM  :  いらない
			 */
			name = strinput.spiGetStackString(st++);

			// < id > <name1> の場所を示す。
			int index = chr.SearchFrameID( chr.ChangeNodeName(name) );
			// The name is first mapped by ChangeNodeName. If no such frame exists the tag fails
			// before using a slot, so EntryObjNum is unchanged.
			if (index< 0)
			{       
				return (0);
			}
			
			CHRINFO_INDEXOBJ indexObj = chr.GetEntryObject( ScanInfo.EntryObjNum );
			if( !indexObj ) return (0);
			
			// The new form clears the entry first, so parameters left from earlier use become
			// zero. The old form does not clear them.
			indexObj.Initialize();
			indexObj.frm_id 	= name;
			indexObj.id 		= id;
			
			// Every argument after id and name is a parameter, capped at PARAM_NUM. For example, n
			// 4 stores two floats, and n 8 stores four and ignores the last two.
			int param_cnt = n - 2;
			if( param_cnt > CHRINFO_INDEXOBJ.PARAM_NUM )  param_cnt = CHRINFO_INDEXOBJ.PARAM_NUM;
			for(int i = 0; i < param_cnt; i ++ )
			{
				indexObj.param[i] = strinput.spiGetStackFloat(st++);
			}

			ScanInfo.EntryObjNum ++;
		}
		
		return (1);
	}
	
	//--------------------------------------------------
	//	_OBJECT_NAME3 : フレーム名 参照　登録【新 V3】
	//【V3】：別の場所から読んでもらう(複数可)
	//	id		: 追加ボーンのインデックス番号
	//	name	: フレーム名
	//	X1		: 位置加算
	//	Y1		: ○
	//	X2		: ○
	//	Y2		: ○
	//--------------------------------------------------
	private static int _OBJECT_NAME3(SPI_STACK st, int n)
	{	
		// _OBJECT_NAME2 と同じ実装
		return _OBJECT_NAME2(st,n);	
	
	}
	
	//--------------------------------------------------
	//	_CLOTH		: 布
	//--------------------------------------------------
	private static int _CLOTH_START(SPI_STACK st, int n)
	{
		return (1);
	}
	private static int _CLOTH(SPI_STACK st, int n)
	{
		return (1);
	}
	private static int _CLOTH_END(SPI_STACK st, int n)
	{
		return (1);
	}
	
	 //--------------------------------------------------
	//	_SKIN_IMG : 取り外しは_IMG_BEGIN _IMG_END 間でのみ可能
	//--------------------------------------------------
	private static int _SKIN_IMG(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
	    if(chr==null) 
			return (0);

		
		int		data_id = strinput.spiGetStackInt(st++);
		string	fname   = strinput.spiGetStackString(st++);
		

		string packpath = ScanInfo.LoadInfo.pack.filepath;
		
		return chr.LoadTexAnime(packpath, fname, data_id);
	}
	
	//--------------------------------------------------
	//	_SKIN_IMG_END : 取り外しは_IMG_BEGIN _IMG_END 間でのみ可能
	//--------------------------------------------------
	private static int _SKIN_IMG_END(SPI_STACK st, int n)
	{
		return (1);
	}
	
	//--------------------------------------------------
	//	_SKIN_MODEL	: スキン用　モデルを登録する
	//--------------------------------------------------
	private static int _SKIN_MODEL(SPI_STACK st, int n)
	{
		CCharacter chr = ScanInfo.nowChr;
		mgCStack stack = ScanInfo.LoadInfo.model_stack;
		
		if(!stack)  return (0);

		mgCDrawManager mgr = mglib.mgGetDrawManager();
		
		string fname = strinput.spiGetStackString(st);
		st++;
    
    	
		chr.UnbindTexAnime();

		ScanInfo.LoadInfo.unity.SetModel(fname);
		UnityMain.instance.CharaModelLoadModel(chr, ScanInfo.LoadInfo);
		
		
		// モデルIDの指定がない場合は　現在登録済みのモデルIDをそのまま使用する
		int model_id = ScanInfo.ModelID;
		// A second argument overrides the default id. For example, "MODEL a.mdl 3" uses id 3,
		// while "MODEL a.mdl" uses ScanInfo.ModelID.
		if( n >= 2 ) model_id = strinput.spiGetStackInt(st++);
		chr.DeleteModel(model_id);
		
		
		int bodyID = chr.GetEmptySubBody();
		mgCModelBody body = chr.GetSubBody(bodyID);
		if(!body)  return (0);
		
		body.InitModelBody();
		
		CHRINFO_MODEL model = chr.NewModelInfo( stack, model_id );
		if( !model )  return (0);
		
		model.m_BodyID = bodyID;
		
		if( chr.CreateSubBody(body, chr.unityCharacter, mgr,  stack ) == 0)  return (0);	//モデル表示

		chr.GetBody().DisableData();
		// AddSkinModelID ignores ids once skin_num reaches skin_num_max, which InitLoadChrInfo
		// sets to MAX_ID_NUM (8).
		ScanInfo.LoadInfo.AddSkinModelID(model_id);
		
		return (1);
	}
	private static int _SKIN_SHADOW_MODEL(SPI_STACK st, int n)
	{
		return _SHADOW_MODEL(st,  n);
	}
	
	/// <summary>
	/// Holds scratch state for one script scan. The tag callbacks read and update it between the
	/// ScanInfoFile/ScanInfoSkinFile setup and Cleanup.
	/// </summary>
	public class SCAN_INFO
	{
		public LoadChrInfo 		LoadInfo;
		public CCharacter		nowChr;
		public CMotionData 		nowMotion;			/*!</ 現在の動作データのポインター */
		public int 				nowMotionID;		/*!</ グループ */

		public List<MOTION_KEY> nowKeyPtr;
		public int	KeyNum;
		public int	EntryObjNum;
		public int	ClothID;
		public int	ModelID;
		public bool olDrawLevelFlag;
		public int olDrawLevel;
		
		public void Cleanup()
		{
			LoadInfo = null;
			nowChr = null;
			nowMotion = null;
			nowMotionID = 0;

			// The list is emptied and shrunk before the reference is dropped; motions that took
			// keys hold their own arrays from ToArray.
			if( nowKeyPtr != null )
			{
				nowKeyPtr.Clear();
				nowKeyPtr.TrimExcess();
			}
			nowKeyPtr = null;
			KeyNum = 0;
			EntryObjNum = 0;
			ClothID = 0;
			ModelID = 0;
			
			olDrawLevelFlag = false;
			olDrawLevel = 0;
		}
	}
}

////////////////////////////////////////////////////////////

public class CHRINFO_INDEXOBJ : CppClass {
	public const int PARAM_NUM = 4;
	
	public string		frm_id;	//フレーム指定
	public int		id;		//入れて欲しいインデックス番号
	/// <summary>
	/// Each entry has exactly PARAM_NUM floats; _OBJECT_NAME2 caps the parameters it reads at this
	/// length.
	/// </summary>
	public float[]		param = new float[PARAM_NUM];
	
	public CHRINFO_INDEXOBJ()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		frm_id	= null;
		id	= 0;
		
		param[0] = param[1] = param[2] = param[3] = 0;
	}
}


////////////////////////////////////////
// テクスチャアニメ情報 (dispat.h : TPA_MAX に依存, 10 => CHARA_TEXINFO_CONTAINER_MAXへ引越し)
////////////////////////////////////////
public class CHRINFO_TPA
{
	public  AssetAccessor	texAnimAsset;

	public CHRINFO_TPA()
	{
		texAnimAsset = null;
		tpa = null;
		data_id = 0;
		bind = false;
		name = null;
		count = 0;
	}

  	public TexPatternAnime tpa {
		get;
		set;
	}
	
	public int data_id {
		get;
		set;
	}

	public bool	bind {
		get;
		set;
	}
	
	public string	name {
		get;
		set;
	}
	
	/** 
	 * 参照カウンタ。このテクスチャを参照するキャラクターの数。
	 * いずれのキャラクターにも参照されていないならば 0 になる。
	 */
	public int	count {
		get;
		set;
	}
	
	/**
	 * テクスチャアニメを delete する
	 */
	public void DeleteTexAnime()
	{
		// Unbind runs only while the animation is bound, and it runs before tpa is dropped,
		// because it needs the object. bind is then reset, so a second call does not unbind again.
		if(bind){
			tpa.Unbind();
			bind=false;
		}
		tpa = null;
		AssetAccessor.Dispose(ref texAnimAsset); // TexPatternAnimeが生成時に触れる限りは確実にここで
		
		DebugDefs.CharaLog("[face anime]delete tex anim : "+name);
	}
}

////////////////////////////////////////
// モデル情報 (dispat.h : CHARACTER_MODEL_MAX, CHARACTER_BODY_MAXに依存)
////////////////////////////////////////

public class CHRINFO_MODEL : CppClass {
	public int m_DataID;
	public int m_BodyID;
	
	public CHRINFO_MODEL()
	{
		Init();
	}
	
	public void Init()
	{
		// _SKIN_MODEL later fills m_BodyID with the sub-body it claimed.
		m_BodyID = -1;
		m_DataID = -1;
	}
}

////////////////////////////////////////
// ロード情報 (dispat.h)
////////////////////////////////////////

public class LoadChrInfo : CppClass
{
	public const int	MAX_ID_NUM = 8;
	
	
	////////////////////////////////////////
	// ロード情報
	////////////////////////////////////////
	public FileBytePtr	pack;
	public string		info;
	
	public mgCStack		model_stack;
	public mgCStack     motion_stack;
	
	public bool		ol_flag;
	
	public int		model_id;
	/// <summary>
	/// def_mot_id and def_model_id are the backing arrays. InitLoadChrInfo points mot_data_id and
	/// skin_model_id at them with a capacity of MAX_ID_NUM.
	/// </summary>
	public int[]	def_mot_id = new int[MAX_ID_NUM];
	public int  	mot_num;
    public int[]	mot_data_id;
    public int  	mot_num_max;
	
	public int[]	def_model_id = new int[MAX_ID_NUM];
	public int	  	skin_num;
	public int[]	skin_model_id;
	public int    	skin_num_max;
	
	public int   PresetInfoNum;				/*!< プリセットデータ数 */
	public PresetInfo[] pPresetInfoTbl;		/*!< プリセットデータ格納ポインタ */

	public Unity unity = new Unity();

	public LoadChrInfo()
	{
		InitLoadChrInfo();
	}

	public void AddMotDataID( int id )
	{
		// The ninth and later ids are dropped silently, because mot_num_max is 8 after
		// InitLoadChrInfo.
		if( mot_num >= mot_num_max )	return;
		
		mot_data_id[mot_num++] = id;
	}
	
	public void AddSkinModelID( int id )
	{
		if( skin_num >= skin_num_max )	return;
		
		skin_model_id[skin_num++] = id;
	}
	
	/// <summary>
	/// Only the motion and skin counts are copied. InitLoadChrInfo does not reset these counts, so
	/// they carry over between loads on the same object.
	/// </summary>
	public void CopyOutputData( ref LoadChrInfo obj )
	{
		//外側から参照されなくなったので以下を整理::20090824
		obj.mot_num = mot_num;
		obj.skin_num = skin_num;
	}
	
	//--------------------------------------------------
	//	InitLoadChrInfo : LoadChrInfoを初期化
	//--------------------------------------------------
	public void InitLoadChrInfo()
	{
		mot_num_max = MAX_ID_NUM;
		mot_data_id = def_mot_id;
		
		skin_num_max = MAX_ID_NUM;
		skin_model_id = def_model_id;
		
		unity.Init();	//【UnityChan】
	}


	public class Unity
	{
		[Flags]
		public enum Flag : int
		{
			None = 0,
			Model = 1 << 0,
			Motion = 1 << 1,
		}
		
		/// <summary>
		/// Model is set by SetModel and Motion by AddMotion; Init clears both.
		/// </summary>
		private Flag flags;
		// モデル指定名
		private string model_fname;
		// モーションリスト
		private List<string> motions = new List<string>();

		
		public Unity()
		{
			Init();
		}
		
		// キャラクター全体で有効な初期状態にするための初期化処理。
		// LoadChrInfo.InitLoadChrInfo()に含ませているので
		// 最初に呼ぶ必要はない。
		public void Init()
		{
			flags = Flag.None;
			model_fname = null;
			
			motions.Clear();
			motions.TrimExcess();
		}
		
		// 配置したモーション数を取得
		public int GetMotionCount()
		{
			return motions.Count;
		}
		
		// 配置したモーション名を取得。
		public string GetMotionName( int no )
		{
				// An out-of-range index gives an empty string instead of throwing.
				return (motions.Count == 0 || no < 0 || no >= motions.Count)
						? string.Empty : motions[no];
		}
		
		// モデル名を取得
		public string GetModelName()
		{
			return model_fname;
		}
		
		// 指定したフラグが立っているかどうか
		public bool IsFlag( Flag mask )
		{
			// True when any bit of mask is set, so IsFlag(Flag.Model | Flag.Motion) is true if
			// either one was set.
			return (flags & mask) != Flag.None;
		}
		
		// [U] モデル指定
		public void SetModel( string fname )
		{
			flags |= Flag.Model;
			model_fname = fname;
		}
		
		// [U] モーション追加
		public void AddMotion( string mot_name )
		{
			flags |= Flag.Motion;
			motions.Add(mot_name);
		}
	}
	
	/** プリセットファイル名格納用構造体 */
	public class PresetInfo : CppClass
	{
		public const int   NAME_LEN = 64;
		public string fname;    /*!< ファイル名 */
		public BytePtr adr;     /*!< データアドレス */
		public int     size;    /*!< データサイズ */
		public PresetInfo()
		{
			fname = null;
			adr   = BytePtr.Null;
			size  = 0;
		}
	};

	
}
////////////////////////////////////////
// フレーム間対応情報 (dispat.h)
////////////////////////////////////////

public class CCharaFrameMatching : CppClass {
	public int	frame_num;
	public int[] SrcFrame;		/* 合わせる位置 */
	public int[] DestFrame;		// frame_num と一致しているのは、もとて専用で、
	                            // facechangeの場合は割り当てて帰るはず。
	public int	max_src_id;		//識別IDの最大（頭で使用している）
	public int	max_dest_id;

	public CCharaFrameMatching()
	{
		Initialize();
	}
	
	/// <summary>
	/// Drops both frame arrays and zeros the counts and id limits; SrcFrame and DestFrame are null
	/// until assigned again.
	/// </summary>
	public void Initialize()
	{
		frame_num	= 0;
		SrcFrame	= DestFrame = null;
		max_src_id	= max_dest_id = 0;
	}
}
