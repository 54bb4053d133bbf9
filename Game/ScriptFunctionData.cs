/*
 * Holds the working memory the event script system uses while an event map runs: camera and object
 * sequencers with their script tables, sprites, sound stacks, voice streams, treasure and book
 * managers, party-talk and map-animation managers, and 32 words of local flags plus 32 local
 * counters. The constructor allocates everything once; EdEventInit prepares it when an event map
 * starts and EdEventFinish resets it at the end, converting the active camera into world
 * coordinates before the transform is cleared. A world-coordinate transform (world_pos and
 * world_rot in mEvInfo, switched on by mSetWorldCoordFlg) maps event positions to world space and
 * back, and can be applied to cameras. Scene accessors go through mEventScene, which this class
 * never assigns.
 */
using UnityEngine;

//=============================================================================
//	CLASS	ScriptFunctionData
//-----------------------------------------------------------------------------
/**
 *		EVENT スクリプトへの命令リスト.	EVENT制御でつかいそうなメモリを集めておく.
 */
//=============================================================================
public class ScriptFunctionData
{
	/// <summary>
	/// Also sizes the camera-sequencer table and the object-sequencer array; the object script
	/// table holds twice this.
	/// </summary>
	public const int				OBJ_SEQ_NUM = 32;		//	配置オブジェクトシーケンサの数
	public const int				EVT_SPRITE_NUM = 4;		//	スプライトの数
	/// <summary>
	/// Counted in 32-bit words, so 32 words hold flag numbers 0 to 1023.
	/// </summary>
	public const int				EVENT_LOCAL_FLAG_NUM = 32;	// マップスクリプトで使うグローバルフラグ最大数（32ビット単位）
	public const int				EVENT_LOCAL_CNT_NUM = 32;	// マップスクリプトで使うグローバルカウンタ最大数

	public const int				BUF_EVENT_SND_SIZE = 2049;	// イベントサウンドバッファサイズ
	public const int				BUF_EVENT_SND2_SIZE = 321;	// イベントサウンドバッファサイズ

	/// <summary>
	/// Each table is handed whole to its sequencers in EdEventInit and EdEventFinish; every object
	/// sequencer receives the same mObjSeqTbl.
	/// </summary>
	protected SEN_CMR_SEQ[]			mCmrSeqTbl;			// カメラシーケンサスクリプトテーブル
	protected SEN_OBJ_SEQ[]			mObjSeqTbl;			// オブジェクトシーケンサスクリプトテーブル

	protected object				mEventSndBuff = new object();	// イベントサウンドスタックバッファ
	protected object				mEventSnd2Buff = new object();	// イベントサウンドスタックバッファ２

	public	mgCStack				mBuffEventSnd = new mgCStack();		// イベントサウンドスタック
	public	mgCStack				mBuffEventSnd2 = new mgCStack();	// イベントサウンドスタック２

	public	ED_EVENT_INFO			mEvInfo;			// 情報保存用構造体
	public	ScriptFunction			mExtFunc;			// 拡張命令テーブル

	public	CSceneCmrSeq			mCameraSeq;	    	// カメラシーケンサ
	public	CTalkMasIdManager		mTalkMesIdMan;		// 会話メッセージID管理
	public	ScriptEventObjectHandleMother mObjHandle;	// イベントオブジェクトハンドル母体
	public	CSceneObjSeq[]			mObjectSeq;			// オブジェクトシーケンサ
	public	CEventSprite2[]			mEventSprite2;		// 2D画像スプライト
	public	Cspot					mSpot;				// サーチスポット管理
	public	CBoneAnime				mBoneAnime;			// ボーンアニメーション管理

	public	CDramaMessageManager	mEventStreamMan;	// イベントストリーム再生管理
	/// <summary>
	/// -1 means no stack is held; CreateEventStream obtains one lazily and ReleaseEventStream sets
	/// it back to -1.
	/// </summary>
	public	int						mEventStreamStackID;// イベントストリーム用のスタックID

	public	int[]					mEventLocalFlag;	// マップスクリプトで使うグローバルフラグ（32ビット単位）
	public	int[]					mEventLocalCnt;		// マップスクリプトで使うグローバルカウンタ

