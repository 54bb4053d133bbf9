/*
 * Drives a HUD minimap as a state machine. Init collects the widgets from a child tag, and each
 * Update call advances mStatus through loading the map texture, building landmark icons and then
 * repositioning the map every frame. Town, dungeon and field modes each turn the player position
 * into minimap pixels their own way: a conversion camera, scaled and rotated offsets, or fixed
 * rates. The result then scrolls either the atlas sprite's outer rect or the map object, and
 * shifts the icons by the same player offset. A map number change, or certain map-state changes,
 * sends the machine back to rebuilding.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミニマップ
/// </summary>
public class MiniMap
{
	/// <summary>
	/// チャイルドタグ
	/// </summary>
	private PrefabChildTag mpChildTagDirectMap;

	/// <summary>
	/// ミニマップのオブジェクト
	/// </summary>
	private GameObject mpObjMiniMap;

	/// <summary>
	/// ミニマップの画像
	/// </summary>
	private UISprite mpSpriteMap;

	/// <summary>
	/// クローン
	/// </summary>
	private GameObject mCloneAsset;

	/// <summary>
	/// Atlas
	/// </summary>
	private UIAtlas.Sprite mpAtlasSprite;
	/// <summary>
	/// Subtracted from every cursor heading after radians are turned into degrees, so a player
	/// rotation of 0 becomes a sprite rotation of -180.
	/// </summary>
	private const float HALF_DEGREE = 180.0f;

	private const float TOWN_DUNGEON_MAP_SIZE_X = 512.0f;
	private const float TOWN_MAP_SIZE_Y = 448.0f;
	private const float DUNGEON_MAP_SIZE_Y = 512.0f;

	private const float FIELD_MAP_SIZE_X = 1530.0f;
	private const float FIELD_MAP_SIZE_Y = 1139.0f;

	/// <summary>
	/// Town and dungeon cursor math divides by this. It equals FRAME_SCALE / FRAME_SCALE_HARF (175
	/// / 87.5), the ratio ChangeAtlas sets up between the sprite's scale and its atlas window.
	/// </summary>
	private const float TOWN_DUNGEON_SCALE = 2.0f;
	private const float FIELD_SCALE = 2.9882812f;
	private const float FRAME_SCALE = 175.0f;
	private const float FRAME_SCALE_HARF = 87.5f;

	private const float TOWN_ATLAS_DIMENS_TOP = 32.0f;
	private const float MINIMAP_ATLAS_DIMENS_TOP = 131.0f;
	private const float FIELD_ATLAS_DIMENS_SIZE = 58.56209f;
	private const float TOWN_DUNGEON_ATLAS_DIMENS_SIZE = FRAME_SCALE_HARF;

	private const float MINIMAP_OFFSET_X = -143.0f;
	private const float MINIMAP_OFFSET_Y = 33.0f;
	private const float TOWN_OFFSET_X = 113.0f;
	private const float TOWN_OFFSET_Y = -191.0f;
	private const float DUNGEON_OFFSET_X = 113.0f;
	private const float DUNGEON_OFFSET_Y = -223.0f;

	private const float ICON_OFFSET_X = 55.0f;
	private const float ICON_OFFSET_Y = 55.0f;
	
	/// <summary>
	/// Each group restarts at 0 because each group indexes a different list of the child tag.
	/// Tween_* index tweenList, Invoke_* index setInvokeList, Obj_* index otherGameObjectList and
	/// Child_* index prefabChildList, so equal numeric values across groups are expected.
	/// </summary>
	private enum ListIndex
	{
		Tween_Root,
		Tween_NoMap,
		Tween_IconGlass,
		Tween_MiniMap,
		Tween_PositionFast,
		Tween_PositionSeaMap,
		
		Invoke_btnMapAll = 0,		
		Invoke_btnMsgClose_S,

		Obj_PlayerCoordinate = 0,
		Obj_PlayerLocus,
		Obj_MiniMap,
		Obj_PlayerRedStar,
		
		Child_big_wmap = 0,
		Child_TandGmap,
	};

	// ミニマップ座標とフィールドの座標を変換する定数
	private const float MINI_MAP_SCALE_X = 0.42689732f;
	/// <summary>
	/// Used by SetFieldIconPos, SetFieldIconPosShip and SetFieldIconPosAnkokuTaijyu, so all
	/// world-map icons are scaled the same way before the 55-pixel centre offset is added.
	/// </summary>
	private const float MINI_MAP_SCALE_Y = 0.4237351f;
	
	// フィールドマップ上でのデフォルトの現在位置のアイコン
	private MapSprite mpCursor;

	// ミニマップ上でのデフォルトの現在位置のアイコン
	private GameObject mpStar;

	// オンオフ表示切替用
	private GameObject mpLocus;
	
	// 街、ダンジョンのアイコン探索用
	private MapSprite mpTandDIcon;
	
	// outer更新用
	private Rect mRectOuter;
	
	// ボタンの判定
	private BoxCollider mpBtnMapAllCollider;
	
	public void LockInputOnPressMap()
	{
		// The class full name is the lock key, and UnLockInputOnPressMap releases the same key;
		// the flag records that a lock is held by this object.
		UICamera.LockInput(this.GetType().FullName);
		mIsPressMap = true;
	}
	
	public void UnLockInputOnPressMap()
	{
		// The flag guard makes an unlock without a preceding lock a no-op, so
		// StatusChangeMapUpdate can call this whenever the flag is set.
		if(!mIsPressMap)
		{
			return;
		}
		
		UICamera.UnlockInput(this.GetType().FullName);
		mIsPressMap = false;
	}
	
	public bool IsLockInputOnPressMap()
	{
		return mIsPressMap;
	}
	
	// フィールドマップのサイズと変換レート
	private const float MINIMAP_WIDTH = 1530.0f; // 横のピクセル数
	private const float MINIMAP_HEIGHT = 1139.0f; // 縦のピクセル数
	private const float MINIMAP_RATE_X = 0.013660714f; // ピクセル当たりの座標
	private const float MINIMAP_RATE_Z = 0.011864583f; // ピクセル当たりの座標
	/// <summary>
	/// SetLocalCursor divides the shifted field position by these spans to find which span the
	/// player is in, then steps back one span when the player is in its first half.
	/// </summary>
	private const float x_check_dist = 16000.0f; // 一枚彩のマップが担当する範囲
	private const float z_check_dist = 16000.0f; // 一枚彩のマップが担当する範囲
	// ダンジョンと町マップ
	private const float TRUE_W = 512.0f; // マスク比率
	private const float MAP_RATE_X = 0.032f; // x座標のマップ変換レート
	private const float MAP_RATE_Z = 0.028f; // z座標のマップ変換レート

	// 船用
	private MapSprite mpIconShip;

	// 暗黒大地用
	private MapSprite mpIconAnkoku;

	// ひかりのきょうかいようの
	private MapSprite mpIconHikariKouro;
	
	// ワールドマップアイコンのチャイルドタグ
	private PrefabChildTag mpChildTagBigWMap;

	/// <summary>
	/// These two lists are filled together and cleared together, one base position per cloned icon,
	/// and MoveIconRelative reads them by the same index.
	/// </summary>
	private List<Vector3> mListIconPosBase = new List<Vector3>();
	private List<MapSprite> mListIconObjClone = new List<MapSprite>();
	private const float SEA_SCALE_X_ONE = 236.0f;
	private const float SEA_PEACE = 2.222f;
	
	// 座標のゲームオブジェクト
	private GameObject mpObjSeaMap;	

	// ミニマップのデフォルトスケール
	private Vector3 mMiniMapDefaultScale;

	private bool mIsInit;
	private bool mIsPressMap;
	/// <summary>
	/// Read by Update each call; the Status* methods change it to pick the next step.
	/// </summary>
	private eStatus mStatus;
	private eStatus mNextStatus;
	/// <summary>
	/// Map number the current texture and icons were built for; StatusPosUpdate compares it with
	/// the live map number to trigger a rebuild.
	/// </summary>
	private int mDispMapNo;
	private CCharacter2 mpPlayer;
	private Vector3 mPlayerPos;
	private Vector3 mPlayerRot;
	private Camera mConvCamera;
	private Vector3 mIconShipPos;
	private Vector3 mIconAnkokuPos;
	private Vector3 mIconHikariKouroPos;
	private bool mIsShip;
	private bool mIsHikariKouro;
	private bool mIsAnkoku;
	private bool mIsBlackDog;
	/// <summary>
	/// Set to -1 whenever the ankoku icon is reset or inactive, otherwise to the id returned by
	/// guidmap.GetAnkokuTaijyuPos; an id of 0 also sets mIsBlackDog.
	/// </summary>
	private int mnAnkokuPosId;
	/// <summary>
	/// Output of guidmap.SetSpecificPlayerPos: 0 shows the arrow cursor, 1 shows the star instead.
	/// </summary>
	private int mFieldInterior;
	/// <summary>
	/// Holds the base texture name until StatusChangeMapRead appends "Atlas" and passes it through
	/// NGUIResource.ReplacePath. Load, IsLoaded and Unload all use the same resulting string.
	/// </summary>
	private string mTextureName = string.Empty;
	private string mPacFileName = string.Empty;
	private string mDangeonTexName = string.Empty;
	
	/// <summary>
	/// 初期ステータス
	/// </summary>
	private enum eStatus : int
	{
		None = 0,	//!< 動作していない
		Init,		//!< 初期化
		ChangeMapInit,	//!< マップ変更（初期化）
		ChangeMapRead,	//!< マップ変更（読み込み済み待ち）
		LoadingAtlas,	//!< Atlasのロード待ち
		ChangeMapUpdate,	//!< マップ変更（更新）
		PosUpdate,	//!< 位置更新
		Term,		//!< 終了
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( PrefabChildTag child_tag )
	{
		// Object lookups run only on the first call. mStatus is reset to Init on every call, so a
		// later Init restarts the state machine with the widgets gathered the first time.
		if( !mIsInit )
		{
			mpChildTagDirectMap = child_tag;
			
			mpObjMiniMap	= mpChildTagDirectMap.otherGameObjectList[ (int)ListIndex.Obj_MiniMap ];
			mpSpriteMap		= mpObjMiniMap.transform.GetComponent<UISprite>();
			
			mpCursor = new MapSprite( mpChildTagDirectMap.otherGameObjectList[ (int)ListIndex.Obj_PlayerCoordinate ] );
			mpCursor.game_object.SetActive( false );

			mpStar			=  mpChildTagDirectMap.otherGameObjectList[ (int)ListIndex.Obj_PlayerRedStar ];
			mpStar.gameObject.SetActive(false);
			
			//アイコンの位置修正
			GameObject tandg_map_icon			=	mpChildTagDirectMap.prefabChildList[ (int)ListIndex.Child_TandGmap ].gameObject;
			// The town/dungeon icon root is moved by (-55, -55); MoveIconRelativeSub subtracts the
			// same ICON_OFFSET values, so both use one reference point.
			tandg_map_icon.transform.localPosition = new Vector3(-ICON_OFFSET_X, -ICON_OFFSET_Y,0);

			mpTandDIcon = new MapSprite(tandg_map_icon.transform.FindChild("icon").gameObject);

			mpChildTagBigWMap	=	mpChildTagDirectMap.prefabChildList[ (int)ListIndex.Child_big_wmap ];
			mpIconShip			=	new MapSprite( mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_icon_ShipSmall ] );
			mpIconAnkoku		=	new MapSprite( mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_icon_ankokutaizyuB ] );
			mpIconHikariKouro	=	new MapSprite( mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_icon_lightRouteB ] );
			mpObjSeaMap			=	mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionSeaMap ].gameObject;
			
			//bigアイコンの位置修正
			mpChildTagBigWMap.transform.localPosition = new Vector3(-ICON_OFFSET_X, -ICON_OFFSET_Y,0);

			// The three point objects stay hidden because they serve only as templates that
			// SetFieldIconPos clones from indices 4 to 6.
			mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_point_mapRed ].gameObject.SetActive(false);
			mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_point_mapBlue ].gameObject.SetActive(false);
			mpChildTagBigWMap.otherGameObjectList[ (int)WMapListIndex.Obj_point_mapGray ].gameObject.SetActive(false);

			//軌跡の非表示
			mpLocus = mpChildTagDirectMap.otherGameObjectList[ (int)ListIndex.Obj_PlayerLocus ];
			// Unity's object bool test skips the call when the locus object is missing or
			// destroyed.
			if( mpLocus)
			{
				mpLocus.gameObject.SetActive(false);
			}
			
			//btnMapAllのcolliderの取得
			GameObject obj = mpChildTagDirectMap.gameObject.transform.FindChild("btnMapAll").gameObject;
			obj = obj.transform.FindChild("Clip").gameObject;
			GameObject collider_obj = null;
			mpBtnMapAllCollider = null;
			// The collider comes from the invoke list entry; if that entry has no BoxCollider the
			// field stays null, and StatusChangeMapUpdate checks for null before toggling it.
			collider_obj = mpChildTagDirectMap.setInvokeList[ (int)ListIndex.Invoke_btnMapAll ].gameObject;
			
			if (collider_obj != null)
			{
				mpBtnMapAllCollider = collider_obj.GetComponent<BoxCollider>();
			}

			//ミニマップ位置変換用カメラのゲームオブジェクト
			if (null == mConvCamera)
			{
				// Looked up once by absolute scene path. If the object is absent, GameObject.Find
				// returns null and the chained member access throws.
				GameObject obj_map_pos_conv = GameObject.Find("/FieldNGUI/ConvMapPosCamera").gameObject;
				mConvCamera = obj_map_pos_conv.GetComponent<Camera>();
			}
			
			//scale初期値
			mMiniMapDefaultScale = new Vector3();
			// Only z is kept from the current scale. x and y become the field map pixel size 1530
			// x 1139, which ClearAtlas and field-mode ChangeAtlas restore.
			mMiniMapDefaultScale = mpObjMiniMap.transform.localScale;
			mMiniMapDefaultScale.x = FIELD_MAP_SIZE_X;
			mMiniMapDefaultScale.y = FIELD_MAP_SIZE_Y;
			
			//ガイドマップ
			guidmap.Init();
			
			// Must run after mMiniMapDefaultScale is set, because ClearAtlas writes that scale
			// back to the minimap.
			ClearAtlas();
			mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_IconGlass ].Play(true);
		}
		mIsInit = true;

		mStatus = eStatus.Init;
	}

	/// <summary>
	/// 動作更新
	/// </summary>
	/// <returns>終了ならtrue</returns>
	public bool Update()
	{
		// Each Status* method returns true to run the next state in the same call, or false to
		// wait for the next call. For example, Init, ChangeMapInit and ChangeMapRead can all run
		// in one call, and ChangeMapUpdate always falls through into the first PosUpdate.
		bool is_loop = true;
		bool is_ret = false;
		while( is_loop )
		{
			switch( mStatus )
			{
			case eStatus.None:
				is_loop	= false;
				break;
			case eStatus.Init:
				is_loop	= this.StatusInit();
				break;
			case eStatus.ChangeMapInit:
				is_loop	= this.StatusChangeMapInit();
				break;

			case eStatus.ChangeMapRead:
				is_loop	= this.StatusChangeMapRead();
				break;

			case eStatus.LoadingAtlas:
				is_loop	= this.StatusLoadingAtlas();
				break;
			
			case eStatus.ChangeMapUpdate:
				is_loop	= this.StatusChangeMapUpdate();
				break;
			
			case eStatus.PosUpdate:
				is_loop	= this.StatusPosUpdate();
				break;
			
			// Term is the only state that makes Update return true. None stops the loop but still
			// returns false.
			case eStatus.Term:
				this.StatusTerm();
				is_loop	= false;
				is_ret	= true;
				break;
			}
		}

		return is_ret;
	}
	
	/// <summary>
	/// 閉じる動作
	/// </summary>
	public void Close()
	{
		ClearAtlas();
		
		// Clearing this flag makes the next StatusChangeMapUpdate replay the Tween_Root opening
		// tween instead of the PositionFast reset.
		guidmap.isMiniMapOpen = false;
		
		// Update does nothing while the status is None, until Init sets it again. The loaded
		// texture is kept here, unlike in Destroy.
		mStatus	= eStatus.None;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		//Texture破棄
		if( NGUIResource.Instance != null )
		{
			// Unloads by the last name that StatusChangeMapRead built, so the "Atlas" suffix and
			// replaced path are included.
			NGUIResource.Instance.Unload( mTextureName );
		}
		ClearAtlas();
		mStatus = eStatus.None;
		mpChildTagDirectMap = null;
		mpObjMiniMap = null;
		mpSpriteMap = null;

		mCloneAsset = null;
		mpAtlasSprite = null;

		mpCursor = null;
		mpStar = null;
		mpLocus = null;
		mpTandDIcon = null;

		mpBtnMapAllCollider = null;

		mpChildTagBigWMap = null;
		mpIconShip = null;
		mpIconAnkoku = null;
		mpIconHikariKouro = null;

		mConvCamera = null;

		mListIconPosBase.Clear();
		mListIconPosBase.TrimExcess();

		// Cloned icons are destroyed before the list is emptied; the template objects they were
		// copied from are not in this list.
		foreach(MapSprite icon_obj in mListIconObjClone)
		{
			NGUITools.Destroy(icon_obj.game_object);
		}

		mListIconObjClone.Clear();
		mListIconObjClone.TrimExcess();

		mTextureName = null;
		mPacFileName = null;
		mDangeonTexName = null;
	}
	
	/// <summary>
	/// 最初
	/// </summary>
	/// <returns>再帰ならtrue</returns>
	private bool StatusInit()
	{
		mDispMapNo = dq_mapjump.GetNowMapNo();
		
		// プレイヤーが読めるタイミングにする
		mpPlayer = mloop.GetMainScene().GetControlChara();
		// With no controlled character yet, the status stays Init and the next Update call tries
		// again.
		if( mpPlayer == null )
		{
			return false;
		}
		mStatus = eStatus.ChangeMapInit;
		return true;
	}
	
	/// <summary>
	/// マップの変更初期化
	/// </summary>
	/// <returns>再帰ならtrue</returns>
	private bool StatusChangeMapInit()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		// Same retry pattern as StatusInit: with no scene, the status stays ChangeMapInit until a
		// later call.
		if( scene == null )
		{
			return false;
		}
		
		mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionFast ].Reset();
		mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionFast ].PlayImmediate(true);
		// The sea map tween is turned off here and played again only for field modes in
		// StatusChangeMapRead.
		mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionSeaMap ].PlayImmediate(false);
		ClearAtlas();

		if (mTextureName != string.Empty)
		{
			// The previous texture is unloaded only if it is loaded. Either way the name is
			// replaced below, through GetLoadFileName for town and dungeon or the fixed field
			// texture path otherwise.
			if( NGUIResource.Instance.IsLoaded( mTextureName ) )
			{
				NGUIResource.Instance.Unload( mTextureName );
				mTextureName = string.Empty;	
			}
		}
		
		//テクスチャが決定して、変える
		guidmap.InitGuidMapEach( scene, -1, GUID_SUBI.GUID_SUBI_NONE );
		if( guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN ||
			guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON )
		{
			guidmap.GetLoadFileName( ref mTextureName, ref mPacFileName, ref guidmap.pGuidMapInfo );
			guidmap.InitGuidMapReadBg( mPacFileName );
		}
		else
		{
			mTextureName = "Texture/GUIMap/mini_map";
		}
		
		// Old icons must go before ChangeMapRead builds the new set, or the paired lists would mix
		// icons from two maps.
		ClearIconInfo();
		mStatus = eStatus.ChangeMapRead;
		return true;
	}
	
	/// <summary>
	/// マップの変更で読み込み
	/// </summary>
	/// <returns>再帰ならtrue</returns>
	private bool StatusChangeMapRead()
	{
		bool is_load_all_bin = false;
		// Town and dungeon data may not be ready yet. Their Read* calls return false, the status
		// stays ChangeMapRead, and the read is retried on the next Update call. Icons are built
		// only after a successful read.
		switch( guidmap.GetDQMapMode )
		{
			case DQMAP.DQMAP_TOWN:

				is_load_all_bin = guidmap.ReadTownInfo( mPacFileName );
				if( is_load_all_bin )
				{
					this.SetTownIconPos();
				}
				break;
			case DQMAP.DQMAP_DUNGEON:
				// Dungeon data is chosen by player position, so the position is sampled before
				// ReadNaviInfo, which may also rewrite mTextureName and mDangeonTexName.
				mPlayerPos = mpPlayer.GetPosition();
				is_load_all_bin = guidmap.ReadNaviInfo( mPacFileName, mPlayerPos, ref mTextureName, ref mDangeonTexName );
				if( is_load_all_bin )
				{
					this.SetDungeonIconPos();
				}
				break;
			case DQMAP.DQMAP_FIELD:
			case DQMAP.DQMAP_FIELD_TAKA:

				// Field data needs no wait, so the flag is forced true and the field icons, ship,
				// light route and ankoku icon are placed at once.
				is_load_all_bin = true;
				if( is_load_all_bin )
				{
					this.SetFieldIconPos();
					this.SetFieldIconPosShip();
					this.SetFieldIconPosHikariKouro();
					
					// 先に例外ブラックドッグチェックしておく
					if(guidmap.IsAnkokuTaijyu())
					{
						guidmap.IsBlackDogPosChange();
					}
					this.SetFieldIconPosAnkokuTaijyu();
				}
				mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionSeaMap ].PlayImmediate(true);
				break;
			case DQMAP.DQMAP_NOMAP:
			case DQMAP.DQMAP_DUNGEON_NOMAP:
				is_load_all_bin = true;
				break;
		}
			
		// Any mode not listed in the switch leaves the flag false, so the state does not advance.
		if(is_load_all_bin == true)
		{
			if(guidmap.GetDQMapMode == DQMAP.DQMAP_NOMAP ||
				guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON_NOMAP )
			{
				// No-map modes skip the atlas load entirely and go straight to ChangeMapUpdate
				// with the cursor rotation cleared.
				mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_NoMap ].PlayImmediate(true);
				
				// カーソルの回転を戻す
				mpCursor.cached_transform.localRotation = Quaternion.Euler( 0f, 0f, 0 );
				this.mStatus			=	eStatus.ChangeMapUpdate;
			}
			else
			{
				mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_NoMap ].PlayImmediate(false);
				// For example, the field name "Texture/GUIMap/mini_map" becomes
				// "Texture/GUIMap/mini_mapAtlas" before ReplacePath; the load result is polled in
				// StatusLoadingAtlas.
				mTextureName = mTextureName + "Atlas";
				mTextureName = NGUIResource.ReplacePath( mTextureName );
				NGUIResource.Instance.Load( mTextureName );
				mStatus = eStatus.LoadingAtlas;
			}
		}
		
		// Always ends the Update loop so the atlas load can progress between calls.
		return false;
	}
	
	/// <summary>
	/// Atlasのロード待ち
	/// </summary>
	/// <returns>再帰ならtrue</returns>
	private bool StatusLoadingAtlas()
	{
		// Polled once per Update call until the resource reports loaded; nothing here limits how
		// long it waits.
		if( NGUIResource.Instance.IsLoaded( mTextureName ) )
		{
			mStatus = eStatus.ChangeMapUpdate;
		}
		return false;
	}
	
	/// <summary>
	/// マップの変更で更新
	/// </summary>
	/// <returns>終了ならtrue</returns>
	private bool StatusChangeMapUpdate()
	{
		if( guidmap.GetDQMapMode != DQMAP.DQMAP_NOMAP &&
			guidmap.GetDQMapMode != DQMAP.DQMAP_DUNGEON_NOMAP )
		{
			this.ChangeAtlas( mTextureName );
		}

		// In towns the arrow and star visibility is decided by SetCursorTown from the interior
		// flag, so only other modes force the arrow on here.
		if( guidmap.GetDQMapMode != DQMAP.DQMAP_TOWN )
		{
			mpCursor.game_object.SetActive( true );
			mpStar.gameObject.SetActive(false);
		}

		// is_ba is true when the full-map button should work: always in town and dungeon, and in
		// field modes only when check_nomap returns 0 and the field map is open for this map
		// number. It also hides the icon glass overlay.
		bool is_ba = false;
		switch( guidmap.GetDQMapMode )
		{
			case DQMAP.DQMAP_TOWN:
			
				is_ba = true;
				break;
			case DQMAP.DQMAP_DUNGEON:
				
				is_ba = true;
				break;
			case DQMAP.DQMAP_FIELD:
			case DQMAP.DQMAP_FIELD_TAKA:
			
				// *** キラマス以外は、野外で試練が開放するまで、マップが出無い
				if( guidmap.check_nomap( guidmap.GetDQMapMode ) == 0 &&
					guidmap.CheckOpenFieldMap( mDispMapNo ) )
				{
					is_ba = true;
				}
				break;
			case DQMAP.DQMAP_NOMAP:
			case DQMAP.DQMAP_DUNGEON_NOMAP:
				break;
		}
		mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_IconGlass ].PlayImmediate(!is_ba);
		if( mpBtnMapAllCollider != null )
		{
			mpBtnMapAllCollider.enabled = is_ba;
		}
		
		//起動から開いているか 
		if( guidmap.isMiniMapOpen == false )
		{
			mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_Root ].Reset();
			mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_Root ].Play( true );
			
			guidmap.isMiniMapOpen = true;
		}
		else
		{
			//拡大を行わないようにする
			mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionFast ].Reset();
			mpChildTagDirectMap.tweenList[ (int)ListIndex.Tween_PositionFast ].PlayImmediate(false);
		}
		
		// Releases an input lock taken by LockInputOnPressMap once the new map is ready.
		if( mIsPressMap )
		{
			UnLockInputOnPressMap();
		}

		mStatus = eStatus.PosUpdate;

		// Returns true so the first position update runs in this same Update call.
		return true;
	}
	
	/// <summary>
	/// 位置更新
	/// </summary>
	/// <returns>終了ならtrue</returns>
	private bool StatusPosUpdate()
	{
		int new_map_no = dq_mapjump.GetNowMapNo();
		// A new map number sends the machine back to ChangeMapInit; returning false delays the
		// rebuild to the next call.
		if( mDispMapNo != new_map_no )
		{
			mDispMapNo			=	new_map_no;				
			mStatus				=	eStatus.ChangeMapInit;
			return false;
		}
		
		//マップ開放で、ナビマップを開放されたときに
		if( guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON_NOMAP &&
			guidmap.CheckOpenNaviMap(mDispMapNo) == true )
		{
			mStatus				=	eStatus.ChangeMapInit;
			return false;
		}
		
		//リュウジンの剣取り返すと、ミニマップ出るように成る
		if( (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN) &&
			(guidmap.IsTownRyujinChange(new_map_no)) == true )
		{
			mStatus				=	eStatus.ChangeMapInit;
			return false;
		}
		
		// The character is fetched again each frame; if it is missing, this frame is skipped and
		// the status stays PosUpdate.
		mpPlayer = mloop.GetMainScene().GetControlChara();
		if( mpPlayer == null )
		{
			return false;
		}
		mPlayerPos = mpPlayer.GetPosition();
		mPlayerRot = mpPlayer.GetRotation();
		switch( guidmap.GetDQMapMode )
		{
			case DQMAP.DQMAP_DUNGEON:
			
				DNGMAP_BASEINFO set_dnginfo;
				set_dnginfo = guidmap.GetNowActiveDngBaseInfo(mPlayerPos);
				// Within one dungeon map, moving into an area whose base info names a different
				// texture triggers a full rebuild.
				if( set_dnginfo && mDangeonTexName.CompareTo(set_dnginfo.tex_name) != 0 )
				{
					mStatus				=	eStatus.ChangeMapInit;
					return false;
				}
				//ダンジョンの補正
				guidmap.SetActiveHosei(ref mPlayerPos, ref mPlayerRot);
				this.SetCursorDungeon();
				break;
			case DQMAP.DQMAP_TOWN:
				
				
				// リュウジン王の剣依存なので
				if( new_map_no == 81 && mTextureName == "NGUI/Texture/GUIMap/navi_c020Atlas" && dq_main.SaveData.Scenario.GetChapter(4) == 6 )
				{
					mStatus				=	eStatus.ChangeMapInit;
					return false;
				}
				this.SetCursorTown();
				break;
				
			case DQMAP.DQMAP_FIELD:
			case DQMAP.DQMAP_FIELD_TAKA:
				
				// May adjust mPlayerPos and sets mFieldInterior, which SetLocalCursor uses to
				// choose between the cursor and the star.
				guidmap.SetSpecificPlayerPos(ref mPlayerPos, out mFieldInterior);
				
				// 船をリアルタイムに書き換える
				if( this.mIsShip == true )
				{
					if( guidmap.IsShipPosChange() == true )
					{
						this.SetFieldIconPosShip();
					}
				}
				
				// 常闇の暗黒大地はタイマーが動いているので。
				if( !mIsAnkoku && guidmap.IsAnkokuTaijyu () == true )
				{
					guidmap.IsBlackDogPosChange();
					this.SetFieldIconPosAnkokuTaijyu();
				}
				else if( (mIsBlackDog && guidmap.IsBlackDogPosChange() == true) ||
						(mIsAnkoku && mnAnkokuPosId != dq_main.SaveData.GetShortFlag(28)))
				{
					this.SetFieldIconPosAnkokuTaijyu();
				}
				// The light route icon is recomputed only when it changes from hidden to active;
				// once shown, it keeps its position.
				if( !mIsHikariKouro && guidmap.IsHikariKouro () == true )
				{
					this.SetFieldIconPosHikariKouro();
				}
				
				this.SetLocalCursor();
				break;
				
			case DQMAP.DQMAP_NOMAP:
			case DQMAP.DQMAP_DUNGEON_NOMAP:
				break;
		}
		return false;
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	/// <returns>終了ならtrue</returns>
	private bool StatusTerm()
	{
		return false;
	}
	
	/// <summary>
	/// クリアアトラス
	/// </summary>
	private void ClearAtlas()
	{
		// Destroys the cloned atlas prefab and detaches it from the sprite, then puts the minimap
		// back at (-143, 33) with the field default scale.
		NGUITools.Destroy( mCloneAsset );
		mCloneAsset = null;
		
		if( mpSpriteMap != null )
		{
			mpSpriteMap.atlas = null;
		}
		
		if( mpObjMiniMap != null )
		{
			Vector3 map_pos  = mpObjMiniMap.transform.localPosition;
			map_pos.x = ( MINIMAP_OFFSET_X ) ;
			map_pos.y = ( MINIMAP_OFFSET_Y ) ;
			mpObjMiniMap.transform.localPosition = map_pos;
			mpObjMiniMap.transform.localScale = mMiniMapDefaultScale;
		}
	}
	
	/// <summary>
	/// アトラスを変更する
	/// </summary>
	/// <param name="atlas_name">Atlas名</param>
	private void ChangeAtlas( string atlas_name )
	{
		ClearAtlas();
		UIDebug.Log("ChangeAtlas() atlas_name:"+atlas_name);
		// The atlas prefab is cloned under the minimap object and stored in mCloneAsset, so the
		// next ClearAtlas destroys it.
		mCloneAsset = GUIUtility.CreatePrefabUI( mpObjMiniMap, atlas_name, null, true );

		UIAtlas atlas = mCloneAsset.GetComponent<UIAtlas>();
		
		mpSpriteMap.atlas = atlas;
		mpSpriteMap.MakePixelPerfect();
		// Takes the first sprite of the atlas, so the atlas must contain at least one. The outer
		// rect is copied into mRectOuter, which the cursor methods move later.
		mpAtlasSprite = atlas.spriteList[ 0 ];
		mRectOuter = mpAtlasSprite.outer;

		switch( guidmap.GetDQMapMode )
		{
		case DQMAP.DQMAP_DUNGEON:
		case DQMAP.DQMAP_TOWN:
			
			//街や、ダンジョンのサイズに拡大
			mpObjMiniMap.transform.localScale = new Vector3( FRAME_SCALE, FRAME_SCALE, 1.0f );
			// The window is 87.5 atlas pixels shown at scale 175, a factor of 2 that matches the
			// division by TOWN_DUNGEON_SCALE in the cursor methods.
			mRectOuter.width	= mRectOuter.height = FRAME_SCALE_HARF;
			break;
		
		case DQMAP.DQMAP_FIELD:
		case DQMAP.DQMAP_FIELD_TAKA:
		case DQMAP.DQMAP_NOMAP:
		case DQMAP.DQMAP_DUNGEON_NOMAP:
			
			UIDebug.Log("ChangeAtlas() localScale="+mpObjMiniMap.transform.localScale);
			UIDebug.Log("ChangeAtlas() mMiniMapDefaultScale="+mMiniMapDefaultScale);
			
			//フィールドのマップに戻す
			mpObjMiniMap.transform.localScale = mMiniMapDefaultScale;
			// Field and no-map modes show a 512 x 512 window at the 1530 x 1139 default scale;
			// SetLocalCursor then scrolls the object instead of the rect.
			mRectOuter.width	= TOWN_DUNGEON_MAP_SIZE_X;
			mRectOuter.height	= DUNGEON_MAP_SIZE_Y;
			break;
		
		case DQMAP.DQMAP_NONE:
			break;
		}
		// Rect is a value type, so changes to mRectOuter only reach the sprite when written back
		// like this.
		mpAtlasSprite.outer = mRectOuter;
	}
	
	/// <summary>
	/// アイコン情報のクリア
	/// </summary>
	private void ClearIconInfo()
	{
		mListIconPosBase.Clear();
		mListIconPosBase.TrimExcess();

		foreach(MapSprite icon_obj in mListIconObjClone)
		{
			NGUITools.Destroy(icon_obj.game_object);
		}

		mListIconObjClone.Clear();
		mListIconObjClone.TrimExcess();
		
		// The three fixed world-map icons are hidden and their flags cleared; the field setup
		// methods turn them back on as needed.
		this.mpIconShip.game_object.SetActive(false);
		this.mpIconAnkoku.game_object.SetActive(false);
		this.mpIconHikariKouro.game_object.SetActive(false);
		
		this.mIsShip				=	this.mIsAnkoku = this.mIsHikariKouro =	false;
	}
	
	/// <summary>
	/// 町アイコンの探索
	/// </summary>
	private void SetTownIconPos()
	{
		// 赤丸、青マル、ブルー、グリーンを探索する
		for(int i = 0; i < guidmap.GetTownMarkNum; ++i)
		{
			TOWN_MARK_INFO mark_info = guidmap.GetTownMarkInfo( i );
			TOWN_NAVI_MARKINFO navi_mark_info = guidmap.GetTownNaviMarkInfo( mark_info.id );
			
			// Each mark is drawn by cloning the template child whose name comes from the navi mark
			// info; a missing name makes FindChild return null and the access throws.
			GameObject tag_icon = this.mpTandDIcon.cached_transform.FindChild( navi_mark_info.name ).gameObject;
			MapSprite icon_obj = new MapSprite( NGUITools.AddChild( this.mpTandDIcon.game_object, tag_icon, true ) );
			icon_obj.cached_transform.localScale = tag_icon.transform.localScale;
			this.mListIconObjClone.Add(icon_obj);
			
			Vector3 pos_temp = icon_obj.cached_transform.localPosition;
			// For example, xy = (100, 50) and tex = (…, …, 16, 16) give x = 100 + 8 + 168 = 276
			// and y = -(50 + 8) - 136 = -194. Only the base position is stored; MoveIconRelative
			// places the clone later.
			pos_temp.x = mark_info.xy[ 0 ] + 0.5f * navi_mark_info.tex[2] ;  // 現在のワールド座標をそのまま使用してアイコンの座標にする。 UI上はYは向きが逆になることに注意。
			pos_temp.x += 168.0f;
			pos_temp.y = -( mark_info.xy[ 1 ] + 0.5f * navi_mark_info.tex[3] );
			pos_temp.y += -136.0f;
			this.mListIconPosBase.Add(pos_temp);
		}
	}
	
	/// <summary>
	/// ダンジョンアイコンの探索
	/// </summary>
	private void SetDungeonIconPos()
	{
		DNGMAP_BASEINFO now_dng_base_info;
		
		// 生きているダンジョン情報MNAPを探索する
		now_dng_base_info 	= guidmap.GetNowActiveDngBaseInfo(mPlayerPos);
		// With no active dungeon area at the player position, no icons are built.
		if( !now_dng_base_info )
		{
			return;
		}
		
		for( int i = 0; i < guidmap.DngMapjumpInfoNum; ++i )
		{
			DNG_MAPJUMP_INFO dng_mapjump_info = guidmap.GetDngMapjumpInfo( i );
			// Only jump points on the same texture as the active area get icons.
			if( dng_mapjump_info.tex_name != now_dng_base_info.tex_name )
			{
				continue;
			}
			
			// Elements 4 and 5 of this array are read below, so it must hold at least six entries.
			int cursurLength			= guidmap.GetLengthToDngMapjumpCursor( 1 );	// （１個分の長さ）
			short[] set_cursur_number 	= new short[cursurLength];
			for( int j = 0; j < set_cursur_number.Length; ++j )
			{
				set_cursur_number[j] = guidmap.GetDngMapjumpCursor( dng_mapjump_info.id, j );
			}
			string set_cursor_name		= guidmap.GetDngMapjumpCurStr(dng_mapjump_info.id );
			
			// 設定情報からアイコン探査
			GameObject tag_icon = this.mpTandDIcon.cached_transform.FindChild( set_cursor_name ).gameObject;
			MapSprite icon_obj 		= new MapSprite( NGUITools.AddChild( this.mpTandDIcon.game_object, tag_icon, true ) );
			icon_obj.cached_transform.localScale = tag_icon.transform.localScale;
			icon_obj.cached_transform.localRotation = tag_icon.transform.localRotation;
			this.mListIconObjClone.Add(icon_obj);
			
			Vector3 pos_temp = icon_obj.cached_transform.localPosition;
			// For example, pos = (300, 250) with cursor values 10 and 10 give x = 44 + 5 + 168 =
			// 217 and y = -(26 + 5) - 168 = -199.
			pos_temp.x = ( dng_mapjump_info.pos[0] - 256 ) + 0.5f * set_cursur_number[4] ;  // 現在のワールド座標をそのまま使用してアイコンの座標にする。 UI上はYは向きが逆になることに注意。
			pos_temp.x += 168.0f;
			pos_temp.y = -( ( dng_mapjump_info.pos[1] - 224 ) + 0.5f * set_cursur_number[5] );
			pos_temp.y += -168.0f;
			this.mListIconPosBase.Add(pos_temp);
		}
	}
	
	/// <summary>
	/// フィールドアイコンの探索
	/// </summary>
	private void SetFieldIconPos()
	{
		// 飛翔じゅげむ
		WORLDPOS_INFO_CONV[] worldpos_info_conv = guidmap.GetSaveWorldPoint();
		// The loop count comes from GetSaveWorldPointNum, not from the array length.
		for( int i = 0 ; i < guidmap.GetSaveWorldPointNum ; ++i )
		{
			// flag - 1 picks the template: 0, 1 or 2 are added to 4 below, giving
			// Obj_point_mapBlue, Obj_point_mapRed or Obj_point_mapGray. An unvisited map always
			// gets 2.
			int alively_world_icon = worldpos_info_conv[ i ].flag - 1;
			// 未訪問のFieldIconチェック
			if( dq_main.SaveData.GetVisitMap( worldpos_info_conv[ i ].map_no) == false)
			{
				alively_world_icon = 2;
			}
			
			// One fixed map number is left off the map entirely while it is unvisited.
			if( 
				( worldpos_info_conv[ i ].map_no == 376 ) &&
				(alively_world_icon == 2))
			{
				continue;
			}
			
			// 設定情報からアイコン探査
			GameObject tag_icon = this.mpChildTagBigWMap.otherGameObjectList[ 4 + alively_world_icon ];
			MapSprite icon_obj		= new MapSprite( NGUITools.AddChild( this.mpChildTagBigWMap.gameObject, tag_icon, true ) );
			mListIconObjClone.Add(icon_obj);
			string mName = dq_mapinfo.GetMapName(worldpos_info_conv[i].map_no);
			icon_obj.game_object.name += mName;
			
			Vector3 pos_temp = icon_obj.cached_transform.localPosition;
			// For example, pos2 = (1000, 500) gives x = 426.9 + 55 = 481.9 and y = -211.87 + 55 =
			// -156.87. Unlike town and dungeon icons, the clone is also placed at once.
			pos_temp.x = worldpos_info_conv[ i ].pos2[0] * MINI_MAP_SCALE_X;  // 現在のワールド座標をそのまま使用してアイコンの座標にする。 UI上はYは向きが逆になることに注意。
			pos_temp.x += 55f;		// 表示中心補正
			pos_temp.y = -( worldpos_info_conv[ i ].pos2[1] * MINI_MAP_SCALE_Y );
			pos_temp.y += 55f;		// 表示中心補正
			icon_obj.cached_transform.localPosition = pos_temp;
			mListIconPosBase.Add(pos_temp);
		}
	}
	
	/// <summary>
	/// 船の探索
	/// </summary>
	private void SetFieldIconPosShip()
	{
		// The ship icon is off while either check holds; mIsShip stays false, so MoveIconRelative
		// skips it.
		if(ship_ctrl2.IsShipCtrl_2() || dq_mapinfo.IsCheckFieldShip(mDispMapNo) )
		{
			this.mIsShip	=	false;
			return;
		}
		
		Vector3 bgm_world_pos = Vector3.zero;
		// GetShipPos reports whether the ship is shown and fills mIconShipPos, which then gets the
		// same scale and 55-pixel offset as the other world-map icons.
		this.mIsShip	=	guidmap.GetShipPos( ref bgm_world_pos, ref this.mIconShipPos );
		if( mIsShip == true )
		{
			mIconShipPos.x *= MINI_MAP_SCALE_X;		// ゲームで出してるマップとSDKサンプルマップは倍率が違うので、この値は暫定。
			mIconShipPos.x += ICON_OFFSET_X;		// 表示中心補正
			mIconShipPos.y *=  -MINI_MAP_SCALE_Y;
			mIconShipPos.y += ICON_OFFSET_Y;		// 表示中心補正
		}
	}
	
	/// <summary>
	/// ひかりのきょうかい用探索
	/// </summary>
	private void SetFieldIconPosHikariKouro()
	{
		//宿屋の位置
		mIsHikariKouro = guidmap.IsHikariKouro();
		// The object is activated before the tween plays and its position is read, then set active
		// only if the route is open.
		mpIconHikariKouro.game_object.SetActive(true);
		mpChildTagBigWMap.tweenList[ (int)WMapListIndex.Tween_icon_lightRouteB ].PlayImmediate(mIsHikariKouro);
		mIconHikariKouroPos = mpIconHikariKouro.cached_transform.localPosition;
		// The net change is x + 198 (55 + 143) and y + 22 (55 - 33); for example, a local (10, 20)
		// becomes (208, 42).
		mIconHikariKouroPos.x += ICON_OFFSET_X;					// 表示中心補正
		mIconHikariKouroPos.x -= MINIMAP_OFFSET_X;				// 表示中心補正
		mIconHikariKouroPos.y += ICON_OFFSET_Y;					// 表示中心補正
		mIconHikariKouroPos.y -= MINIMAP_OFFSET_Y;				// 表示中心補正
		mpIconHikariKouro.game_object.SetActive(mIsHikariKouro);
	}

	/// <summary>
	/// 暗黒大地用探索
	/// </summary>
	private void SetFieldIconPosAnkokuTaijyu()
	{
		this.mIsAnkoku		=	guidmap.IsAnkokuTaijyu();
		this.mIsBlackDog	=	false;
		this.mnAnkokuPosId	=	-1;
		if( this.mIsAnkoku == false )
		{
			return;
		}
		
		Vector3 bgm_world_pos = Vector3.zero;
		this.mnAnkokuPosId = guidmap.GetAnkokuTaijyuPos( ref bgm_world_pos, ref this.mIconAnkokuPos );
		// Position id 0 marks the black dog case, which StatusPosUpdate then watches through
		// IsBlackDogPosChange.
		if( this.mnAnkokuPosId == 0 )
		{
			mIsBlackDog	=	true;
		}
		
		mIconAnkokuPos.x *= MINI_MAP_SCALE_X ;		// 現状は適当な値を使用しているので、この値は暫定。
		mIconAnkokuPos.x += ICON_OFFSET_X;		  // 表示中心補正
		mIconAnkokuPos.y *= -MINI_MAP_SCALE_Y;
		mIconAnkokuPos.y += ICON_OFFSET_Y;		  // 表示中心補正
	}
	
	/// <summary>
	/// プレイヤ位置からのオフセット値
	/// </summary>
	/// <param name="map_player_pos">マップ用プレイヤ位置情報</param>
	private void MoveIconRelative( Vector3 map_player_pos )
	{
		// Walks the clone list and reads the base list at the same index, relying on the two lists
		// having equal length.
		for( int i=0; i<mListIconObjClone.Count; ++i )
		{
			MoveIconRelativeSub(map_player_pos, mListIconPosBase[ i ] , mListIconObjClone[ i ]);
		}
		if( this.mIsShip )
		{
			// In the maps named by IsYamiWorld, the ship icon is hidden instead of moved.
			if(dq_mapinfo.IsYamiWorld(this.mDispMapNo))
			{
				this.mpIconShip.game_object.SetActive(false);
			}
			else
			{
				MoveIconRelativeSub(map_player_pos, this.mIconShipPos, this.mpIconShip);
			}
		}
		
		if( this.mIsHikariKouro )
		{
			MoveIconRelativeSub(map_player_pos, this.mIconHikariKouroPos, this.mpIconHikariKouro);
		}
		if( this.mIsAnkoku )
		{
			MoveIconRelativeSub(map_player_pos, this.mIconAnkokuPos, this.mpIconAnkoku);
		}
	}
	/// <summary>
	/// プレイヤ位置からのオフセット値のサブ関数
	/// </summary>
	/// <param name="map_player_pos">マップ用プレイヤ位置情報</param>
	/// <param name="icon_pos">アイコン座標</param>
	/// <param name="obj">オブジェクト</param>
	private void MoveIconRelativeSub(Vector3 map_player_pos, Vector3 icon_pos, MapSprite obj)
	{
		Vector3 move_to = Vector3.zero;
		
		// プレイヤーのいる座標からすると、現在座標
		bool cur_active = true;
		
		//画像中心座標は0,0にするので履歴１の座標でアンカーを配置する
		move_to.x = -( map_player_pos.x -  icon_pos.x ) ;
		move_to.y = -( map_player_pos.y -  icon_pos.y)  ;
		
		//アイコンの画像サイズ分ずらす
		move_to.x -= ICON_OFFSET_X;
		move_to.y -= ICON_OFFSET_Y;
		
		obj.cached_transform.localPosition = move_to;
		// Always shows the icon, so any icon placed here becomes visible even if ClearIconInfo hid
		// it.
		obj.game_object.SetActive( cur_active );
	}
	
	/// <summary>
	/// 街用カーソルセット
	/// </summary>
	private void SetCursorTown()
	{
		Vector3	vRef;
		// Camera target and position from the town map info are scaled by 20 before the conversion
		// camera is aimed with them.
		mg_calc.mgVu0ScaleVector (out vRef, guidmap.GetTownMapInfo.TownCamRef, 20.0f);
		
		Vector3 vPos;
		mg_calc.mgVu0ScaleVector (out vPos, guidmap.GetTownMapInfo.TownCamPos, 20.0f);
		
		mConvCamera.fieldOfView = guidmap.GetTownMapInfo.TownDebugFov;
		mConvCamera.nearClipPlane = 1.0f;
		mConvCamera.farClipPlane = 5000.0f;
		mConvCamera.aspect = 1024.0f / 768.0f;
		mConvCamera.transform.position = vPos;
		mConvCamera.transform.LookAt( vRef );
		
		// Inside an interior, the projected point is guidmap.InteriorPos rather than the player,
		// and the star replaces the cursor below.
		Vector3	cross_pos = guidmap.GetTownMapInfo.Interior == 0 ? this.mPlayerPos: guidmap.InteriorPos;
			
		// The point is projected and taken relative to the screen centre. x is flipped, the result
		// is rescaled from screen pixels to the 512 x 448 guide map, and the town offset (113,
		// -191) is added.
		Vector3 screen_offset  = this.mConvCamera.WorldToScreenPoint( cross_pos );
		screen_offset.x -= Screen.width /2.0f;
		screen_offset.y -= Screen.height /2.0f;
		// ここからはピクセルを変換して
		screen_offset.x = -screen_offset.x;
		screen_offset.x *= ( TOWN_DUNGEON_MAP_SIZE_X ) /( Screen.width );  // 実際のスクリーンのピクセルから、取得したガイドマップのピクセルに変換
		screen_offset.y *= ( TOWN_MAP_SIZE_Y ) /( Screen.height );  // 実際のスクリーンのピクセルから、取得したガイドマップのピクセルに変換
		screen_offset.x += TOWN_OFFSET_X;
		screen_offset.y += TOWN_OFFSET_Y;
		screen_offset.z = this.mpCursor.cached_transform.localPosition.z;
		
		// 画像化するとき、２倍に縮小したのでここでも半分にする。
		Vector3	scale_pos = screen_offset;
		scale_pos.x += ICON_OFFSET_X;
		scale_pos.y += ICON_OFFSET_Y;
		scale_pos.x /= TOWN_DUNGEON_SCALE;
		scale_pos.y /= TOWN_DUNGEON_SCALE;
		// A screen offset of 0 gives (113, -191), then (168, -136) / 2 = (84, -68), so the outer
		// rect starts at (84, 68 + 32 = 100).
		mRectOuter.Set( scale_pos.x, -scale_pos.y + TOWN_ATLAS_DIMENS_TOP, mRectOuter.width, mRectOuter.height );
		mpAtlasSprite.outer = mRectOuter;
		
		this.MoveIconRelative( screen_offset );
		// The heading adds the map north rotation and the debug rotation to the player yaw before
		// the degree conversion.
		float cursor_rot = (this.mPlayerRot.y + guidmap.GetTownMapInfo.MapNorthRot + guidmap.GetTownMapInfo.TownDbgRot.y) * Mathf.Rad2Deg - HALF_DEGREE;
		mpCursor.cached_transform.localRotation =  Quaternion.Euler( 0f, 0f, cursor_rot );

		this.mpCursor.game_object.SetActive( guidmap.GetTownMapInfo.Interior == 0 );
		this.mpStar.gameObject.SetActive( guidmap.GetTownMapInfo.Interior == 1 );
	}
	
	/// <summary>
	/// ダンジョン用カーソルセット
	/// </summary>
	private void SetCursorDungeon()
	{
		DNGMAP_BASEINFO suport_dungeon;
		
		suport_dungeon = guidmap.GetNowActiveDngBaseInfo( mPlayerPos );
		if( !suport_dungeon )
		{
			return;
		}
		
		Vector3 screen_offset = Vector3.zero;
		// The player x/z offset from the area centre is scaled per axis, rotated by
		// DngCurRotOffset with the usual 2D rotation, flipped in y and shifted by (113, -223).
		screen_offset.x = ( this.mPlayerPos.x - suport_dungeon.center_offset[0] ) * suport_dungeon.scale[0];
		screen_offset.y = ( this.mPlayerPos.z - suport_dungeon.center_offset[1] ) * suport_dungeon.scale[1];
		//ダンジョン傾きの再計算.
		float rot_x			=	screen_offset.x;
		float rot_y			=	screen_offset.y;
		screen_offset.x		=	rot_x*Conversion.cosf(guidmap.DngCurRotOffset)-rot_y*Conversion.sinf(guidmap.DngCurRotOffset);
		screen_offset.y		=	rot_x*Conversion.sinf(guidmap.DngCurRotOffset)+rot_y*Conversion.cosf(guidmap.DngCurRotOffset);
		screen_offset.y		= -screen_offset.y;
		screen_offset.x += DUNGEON_OFFSET_X;
		screen_offset.y += DUNGEON_OFFSET_Y;
		screen_offset.z = this.mpCursor.cached_transform.localPosition.z;
		// 画像化するとき、２倍に縮小したのでここでも半分にする。
		Vector3	scale_pos = screen_offset;
		scale_pos.x += ICON_OFFSET_X;
		scale_pos.y += ICON_OFFSET_Y;
		scale_pos.x /= TOWN_DUNGEON_SCALE;
		scale_pos.y /= TOWN_DUNGEON_SCALE;		
		// The player at the area centre gives (113, -223), then (84, -84) after the centre offset
		// and halving, so the outer rect is at (84, 84); there is no top term as in towns.
		mRectOuter.Set( scale_pos.x, -scale_pos.y , mRectOuter.width, mRectOuter.height );
		mpAtlasSprite.outer = mRectOuter;
		
		this.MoveIconRelative( screen_offset );
		float cursor_rot = (this.mPlayerRot.y + guidmap.DngCurRotOffset) * Mathf.Rad2Deg - HALF_DEGREE;
		mpCursor.cached_transform.localRotation =  Quaternion.Euler( 0f, 0f, cursor_rot );
	}
	
	/// <summary>
	/// ローカルカーソルセット
	/// </summary>
	public void SetLocalCursor()
	{
		// 座標値を正の値に変換する処理
		Vector3 offset_pos = new Vector3();
		offset_pos.x = mPlayerPos.x;
		offset_pos.z = mPlayerPos.z;
		// Shifts the field position by +58000 in x and +42000 in z, keeping it positive. Player
		// (0, 0) becomes (58000, 42000), then map pixels (792.32, -498.31) after the rates below.
		offset_pos.x -= -56000;
		offset_pos.z -= -40000;
		offset_pos.x += 2000;	// むりくり２０００加算して正しい値にしてる。
		offset_pos.z += 2000;	// むりくり２０００加算して正しい値にしてる。
		
		// マップ上の座標に変換する処理
		float[] number = new float[2];
		number[0] = offset_pos.x * MINIMAP_RATE_X;
		number[1] = offset_pos.z * MINIMAP_RATE_Z;
		
		Vector3 map_player_pos = Vector3.zero;
		map_player_pos.x = number[0];
		map_player_pos.y = -number[1];
		map_player_pos.z = this.mpCursor.cached_transform.localPosition.z;
		
		// 一枚絵のマップを探索する処理
		int index = (int)(offset_pos.x / x_check_dist);
		int index_z = (int)(offset_pos.z / z_check_dist);
		
		float[] pos_x = new float[3];
		float[] pos_z = new float[3];
		pos_x[0] = x_check_dist * index;
		pos_z[2] = z_check_dist * index_z;
		
		float[] player_dist = new float[2];
		player_dist[0] = offset_pos.x - pos_x[0];
		player_dist[1] = offset_pos.z - pos_z[2];
		
		int new_index = 0;
		int new_index_z = 0;
		int add_index = 0;
		int add_index_z = 0;
		// x
		if( player_dist[0] < x_check_dist / 2.0f )
		{
			add_index = -1;
		}
		// z
		if( player_dist[1] < z_check_dist / 2.0f )
		{
			add_index_z = -1;
		}
		new_index = index + add_index;
		new_index_z = index_z + add_index_z;
		
		float[] several_pos_x = new float[3];
		float[] several_pos_z = new float[3];
		several_pos_x[0] = x_check_dist * new_index;
		several_pos_z[2] = z_check_dist * new_index_z;
		
		// Maskから計算する
		int[] map_mask = new int[2];
		map_mask[0] = (int)( several_pos_x[0] * MAP_RATE_X);
		map_mask[1] = (int)( several_pos_z[2] * MAP_RATE_Z);
		
		int[] player_mask = new int[2];
		player_mask[0] = (int)( offset_pos.x * MAP_RATE_X );
		player_mask[1] = (int)( offset_pos.z * MAP_RATE_Z );
		
		map_mask[0] -= player_mask[0];
		map_mask[1] -= player_mask[1];	

		// フィールドMap--------------------
		int width_x = (int)TRUE_W;
		int ofsX = width_x >> 1;
		int height_y = 448;
		// ----------------------------------
		
		//0~448の値になるように変換
		float new_map_mask = (map_mask[1] + ( height_y<<12 ) + ( height_y >> 1 )) % height_y - height_y - ofsX;
		
		// 以下。左側カメラをセットしたのと同じ方法で地図をズラして、同じ方法で現在地を一致させている
		Vector3 map_move_to = map_player_pos;
		map_move_to.x += ICON_OFFSET_X;
		map_move_to.y += ICON_OFFSET_Y;
		map_move_to.x *= -1;
		map_move_to.y *= -1;
		// The map moves opposite to the player. Map pixels (792.32, -498.31) put the minimap at
		// (-847.32, 443.31).
		mpObjMiniMap.transform.localPosition = map_move_to;
		this.MoveIconRelative( map_player_pos );
		
		// SEAオブジェクトの場合。
		Vector3 new_map_move_to = new Vector3( 0.0f, -new_map_mask );
		new_map_move_to.y /= MAP_RATE_Z;
		// Continuing: 312 / 0.028 * 0.011864583 ≈ 132.2 sets the sea map's y.
		new_map_move_to.y *= MINIMAP_RATE_Z;
		//x座標は合わせ込み
		new_map_move_to.x = mpObjMiniMap.transform.localPosition.x;
		// With x ≥ 0, px is -1, so x shifts by -236 * 1.222 ≈ -288.4 from the minimap x.
		var px = mPlayerPos.x < 0.0f ? 1 : -1;
		new_map_move_to.x -= SEA_SCALE_X_ONE * (SEA_PEACE + px);
		mpObjSeaMap.transform.localPosition = new_map_move_to;
		
		float cursor_rot = this.mPlayerRot.y * Mathf.Rad2Deg - HALF_DEGREE;
		mpCursor.cached_transform.localRotation =  Quaternion.Euler( 0f, 0f, cursor_rot );

		// The interior flag from SetSpecificPlayerPos chooses between the arrow and the star.
		this.mpCursor.game_object.SetActive( this.mFieldInterior == 0 );
		this.mpStar.gameObject.SetActive( this.mFieldInterior == 1 );
	}
	
	/// <summary>
	/// Tween and Obj groups each restart at 0. SetFieldIconPos reaches Obj_point_mapBlue, Red and
	/// Gray as 4 plus 0, 1 or 2, so their order matters.
	/// </summary>
	private enum WMapListIndex
	{
		
		Tween_None0,
		Tween_None1,
		Tween_icon_ankokutaizyuB,
		Tween_icon_lightRouteB,
		Tween_ShipSmall,
		
		Obj_None = 0,
		Obj_icon_ankokutaizyuB,
		Obj_icon_lightRouteB,
		Obj_icon_ShipSmall,
		Obj_point_mapBlue,
		Obj_point_mapRed,
		Obj_point_mapGray,
	};
}