	public	CFindItemControl		mFindItemCtrl;		// 宝箱管理
	public	CTreasureManager		mCTreasureManager = new CTreasureManager();	// 宝箱データマネージャ
	public	CTreasureManager		mBookManager = new CTreasureManager();	// ブックデータマネージャ

	public	CEventBootCtrl			mEventBootCtrl;		// 宝箱を使って起動するイベントの管理

	/// <summary>
	/// Null slots are skipped by StepEvChrTurnHead, and EdEventFinish nulls every slot.
	/// </summary>
	public	CTurnHead[]				mEvCharaTurnHead;	// 登場キャラの顔振り向け

	public	CTalkMasIdManager		mBookMesManager = new CTalkMasIdManager();	// 本のメッセージ

	/// <summary>
	/// The scene accessors return null or a default while this is null, but EdEventFinish and
	/// StepEvChrTurnHead use it without a check.
	/// </summary>
	public	CScene					mEventScene;		// イベントシーン情報

	public	CPartyTalkMesManager	mPartyTalkMgr;		// パーティトーク用会話メッセージ制御

	public	CMapObjAnimeManager		mMapObjAnimMgr;		// マップアニメ関連管理

	//  ＊＊＊ ワークデータ ＊＊＊
	public	bool					mSetWorldCoordFlg;		// ワールド座標系セットしているかフラグ

	/// <summary>
	/// Mouth-animation work values; EdEventInit and EdEventFinish reset the numbers to -1 or 0 and
	/// the names to empty strings.
	/// </summary>
	public	int						mPakuAnimEohNo;			// 口パクアニメーション取得EOHNO
	public	string					mPakuAnimName;			// 口パクアニメーション取得アニメ名
	public	string					mPakuAnimName2;			// 将軍口パクアニメーション取得アニメ名
	public	int						mPakuMotionEohNo;		// 口パクモーション取得EOHNO
	public	string					mPakuMotionName;		// 口パクモーション取得アニメ名
	public	string					mPakuMotionName2;		// 将軍口パクモーション取得アニメ名
	public	int						mPakuMotionType;		// 口パクモーション取得モーションタイプ
	public	int						mPakuMotionType2;		// 将軍口パクモーション取得モーションタイプ
	public	int						mPakuShikiiLevel;		// 指揮のレベル

	public	int						mPrev_ch_id;			// 会話したキャラクタのID(EVENT_TALK直近の)

	//=============================================================================

	public ScriptFunctionData()
	{
		// The camera table has 32 entries and the object table 64; each is filled with fresh
		// entries so no slot is null.
		mCmrSeqTbl = new SEN_CMR_SEQ[ScriptFunctionData.OBJ_SEQ_NUM];
		for (int i = 0; i < mCmrSeqTbl.Length; i++)
		{
			mCmrSeqTbl[i] = new SEN_CMR_SEQ();
		}

		mObjSeqTbl = new SEN_OBJ_SEQ[ScriptFunctionData.OBJ_SEQ_NUM * 2];
		for (int i = 0; i < mObjSeqTbl.Length; i++)
		{
			mObjSeqTbl[i] = new SEN_OBJ_SEQ();
		}

		mEvInfo = new ED_EVENT_INFO();

		// This is the mExtFunc that ScriptFunc's EXT_FUNC and VillEventSetupScript reach through
		// App.mainEvent.mScriptData.
		mExtFunc = new ScriptFunction(new ScriptExtFunctionTable());

		mCameraSeq = new CSceneCmrSeq();
		mTalkMesIdMan = new CTalkMasIdManager();
		mObjHandle = new ScriptEventObjectHandleMother();
		mObjectSeq = new CSceneObjSeq[ScriptFunctionData.OBJ_SEQ_NUM];
		for (int i = 0; i < mObjectSeq.Length; i++)
		{
			mObjectSeq[i] = new CSceneObjSeq();
		}
		mEventSprite2 = new CEventSprite2[ScriptFunctionData.EVT_SPRITE_NUM];
		for (int i = 0; i < mEventSprite2.Length; i++)
		{
			mEventSprite2[i] = new CEventSprite2();
		}
		mSpot = new Cspot();
		mBoneAnime = new CBoneAnime();

		mEventStreamMan = new CDramaMessageManager();
		// The stream manager is initialized here, but its streams are only created by
		// CreateEventStream.
		mEventStreamMan.Initialize();
		mEventStreamStackID = -1;

		mEventLocalFlag = new int[ScriptFunctionData.EVENT_LOCAL_FLAG_NUM];
		mEventLocalCnt = new int[ScriptFunctionData.EVENT_LOCAL_CNT_NUM];

		mFindItemCtrl = new CFindItemControl();

		mEventBootCtrl = new CEventBootCtrl();

		mEvCharaTurnHead = new CTurnHead[64];

		// パーティ会話メッセージ制御
		mPartyTalkMgr = new CPartyTalkMesManager();

		// マップ用アニメーション管理
		mMapObjAnimMgr = new CMapObjAnimeManager();
	}

	//	スクリプト情報初期化
	protected void EdEventInfoCommandInitialize()
	{
		// Resets only the command-related fields; world_pos and world_rot are handled by
		// InitWorldCoord.
		mEvInfo.ret = 0;										//	戻り値
		mEvInfo.event_mode	= EVENTMODE.NORMAL_EVENT;
		mEvInfo.start_button = 0;
		mEvInfo.voice = false;
		mEvInfo.voice_file_mode = SCRIPTVOICEFILE.VOICE_FILE_NORMAL;
	}

	// ベクトル × 行列(3x3)
	protected Vector3 VectMatMul( Vector3 vec, Matrix4x4 mat )
	{
		// MultiplyVector uses only the 3x3 part of the matrix, so any translation in mat is
		// ignored.
		return mat.MultiplyVector( vec ) ;
	}

	//=============================================================================
	//
	//	イベント操作で使うローカル変数
	//
	//=============================================================================
	// フラグ操作
	public bool	GetLocalFlag(int no)
	{
		// Flag no maps to word no / 32 and bit no % 32: flag 37 is bit 5 (value 32) of word 1.
		// Negative or too-large numbers read as false.
		if (no < 0)
		{
			return false;
		}

		int		idx = no / 32;
		if (idx >= ScriptFunctionData.EVENT_LOCAL_FLAG_NUM)
		{
			return false;
		}

		int		bit = 1 << (no % 32);

		return (mEventLocalFlag[idx] & bit) == 0 ? false : true;
	}

	/// <summary>
	/// Same mapping as GetLocalFlag. The bit is cleared first and set again only for true, so
	/// repeating a call gives the same state; the return is the requested value, or false when no
	/// is out of range.
	/// </summary>
	public bool SetLocalFlag(int no, bool flag) 
	{
		if (no < 0)
		{
			return false;
		}

		int		idx = no / 32;
		if (idx >= ScriptFunctionData.EVENT_LOCAL_FLAG_NUM)
		{
			return false;
		}

		int		bit = 1 << (no % 32);

		mEventLocalFlag[idx] &= ~bit;
		if (flag)
		{
			mEventLocalFlag[idx] |= bit;
		}
		return flag;
	}

	public void InitLocalFlag()
	{
		for (int i = 0; i < ScriptFunctionData.EVENT_LOCAL_FLAG_NUM; i++)
		{
			mEventLocalFlag[i] = 0;		// 全部落とす
		}
	}


	// カウント操作
	public int GetLocalCnt(int no) 
	{
		// Valid indices are 0 to 31; any other index returns -1 without touching the array.
		if (no < 0 || ScriptFunctionData.EVENT_LOCAL_CNT_NUM <= no)
		{
			return -1;
		}
		return mEventLocalCnt[no];
	}

	public bool SetLocalCnt(int no, int cnt)
	{
		if (no < 0 || ScriptFunctionData.EVENT_LOCAL_CNT_NUM <= no)
		{
			// Out-of-range writes are ignored and reported as false.
			return false;
		}

		mEventLocalCnt[no] = cnt;
		return true;
	}

	public int GetLocalCnt2(int val)
	{
		// Reverse lookup returning the lowest index whose counter equals val; after InitLocalCnt
		// every counter is 0, so val 0 yields 0.
		for (int j = 0; j < ScriptFunctionData.EVENT_LOCAL_CNT_NUM; j++)
		{
			if (mEventLocalCnt[j] == val)
			{
				return j;	// 登録されているインデックスを返す
			}
		}
		return -1;		// 見つからなかった
	}


	public void InitLocalCnt()
	{
		for (int i = 0; i < ScriptFunctionData.EVENT_LOCAL_CNT_NUM; i++)
		{
			mEventLocalCnt[i] = 0;		// 全部落とす
		}
	}

	public void InitWorldCoord()
	{
		mEvInfo.world_pos = new Vector3( 0f, 0f, 0f ) ;
		mEvInfo.world_rot = new Vector3( 0f, 0f, 0f ) ;
		// With the flag cleared, the conversions below return positions unchanged until a world
		// frame is set again.
		mSetWorldCoordFlg = false ;
	}

	/// イベント座標をワールド座標へ変換する
	public Vector3 CalcPosWorldCoord( Vector3 pos )
	{
		// Event to world: rotate by world_rot through the matrix built by mgRotMatrixXYZ, then add
		// world_pos. Example: with no rotation and world_pos (100, 0, 0), event point (1, 2, 3)
		// becomes (101, 2, 3).
		if (!mSetWorldCoordFlg)
		{
			return pos ;
		}
		Matrix4x4	mat ;
		mg_calc.mgRotMatrixXYZ( out mat, mEvInfo.world_rot ) ;

		Vector3	work = this.VectMatMul( pos, mat ) ;

		return mEvInfo.world_pos + work ;
	}

	/// ワールド座標をイベント座標へ逆変換する
	public Vector3 CalcPosWorldCoordGyaku( Vector3 pos )
	{
		if (!mSetWorldCoordFlg)
		{
			return pos ;
		}

		// 逆変換なので やることが逆転してる
		Matrix4x4	mat ;
		// The reverse builds its rotation from the negated Y angle alone, with X and Z set to 0,
		// and subtracts world_pos before rotating instead of adding it after.
		Vector3 tmpRot = new Vector3(0.0f, -(mEvInfo.world_rot.y), 0.0f) ;
		mg_calc.mgRotMatrixXYZ( out mat, tmpRot ) ;

		Vector3 work = pos - mEvInfo.world_pos ;

		return  this.VectMatMul( work, mat ) ;
	}

	public void SetCamWorldCoord( CCameraControl camera )
	{
		// Position and look-at point go through the same transform, so the view keeps its relation
		// to the scene within the new frame.
		if( !mSetWorldCoordFlg || camera == null )
		{
			return ;
		}

		Vector3	pos, ref_p ;

		pos = camera.GetPos();
		ref_p = camera.GetRef();

		pos = CalcPosWorldCoord( pos ) ;
		ref_p = CalcPosWorldCoord( ref_p ) ;

		camera.SetPos( pos ) ;
		camera.SetRef( ref_p ) ;
	}

	public void SetCamWorldCoordGyaku( CCameraControl camera )
	{
		if( !mSetWorldCoordFlg || camera == null )
		{
			return ;
		}

		Vector3	pos, ref_p ;

		pos = camera.GetPos();
		ref_p = camera.GetRef();

		pos = CalcPosWorldCoordGyaku( pos ) ;
		ref_p = CalcPosWorldCoordGyaku( ref_p ) ;

		camera.SetPos( pos ) ;
		camera.SetRef( ref_p ) ;
	}

	//	登場キャラの顔振り向け
	public void StepEvChrTurnHead()
	{
		// Every slot is visited on each call, and mEventScene is passed as is.
		for (int i = 0; i < mEvCharaTurnHead.Length; i++)
		{
			if (mEvCharaTurnHead[i] != null)
			{
				mEvCharaTurnHead[i].Step(mEventScene);
			}
		}
	}

	//	イベントマップ起動時初期化
	public void EdEventInit()
	{
		// Each sound stack is bound to its buffer object with the size constant, then named and
		// cleared, so it starts empty on every map start.
		mBuffEventSnd.SetBuffer( mEventSndBuff, ScriptFunctionData.BUF_EVENT_SND_SIZE );

		mBuffEventSnd.SetName( "Event Snd Buffer" ) ;
		mBuffEventSnd.Clear();
		

		mBuffEventSnd2.SetBuffer( mEventSnd2Buff, ScriptFunctionData.BUF_EVENT_SND2_SIZE ) ;
		
		mBuffEventSnd2.SetName( "Event Snd2 Buffer" ) ;
		mBuffEventSnd2.Clear();


		//  ワールド座標リセット
		this.InitWorldCoord();

		// 口パク情報リセット
		mPakuAnimEohNo    = -1;
		mPakuAnimName     = "";
		mPakuAnimName2    = "";
		mPakuMotionEohNo  = -1;
		mPakuMotionName   = "";
		mPakuMotionName2  = "";
		mPakuMotionType   = 0;
		mPakuMotionType2  = 0;
		mPakuShikiiLevel  = 0;

		//  スクリプト情報コマンド初期化
		this.EdEventInfoCommandInitialize();

		//	スクリプト情報初期化
		mObjHandle.Init();

		// Sequencers are bound to the shared tables and to mObjHandle after mObjHandle.Init, so
		// they start from a fresh handle set.
		mCameraSeq.Initialize(mCmrSeqTbl, mCmrSeqTbl.Length);
		mCameraSeq.SetEventObjectHandleMother(mObjHandle);
		for (int i = 0; i < mObjectSeq.Length; i++)
		{
			mObjectSeq[i].Initialize(mObjSeqTbl, mObjSeqTbl.Length);
			mObjectSeq[i].SetEventObjectHandleMother(mObjHandle);
		}
		for (int i = 0; i < mEventSprite2.Length; i++)
		{
			mEventSprite2[i].Initialize();
		}

		//	文字スプライト情報クリア
		dq_main.GetMainMesWindowMan().InitClipInfo();

		// On every map start the transparency flag is set to true and the cancel flag to false.
		mEvInfo.main_chara_fade_diet_flag = true ;// メインキャラの透過フラグは初期値TRUE
		this.mEvInfo.cancel_evend_resetda = false ;

		mSpot.Initialize();
		mBoneAnime.Initialize();
	}

	//	イベントマップ終了時
	public int EdEventFinish()
	{
		// Sequencers and sprites are reset before the camera check, so this part runs even when
		// the method returns 0.
		mCameraSeq.Initialize(mCmrSeqTbl, mCmrSeqTbl.Length);
		mCameraSeq.SetEventObjectHandleMother(mObjHandle);
		for (int i = 0; i < mObjectSeq.Length; i++)
		{
			mObjectSeq[i].Initialize(mObjSeqTbl, mObjSeqTbl.Length);
			mObjectSeq[i].SetEventObjectHandleMother(mObjHandle);
		}
		for (int i = 0; i < mEventSprite2.Length; i++)
		{
			mEventSprite2[i].Initialize();
		}

		CCameraControl cur_camera;

		cur_camera = mEventScene.GetActiveCamera();

		// Without an active camera the method returns 0 here, and the world-coordinate,
		// mouth-animation, head-turn, sound and bone-animation resets below are skipped.
		if( cur_camera == null )
		{
			return 0 ;
		}
		// ワールド座標系をクリアする前に、カメラの座標を戻しておく
		if( this.mSetWorldCoordFlg == true )
		{
			// Must run before the flag is cleared, because SetCamWorldCoord does nothing once
			// mSetWorldCoordFlg is false.
			this.SetCamWorldCoord( cur_camera ) ;
		}

		//  ワールド座標変換フラグをOFFにしておく
		this.mSetWorldCoordFlg = false ;

		// 口パク情報リセット
		mPakuAnimEohNo    = -1;
		mPakuAnimName     = "";
		mPakuAnimName2    = "";
		mPakuMotionEohNo  = -1;
		mPakuMotionName   = "";
		mPakuMotionName2  = "";
		mPakuMotionType   = 0;
		mPakuMotionType2  = 0;
		mPakuShikiiLevel  = 0;

		//  ワールド座標リセット
		this.InitWorldCoord();

		// 登場キャラの顔振り向けを全てクリアする
		for( int i = 0; i < mEvCharaTurnHead.Length; i++ )
		{
			mEvCharaTurnHead[i] = null ;
		}

		// サウンドの破棄中断要求がなければ
		if (!mEvInfo.clear_evsnd_cancel)
		{
			snd_mngr.sndInitPort(SND_PORT.SP);
			snd_mngr.sndInitPort(SND_PORT.EVENT);
		}
		// The cancel request covers one finish only and is cleared here whether or not it was set.
		mEvInfo.clear_evsnd_cancel = false ;

		mBoneAnime.Initialize();

		// 1 means the full reset ran; 0 is returned only when there was no active camera.
		return 1;
	}

	//
	//	イベントストリーム再生クラスの初期化
	//
	public void CreateEventStream( int create_num )
	{
		dqCScene scene = mloop.GetMainScene();
		// The child stack is requested once, and its ID is reused by later calls until
		// ReleaseEventStream.
		if (mEventStreamStackID < 0)
		{
			mEventStreamStackID = scene.GetChildStack( "ev_voice" ) ;
		}

		mgCStack stack = scene.GetStack( mEventStreamStackID ) ;
		if (stack == null)
		{
			// A missing stack is treated as a script assertion.
			throw new ScriptAssertException( "CreateEventStream:mgstack is null" ) ;
		}
		mEventStreamMan.CreateStream( stack, create_num );

		// Stream channels 0, 1 and 2 each get the voice volume read at creation time.
		float volume = dq_sound.GetSoundVolumeVoice();				// ゲーム内の音声音量設定
		mEventStreamMan.SetStrmMasterVol( 0, volume );
		mEventStreamMan.SetStrmMasterVol( 1, volume );
		mEventStreamMan.SetStrmMasterVol( 2, volume );
	}

	public void ReleaseEventStream()
	{
		dqCScene scene = mloop.GetMainScene();
		// Streams are deleted and the stack released only while an ID is held, so a second call
		// only resets the ID.
		if (0 <= mEventStreamStackID)
		{
			mEventStreamMan.DeleteStream();
			scene.ReleaseStack( mEventStreamStackID ) ;
		}
		mEventStreamStackID = -1;
	}

	//	シーンからＮ番目のオブジェクトシーケンサを取得する。
	public CSceneObjSeq GetObjSeq(int id)
	{
		// Returns null for an id outside 0 to 31.
		if( id < 0 || id >= mObjectSeq.Length )
		{
			return null ;
		}

		return mObjectSeq[ id ] ;
	}

	// パーティトークメッセージマネージャ管理オブジェクト
	public CPartyTalkMesManager GetPartyTalkMesMan()
	{
		return mPartyTalkMgr ;
	}

	// マップアニメーションマネージャ管理オブジェクト
	public CMapObjAnimeManager GetMapObjAnimeManager()
	{
		return mMapObjAnimMgr ;
	}

	/// メッセージ取得
	public CMessage	GetEventMessage( int id )
	{
		// The scene accessors below return null, or CameraID.EVENT for the camera ID, when no
		// event scene is attached.
		if( this.mEventScene == null )
		{
			return null ;
		}

		// The cast through object to dqCScene throws if the scene is another CScene type;
		// GetCharacter uses the same cast.
		return ((dqCScene)(object)this.mEventScene).GetMessage(id) ;
	}

	/// アクティブカメラ取得
	public CameraID	GetActiveCameraID( )
	{
		if (this.mEventScene == null)
		{
			return CameraID.EVENT ;
		}

		return ( this.mEventScene.GetActiveCameraID() ) ;
	}

	//	番号IDのカメラのデータを取得
	public mgCCamera GetCamera( CameraID cameraID )
	{
		if( this.mEventScene == null )
		{
			return null ;
		}

		return this.mEventScene.GetCamera( cameraID ) ;
	}

	//	現在のカメラのデータを取得
	public mgCCamera GetActiveCamera()
	{
		if( this.mEventScene == null )
		{
			return null ;
		}

		return this.mEventScene.GetActiveCamera() ;
	}

	// キャラクター取得
	public	CCharacter2 GetCharacter( int id ) 
	{
		if( this.mEventScene == null )
		{
			return null ;
		}

		return ((dqCScene)(object)this.mEventScene).GetCharacter( id ) ;
	}

}
