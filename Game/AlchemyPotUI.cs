/*
 * Runs the alchemy pot screen as a state machine that advances one step per update. UpdateStatus
 * calls the handler for currentStatus, and each handler names its successor with SetNextStatus.
 * The main path is Init and Load, then the field fades out, Create waits until every component has
 * loaded, and the pot fades in. Optional first-time and level-up message sequences play next, then
 * the Top screen, which hands off to the recipe or free controllers through nextNextStatus. Close
 * leads through a fade-out, a Destroy step that waits for the components to go away, a fade back
 * to the field, and Term. The static helpers at the end derive recipe item names and colours from
 * hint levels and the static version.
 */
using System;
using UnityEngine;

public class AlchemyPotUI : StateFlowBaseTemplate<AlchemyPotUI, nsAlchemyPot.eAlchemyPotUIStatus>
{
	//--------------------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------------------
	
	public const int MATERIAL_INDEX_MIN = 1;	// 素材スロットの最小Index
	/// <summary>
	/// With the minimum, this spans slots 1 to 3 of a recipe's hint_level and hint_id arrays, where
	/// slot 0 is the result item. The 0-based material arrays are therefore read at slot minus one.
	/// </summary>
	public const int MATERIAL_INDEX_MAX = 3;	// 素材スロットの最大Index
	public const int MSG_ID_BASE = 800;		// メッセージのID基底値お
	public const int COMMON_MSG_ID_BASE = 1200;		// 共通メッセージのID基底値お

	// 調合UI開始・終了時のフェードアウト・フェードイン時間
	public const float TIME_SEC_CAMERA_ZOOMIN = 0.6666666f;
	
	// フタを閉じる時間
	public const float TIME_SEC_COVER_CLOSE = 0.1666666f;
	
	// 素材を入れてから調合が始まるまでの間
	public const float TIME_SEC_PANIC = 0.6666666f;

	// 調合時間
	public const float TIME_SEC_RAP = 3.0f;
	public const float TIME_SEC_RAP_MISS = 0.5f;
	public const float TIME_SEC_RAP_SUCCESS = 0.6f;
	public const float TIME_SEC_RAP_MESSAGE_START = 1.0f;
	public const float TIME_SEC_OPEN_MESSAGE_START = 1.0f;
	public const float TIME_SEC_OPEN_MESSAGE_END = 2.6666665f;

	//--------------------------------------------------------------------------
	// ビジュアル系
	//--------------------------------------------------------------------------
	public AlchemyPotTopWindow			topWindow;
	/// <summary>
	/// These public scene references are handed to the mode controllers in Awake. The state
	/// handlers drive them through Load, CreateStart, Init and Destroy, so each must be assigned
	/// before Awake runs.
	/// </summary>
	public AlchemyPotRecipeWindow		recipeWindow;
	public AlchemyPotFreeWindow			freeWindow;
	public AlchemyPotCandidateWindow	candidateWindow;
	
	public AlchemyPot					alchemyPot;
	public AlchemyPotBackGround			backGround;
	public AlchemyPotEffectOpenSteam	openSteam ;	// フタ開いた時の湯気
	public AlchemyPotEffectRapSteam		rapSteam;		// 成功時の湯気
	public AlchemyPot3dCamera			alchemyPot3dCamera;
	
	public AlchemyPotItem				alchemyPotItem;

	public AlchemyPotUI()
	{
	}
	
	//--------------------------------------------------------------------------
	// コントローラ系
	//--------------------------------------------------------------------------

	// コモンボタン
	private FieldBackCloseButtonWindow	backCloseBtn;
	
	// キャラクタータブ
	private FieldCharacterTab			ctrlCharTab;
	/// <summary>
	/// Awake fills charTab, bagTab and backCloseBtn from the FieldCharacterTab object. Close and
	/// Term put back the tab state this screen changes.
	/// </summary>
	private FieldCharacterTabWindow		charTab;
	
	// アイテム袋
	private FieldPartyBagWindow			bagTab;		
	
	// 各モードのコントローラ
	private CtrlAlchemyPotTop			ctrlTop;
	private CtrlAlchemyPotRecipe		ctrlRecipe;
	private CtrlAlchemyPotFree			ctrlFree;

	// 状態管理
	private nsAlchemyPot.eAlchemyPotUIStatus	nextNextStatus;
	/// <summary>
	/// The entrance and exit fields are static, so the static setters can store them independently
	/// of any instance, and the values outlive this object.
	/// </summary>
	private static AlchemyPotUIEntrance			alchemyPotUIEntrance;
	/// <summary>
	/// Term reads this value: FieldTopMenu returns to the menu and Field closes to the field. Any
	/// other value only destroys the object.
	/// </summary>
	private static AlchemyPotUIExit				alchemyPotUIExit;

	//--------------------------------------------------------------------------
	// サウンド系
	//--------------------------------------------------------------------------

	private bool isPotOpened = false;				// 鍋のフタが開いたかどうか
	/// <summary>
	/// FadeOutField fills this by ref in InitStartFadeOut, and InitTop plays it on the first Top
	/// entry.
	/// </summary>
	private static SND_ID sndId;	// フタを開けた時のSE
	
	public static SND_ID SndId
	{
		get { return sndId; }
	}

	//--------------------------------------------------------------------------
	// メッセージ系
	//--------------------------------------------------------------------------
	private int					msgCnt		= 0;	// 表示しているメッセージのIndex
	/// <summary>
	/// msgCnt and msgChanged are shared by all three message sequences. When a sequence ends,
	/// MessageStep resets msgCnt to 0 but leaves msgChanged true, so the next sequence opens its
	/// first message at once.
	/// </summary>
	private bool				msgChanged;	// メッセージが変わったかどうか
	/// <summary>
	/// Set from savedata.CheckRenkinLevel in Awake and in SetAlchemyEnableVersion. It is read by
	/// the level-up branch and by GetAlchemyEnableBelowVersion1.
	/// </summary>
	private static nsAlchemyPot.AlchemyPotVersion	version;
	public static nsAlchemyPot.AlchemyPotVersion	Version
	{
		get { return version; }
	}
	
	/// <summary>
	/// Set in TermStartFadeIn when the first-time sequence starts. Close clears it after routing to
	/// the closing message.
	/// </summary>
	public bool FirstNonEncountFlg{ get; set; }
	
	//--------------------------------------------------------------------------
	// MonoBehaviour系
	//--------------------------------------------------------------------------
	
	protected override void OnDestroyInner()
	{
		// Both the reference clearing and the base call run only while
		// UIDebug.IsMeasuresMemoryLeak is on; otherwise this override does nothing.
		if (UIDebug.IsMeasuresMemoryLeak) {
			topWindow		= null;
			recipeWindow	= null;
			freeWindow		= null;
			candidateWindow	= null;
			alchemyPot		= null;
			backGround		= null;
			openSteam		= null;
			rapSteam		= null;
			alchemyPot3dCamera = null;
			alchemyPotItem	= null;
			backCloseBtn	= null;
			ctrlCharTab		= null;
			charTab			= null;
			bagTab			= null;
			ctrlTop			= null;
			ctrlRecipe		= null;
			ctrlFree		= null;

			base.OnDestroyInner();
		}
	}
	void	Awake()
	{
		// When the editor is not playing, Awake returns before InitInstance, so no controllers or
		// tab references are set up.
		if( !Application.isPlaying )
			return;			// エディタ再生してなかったら抜ける

		InitInstance(this);

		// コモンボタン
		ctrlCharTab = FieldCharacterTab.Get();
		charTab			= ctrlCharTab.characterTab;
		bagTab			= ctrlCharTab.partyBag;
		backCloseBtn	= ctrlCharTab.backCloseBtn;

		// 各モードのコントローラ
		ctrlTop			= new CtrlAlchemyPotTop(
								topWindow,
								backCloseBtn
								);
		// ctrlRecipe must be built before ctrlFree, because ctrlFree takes it as a constructor
		// argument.
		ctrlRecipe		= new CtrlAlchemyPotRecipe(
								recipeWindow,
								freeWindow,
								alchemyPot,
								backGround,
								alchemyPotItem,
								openSteam,
								rapSteam,
								alchemyPot3dCamera,
								backCloseBtn,
								ctrlCharTab,
								charTab,
								bagTab);
		ctrlFree		= new CtrlAlchemyPotFree(
								freeWindow,
								candidateWindow,
								ctrlRecipe,
								alchemyPotItem,
								alchemyPot,
								backGround,
								openSteam,
								rapSteam,
								alchemyPot3dCamera,
								backCloseBtn,
								ctrlCharTab,
								charTab,
								bagTab );
		// Version is read once here; SetAlchemyEnableVersion re-reads it later.
		version = (nsAlchemyPot.AlchemyPotVersion)savedata.CheckRenkinLevel();

	}

	void	Start()
	{
		// These reset the flow so the first update runs the Init handler. IsEndMenu stays false
		// until Term sets it back to true.
		FieldGUIMenu.IsEndMenu			= false;
		isPotOpened						= false;
		currentStatus					= nsAlchemyPot.eAlchemyPotUIStatus.Init;
		updateStatus					= true;
		nextNextStatus					= nsAlchemyPot.eAlchemyPotUIStatus.None;
		// The common title bar is hidden for the whole screen, and Term shows it again only on the
		// FieldTopMenu exit.
		CommonTitleBar.Get().GetBar().EnableCommonTitleBar(false);
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		// Term turns tab auto-update back on.
		FieldCharacterTab.Get().characterTabStatus.AutoUpdate = false;
	}

#region// フェーズ管理

	protected override void UpdateStatus()
	{
		// Each handler records its successor with SetNextStatus, and ChangeNextStatus is called
		// after the switch and the per-frame common work. A state that polls for a condition
		// simply leaves the successor unset.
		switch(currentStatus)
		{
			// ---------------------------------------------------------
			// 起動処理
			// ---------------------------------------------------------

			case nsAlchemyPot.eAlchemyPotUIStatus.Init:						AlchemyPotUIStatusInit();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.Load:						AlchemyPotUIStatusLoad();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitStartFadeOut:			AlchemyPotUIStatusInitStartFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateStartFadeOut:		AlchemyPotUIStatusUpdateStartFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermStartFadeOut:			AlchemyPotUIStatusTermStartFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.Create:					AlchemyPotUIStatusCreate();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.PostLoad:					AlchemyPotUIStatusPostLoad();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitStartFadeIn:			AlchemyPotUIStatusInitStartFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateStartFadeIn:		AlchemyPotUIStatusUpdateStartFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermStartFadeIn:			AlchemyPotUIStatusTermStartFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitFirstNonEncountIn:		InitFirstNonEncountInFunc();				break;		//初回エンカウント
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateFirstNonEncountIn:	UpdateFirstNonEncountInFunc();				break;		//初回エンカウント
			case nsAlchemyPot.eAlchemyPotUIStatus.TermFirstNonEncountIn:		TermFirstNonEncountInFunc();				break;		//初回エンカウント
			case nsAlchemyPot.eAlchemyPotUIStatus.InitPotLvUp:				InitPotLvUpFunc();				break;		//調合釜レベルアップ
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdatePotLvUp:			UpdatePotLvUpFunc();				break;		//調合釜レベルアップ
			case nsAlchemyPot.eAlchemyPotUIStatus.TermPotLvUp:				TermPotLvUpFunc();				break;		//調合釜レベルアップ

			// ---------------------------------------------------------
			// トップへ
			// ---------------------------------------------------------

			case nsAlchemyPot.eAlchemyPotUIStatus.InitTop:					AlchemyPotUIStatusInitTop();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateTop:				AlchemyPotUIStatusUpdateTop();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermTop:					AlchemyPotUIStatusTermTop();		break;

			// ---------------------------------------------------------
			// 釜レシピアルケミー
			// ---------------------------------------------------------

			case nsAlchemyPot.eAlchemyPotUIStatus.LoadRecipeAlchemy:		AlchemyPotUIStatusLoadRecipeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.CreateRecipeAlchemy:		AlchemyPotUIStatusCreateRecipeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitRecipeAlchemy:		AlchemyPotUIStatusInitRecipeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateRecipeAlchemy:		AlchemyPotUIStatusUpdateRecipeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermRecipeAlchemy:		AlchemyPotUIStatusTermRecipeAlchemy();		break;

			// ---------------------------------------------------------
			// フリーアルケミー
			// ---------------------------------------------------------

			case nsAlchemyPot.eAlchemyPotUIStatus.LoadFreeAlchemy:			AlchemyPotUIStatusLoadFreeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.CreateFreeAlchemy:		AlchemyPotUIStatusCreateFreeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitFreeAlchemy:			AlchemyPotUIStatusInitFreeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateFreeAlchemy:		AlchemyPotUIStatusUpdateFreeAlchemy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermFreeAlchemy:			AlchemyPotUIStatusTermFreeAlchemy();		break;

			case nsAlchemyPot.eAlchemyPotUIStatus.InitFirstNonEncountOut:		InitFirstNonEncountOutFunc();		break;	//初回エンカウント
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateFirstNonEncountOut:		UpdateFirstNonEncountOutFunc();		break;	//初回エンカウント
			case nsAlchemyPot.eAlchemyPotUIStatus.TermFirstNonEncountOut:		TermFirstNonEncountOutFunc();		break;	//初回エンカウント

			case nsAlchemyPot.eAlchemyPotUIStatus.Close:					AlchemyPotUIStatusClose();		break;

			// ---------------------------------------------------------
			// 終了処理
			// ---------------------------------------------------------

			case nsAlchemyPot.eAlchemyPotUIStatus.InitEndFadeOut:			AlchemyPotUIStatusInitEndFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateEndFadeOut:			AlchemyPotUIStatusUpdateEndFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermEndFadeOut:			AlchemyPotUIStatusTermEndFadeOut();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.Destroy:					AlchemyPotUIStatusDestroy();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.InitEndFadeIn:			AlchemyPotUIStatusInitEndFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.UpdateEndFadeIn:			AlchemyPotUIStatusUpdateEndFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.TermEndFadeIn:			AlchemyPotUIStatusTermEndFadeIn();		break;
			case nsAlchemyPot.eAlchemyPotUIStatus.Term:						AlchemyPotUIStatusTerm();		break;

		}
		
		// This check runs every frame, whatever the current state.
		MessageWindowUtility.CloseSECheck();

		// キャラクタータブ、アイテム袋、戻る用のボタン
		FieldAlchemyPot.Get().PressBtn	= PressCommonButton.None;
		// PressBtn is reset to None after the handler has run, so a common-button press is visible
		// only to that frame's handler call.
		ChangeNextStatus();
	}

	// 起動処理
	private void AlchemyPotUIStatusInit()
	{
		// Term switches flick mode off again.
		FlickArea.AlchemyFlickMode = true;
		// These reset the shared message cursor so the first message sequence starts at its first
		// entry and opens at once.
		msgCnt		= 0;
		msgChanged	= true;
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.Load );
	}

	private void AlchemyPotUIStatusLoad()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		alchemyPotCommon.SetVisualAlchemyPot(alchemyPot);
		// Loading is only started here. Create polls IsLoaded on the same eight components, so
		// loads may finish during the field fade-out.
		topWindow.Load();
		candidateWindow.Load();
		alchemyPot.Load();
		alchemyPotItem.Load();
		openSteam.Load();
		rapSteam.Load();
		backGround.Load();
		alchemyPot3dCamera.Load();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitStartFadeOut );
	}

	private void AlchemyPotUIStatusInitStartFadeOut()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// The ref argument fills the static sndId that InitTop later plays.
		alchemyPotCommon.FadeOutField(ref sndId);
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateStartFadeOut );
	}
	
	private void AlchemyPotUIStatusUpdateStartFadeOut()
	{
		// FadeStep is polled every frame, and the state holds until it reports the fade finished.
		bool finished = mloop.GetMainScene().FadeStep();

		if( finished )
		{
			AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
			alchemyPotCommon.StopStream();
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermStartFadeOut );
		}
	}

	private void AlchemyPotUIStatusTermStartFadeOut()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.Create );
	}

	private void AlchemyPotUIStatusCreate()
	{
		// If any of the eight components is still loading, the handler returns without a successor
		// and is retried next frame. Only when all eight are loaded does creation start.
		if( !topWindow.IsLoaded )
			return;
	
		if( !candidateWindow.IsLoaded )
			return;

		if( !alchemyPot.IsLoaded )
			return;

		if( !alchemyPotItem.IsLoaded )
			return;

		if( !openSteam.IsLoaded )
			return;

		if( !rapSteam.IsLoaded )
			return;

		if( !backGround.IsLoaded )
			return;

		if( !alchemyPot3dCamera.IsLoaded )
			return;

		// Every component gets CreateStart before any Init call below.
		topWindow.CreateStart();
		candidateWindow.CreateStart();
		alchemyPot.CreateStart();
		alchemyPotItem.CreateStart();
		openSteam.CreateStart();
		rapSteam.CreateStart();
		backGround.CreateStart();
		alchemyPot3dCamera.CreateStart();
		
		alchemyPot.Init();
		openSteam.Init();
		rapSteam.Init();
		alchemyPotItem.Init();
		alchemyPot3dCamera.Init();	// 一番最後にInitしてカメラを有効にする
		alchemyPot3dCamera.SetActive(true);

		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.PostLoad );
	}

	private void AlchemyPotUIStatusPostLoad()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitStartFadeIn );
	}

	private void AlchemyPotUIStatusInitStartFadeIn()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		alchemyPotCommon.FadeInAlchemyPot();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateStartFadeIn );
	}

	private void AlchemyPotUIStatusUpdateStartFadeIn()
	{
		bool finished = mloop.GetMainScene().FadeStep();

		if( finished )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermStartFadeIn );
		}
	}
	
	private void AlchemyPotUIStatusTermStartFadeIn()
	{
		// The candidate window is initialised only here, after the pot has faded in.
		candidateWindow.Init();
		int map_no = dq_mapjump.GetNowMapNo();
		bool bIsBootNormalEncount = dq_mapinfo.IsBootNormalEncount(map_no);
		bool bCheckNonEncountFlg = dq_main.SaveData.GetBitFlag(63);
		
		// Example: bit flag 63 unset and IsBootNormalEncount false for this map gives true.
		// Setting flag 63 below means this branch fires only once for that save data.
		FirstNonEncountFlg = !bCheckNonEncountFlg && !bIsBootNormalEncount;
		if( FirstNonEncountFlg )
		{
			dq_main.SaveData.SetBitFlag(63, true);
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitFirstNonEncountIn );
		}
		else if( version == nsAlchemyPot.AlchemyPotVersion.Version2 &&
				dq_main.SaveData.GetShortFlag(59) == 0 )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitPotLvUp );
			dq_main.SaveData.SetShortFlag(59, 1);
		}
		else
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitTop );
		}
	}
	
// 初回エンカウントシーケンス
	private void InitFirstNonEncountInFunc()
	{
		// The tabs are hidden while the message sequence is on screen.
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateFirstNonEncountIn );
	}
	private void UpdateFirstNonEncountInFunc()
	{
		// This returns true on the update after the player clicks the single message away.
		bool  bEnd = MessageFirstNonEnCount();
		if( bEnd )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermFirstNonEncountIn );
		}
	}
	private void TermFirstNonEncountInFunc()
	{
		// This repeats the level-up check from TermStartFadeIn, so a Version2 pot can show both
		// sequences in one visit, first-time messages first.
		if( version == nsAlchemyPot.AlchemyPotVersion.Version2 &&
			dq_main.SaveData.GetShortFlag(59) == 0 )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitPotLvUp );
			dq_main.SaveData.SetShortFlag(59, 1);
		}
		else
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitTop );
		}
	}

// パワーアップ
	private void InitPotLvUpFunc()
	{
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdatePotLvUp );
	}
	/// <summary>
	/// This polls the three-message sequence until MessageStep reports that it is done.
	/// </summary>
	private void UpdatePotLvUpFunc()
	{
		bool  bEnd = MessageFirstBigAlchemyPot();
		if( bEnd )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermPotLvUp );
		}
	}
	private void TermPotLvUpFunc()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitTop );
	}


	// ---------------------------------------------------------
	// Topへ
	// ---------------------------------------------------------
	private void AlchemyPotUIStatusInitTop()
	{
		// UnlockInput is called until it returns 0. This clears every input lock the flow's back/close
		// presses took, whatever the number taken by earlier states.
		while( UICamera.UnlockInput( typeof(FieldAlchemyPot).FullName ) > 0 ){ }
		// タブの表示
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		
		// Top窓を開ける
		topWindow.Open();
		// Top opens and the other three windows close, so returning from recipe or free mode
		// restores the Top layout.
		candidateWindow.Close(3);
		recipeWindow.Close();
		freeWindow.Close();
		backCloseBtn.MoveWindow(true);
		
		// 初回だけ鍋を開ける
		if(!isPotOpened)
		{
			// isPotOpened is reset only in Start, so the lid animation and sound run on the first
			// Top entry of an instance, not on later returns to Top.
			alchemyPot.AnimPlayer.Play(3, false);
			
			// SE再生
			snd_mngr.sndSePlay(SndId, 0, 0);
			isPotOpened = true;
		}
		
		ctrlTop.InitCommand();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateTop );
	}
	
	private void AlchemyPotUIStatusUpdateTop()
	{
		// The controller returns None while Top stays active. Any other value is kept in
		// nextNextStatus and becomes the next state after TermTop runs TermCommand.
		nextNextStatus = ctrlTop.UpdateCommand();
		
		if(nextNextStatus != nsAlchemyPot.eAlchemyPotUIStatus.None)
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermTop );
		}
	}
	
	private void AlchemyPotUIStatusTermTop()
	{
		ctrlTop.TermCommand();
		SetNextStatus( nextNextStatus );
	}


	// ---------------------------------------------------------
	// 釜レシピアルケミー
	// ---------------------------------------------------------
	private void AlchemyPotUIStatusLoadRecipeAlchemy()
	{
		// Loading is started here, and CreateRecipeAlchemy waits for it.
		recipeWindow.Load();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.CreateRecipeAlchemy );
	}
	
	private void AlchemyPotUIStatusCreateRecipeAlchemy()
	{
		// The IsCreateWindow check skips CreateStart when the recipe window already exists, for
		// example after free mode created it.
		if( !recipeWindow.IsLoaded )
			return;

		if( !recipeWindow.IsCreateWindow )
			recipeWindow.CreateStart();

		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitRecipeAlchemy );
	}

	private void AlchemyPotUIStatusInitRecipeAlchemy()
	{
		// Init is held back until creation has finished.
		if( !recipeWindow.IsCreateWindow )
			return;

		recipeWindow.Init();
		
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		
		topWindow.Close();
		recipeWindow.Open();
		candidateWindow.Close(3);
		freeWindow.Close();
		
		backCloseBtn.MoveWindow(true);
		
		// The entrance is reset to Default on every recipe-mode entry.
		ctrlRecipe.SetEntrance( nsAlchemyPot.RecipeEntrance.Default );
		ctrlRecipe.InitCommand();
		
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateRecipeAlchemy );
	}
	
	private void AlchemyPotUIStatusUpdateRecipeAlchemy()
	{
		// This follows the Top pattern: None keeps the mode running, and any other state is
		// forwarded by TermRecipeAlchemy.
		nextNextStatus = ctrlRecipe.UpdateCommand();
		
		if(nextNextStatus != nsAlchemyPot.eAlchemyPotUIStatus.None)
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermRecipeAlchemy );
		}
	}
	
	/// <summary>
	/// Unlike TermTop, no controller TermCommand is called before forwarding.
	/// </summary>
	private void AlchemyPotUIStatusTermRecipeAlchemy()
	{
		SetNextStatus( nextNextStatus );
	}


	// ---------------------------------------------------------
	// フリーアルケミー
	// ---------------------------------------------------------
	private void AlchemyPotUIStatusLoadFreeAlchemy()
	{
		// Free mode also loads, creates and initialises the recipe window, but leaves it closed
		// below.
		freeWindow.Load();
		recipeWindow.Load();
		
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.CreateFreeAlchemy );
	}
	
	private void AlchemyPotUIStatusCreateFreeAlchemy()
	{
		if( !freeWindow.IsLoaded )
			return;

		if( !recipeWindow.IsLoaded )
			return;

		if( !freeWindow.IsCreateWindow )
			freeWindow.CreateStart();

		if( !recipeWindow.IsCreateWindow )
			recipeWindow.CreateStart();

		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitFreeAlchemy );
	}

	private void AlchemyPotUIStatusInitFreeAlchemy()
	{
		if( !freeWindow.IsCreateWindow )
			return;

		if( !recipeWindow.IsCreateWindow )
			return;



		freeWindow.Init();
		recipeWindow.Init();
		
		// Only free mode slides the character tab and bag in. The next lines darken the character
		// tab and light the bag while keeping its input off.
		charTab.MoveWindow(true);
		bagTab.MoveWindow(true);
		
		topWindow.Close();
		candidateWindow.Close(3);
		recipeWindow.Close();
		freeWindow.Open();

		backCloseBtn.MoveWindow(true);
		
		// Close undoes these three changes with RevertOnlyCharacterTabStatus(-1),
		// LightBagBtn(false) and InputEnabled(true).
		ctrlCharTab.DisableAndDarknessOnlyCharacterTab();
		bagTab.LightBagBtn(true);
		bagTab.InputEnabled(false);
		
		ctrlFree.InitCommand();
		
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateFreeAlchemy );
	}
	
	private void AlchemyPotUIStatusUpdateFreeAlchemy()
	{
		// While UpdateCommand returns None, free mode stays active; any other value is forwarded
		// through TermFreeAlchemy.
		nextNextStatus = ctrlFree.UpdateCommand();
		
		if(nextNextStatus != nsAlchemyPot.eAlchemyPotUIStatus.None)
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermFreeAlchemy );
		}
	}
	
	private void AlchemyPotUIStatusTermFreeAlchemy()
	{
		SetNextStatus( nextNextStatus );
	}

// 初回エンカウント終了
	private void InitFirstNonEncountOutFunc()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateFirstNonEncountOut );
	}
	private void UpdateFirstNonEncountOutFunc()
	{
		// This polls the closing first-time message; when it ends, the flow goes to the normal end
		// fade-out.
		bool  bEnd = MessageFirstNonEncountOut();
		if( bEnd )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermFirstNonEncountOut );
		}
	}
	private void TermFirstNonEncountOutFunc()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitEndFadeOut );
	}


	// ---------------------------------------------------------
	// 終了処理
	// ---------------------------------------------------------

	private void AlchemyPotUIStatusClose()
	{
		// All input locks the flow's back/close presses took are released before the windows close, so
		// the field does not stay locked after exit.
		while( UICamera.UnlockInput( typeof(FieldAlchemyPot).FullName ) > 0 ){ }
		// カーソル情報の保存
		CursorRecordData cursorData = new CursorRecordData();
		// A fresh CursorRecordData is passed to the free window before the windows close.
		freeWindow.SetCursorRecordData(cursorData);
		
		// 窓を閉じる
		topWindow.Close();
		candidateWindow.Close(3);
		recipeWindow.Close();
		freeWindow.Close();
		
		backCloseBtn.MoveWindow(false);
		charTab.MoveWindow(false);
		bagTab.MoveWindow(false);
		// The shared tab state that free mode changed is restored here, whichever mode was last
		// active.
		ctrlCharTab.RevertOnlyCharacterTabStatus(-1);
		bagTab.LightBagBtn(false);
		bagTab.InputEnabled(true);
		
		if( FirstNonEncountFlg  ) //初回エンカウントの際は別ステータスへ飛ぶ
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitFirstNonEncountOut );		
			// The flag is cleared once the closing message has been routed.
			FirstNonEncountFlg = false;
		}
		else
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitEndFadeOut );
		}
	}

	private void AlchemyPotUIStatusInitEndFadeOut()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// This starts the fade from the pot screen, which UpdateEndFadeOut then polls.
		alchemyPotCommon.FadeOutAlchemyPot();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateEndFadeOut );
	}
	
	private void AlchemyPotUIStatusUpdateEndFadeOut()
	{
		bool finished = mloop.GetMainScene().FadeStep();

		if( finished )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermEndFadeOut );
		}
		
	}
	
	private void AlchemyPotUIStatusTermEndFadeOut()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.Destroy );
	}
	
	private void AlchemyPotUIStatusDestroy()
	{
		// Destruction waits until none of the five windows is moving, such as during the close
		// animations Close started.
		if( candidateWindow.IsMove )
			return;

		if( alchemyPotItem.IsMove )
			return;

		if( freeWindow.IsMove )
			return;

		if( recipeWindow.IsMove )
			return;

		if( topWindow.IsMove )
			return;

		// While any component still reports IsCreateWindow, the handler returns and the whole
		// sequence, these Destroy calls included, is repeated next frame.
		alchemyPot3dCamera.Destroy();
		backGround.Destroy();
		alchemyPot.Destroy();
		alchemyPotItem.Destroy();
		openSteam.Destroy();
		rapSteam.Destroy();
		candidateWindow.Destroy();
		freeWindow.Destroy();
		recipeWindow.Destroy();
		topWindow.Destroy();

		// 調合釜モデルはparent_otherが大きくなることがあるのでDestroyが遅延する
		if( alchemyPot3dCamera.IsCreateWindow )
			return;

		if( backGround.IsCreateWindow )
			return;

		if( alchemyPot.IsCreateWindow )
			return;
			
		if( alchemyPotItem.IsCreateWindow )
			return;

		if( openSteam.IsCreateWindow )
			return;

		if( rapSteam.IsCreateWindow )
			return;

		if( candidateWindow.IsCreateWindow )
			return;

		if( freeWindow.IsCreateWindow )
			return;

		if( recipeWindow.IsCreateWindow )
			return;

		if( topWindow.IsCreateWindow )
			return;
			
		// The fade back to the field begins only after all ten components have gone.
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.InitEndFadeIn );
	}

	private void AlchemyPotUIStatusInitEndFadeIn()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// This starts the fade back to the field, which UpdateEndFadeIn polls.
		alchemyPotCommon.FadeInField();
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.UpdateEndFadeIn );
	}
	
	private void AlchemyPotUIStatusUpdateEndFadeIn()
	{
		bool finished = mloop.GetMainScene().FadeStep();

		if( finished )
		{
			SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.TermEndFadeIn );
		}
		
	}
	
	private void AlchemyPotUIStatusTermEndFadeIn()
	{
		SetNextStatus( nsAlchemyPot.eAlchemyPotUIStatus.Term );
	}

	private void AlchemyPotUIStatusTerm()
	{
		// These undo the global settings made in Init and Start.
		FlickArea.AlchemyFlickMode = false;
		BackGroundUI.DispEnd();
		FieldCharacterTab.Get().characterTabStatus.AutoUpdate=true;
		
		FieldGUIMenu.IsEndMenu			= true;
		// The exit mode must be set through SetAlchemyPotUIExit before this state runs.
		if( alchemyPotUIExit == AlchemyPotUIExit.FieldTopMenu )
		{
			CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
			FieldAlchemyPot.Get().BackToMenu();
		}
		else if( alchemyPotUIExit == AlchemyPotUIExit.Field )
		{
			FieldAlchemyPot.Get().CloseToField();
		}

		// After the GameObject is destroyed, the static version, sndId, entrance and exit values
		// remain for the next instance.
		NGUITools.Destroy(gameObject);
	}

	///	アルケミー入口設定
	public static void		SetAlchemyPotUIEntrance(AlchemyPotUIEntrance entrance )
	{
		alchemyPotUIEntrance = entrance;
	}

	///	アルケミー入口取得
	public static AlchemyPotUIEntrance		GetAlchemyPotUIEntrance()
	{
		return alchemyPotUIEntrance;
	}

	/// アルケミー終了方法
	public static void		SetAlchemyPotUIExit(AlchemyPotUIExit exit )
	{
		// Term reads this value only when the flow ends, so it may be changed at any point before
		// then.
		alchemyPotUIExit = exit;
	}

	//調合釜UI初回起動 メッセージ1
	private bool	MessageFirstNonEnCount()
	{
		// In a one-entry sequence, MessageStep opens the message and returns true on the call
		// after it is clicked away.
		int[] msgIDs =
		{
			855,								// ・調合するには	
		};
		bool ret = MessageStep( msgIDs, ref msgCnt, msgIDs.Length, ref msgChanged );
		return ret;
	}

	//調合釜UI初回起動 メッセージ2
	private bool	MessageFirstNonEncountOut()
	{
		int[] msgIDs =
		{
			856,								// ・調合するには	
		};
		bool ret = MessageStep( msgIDs, ref msgCnt, msgIDs.Length, ref msgChanged );
		return ret;
	}

	//調合釜大きくなったとき
	private bool	MessageFirstBigAlchemyPot()
	{
		// The three IDs are shown in order, and msgIDs.Length tells MessageStep when the sequence
		// is over.
		int[] msgIDs =
		{
			850,								// 調合釜↓ 
			851,								// 調合釜↓ 
			852,								// 調合釜↓ 
		};
		bool ret = MessageStep( msgIDs, ref msgCnt, msgIDs.Length, ref msgChanged );
		return ret;
	}

#endregion// フェーズ管理

	//--------------------------------------------------------------------------
	// 函数系
	//--------------------------------------------------------------------------

#region// メッセージ関連

	public static bool	MessageStep(
		int[]			msg_id,
		ref int			msg_cnt,
		int				msg_num,
		ref bool		msg_changed
		)
	{
		// bClick is true for every message except the last. Example with msg_num 3: counts 0 and 1
		// give true, and count 2 gives false.
		bool bClick = true;
		bClick &= (msg_cnt < msg_num - 1);
		// Completion is detected one call after the final click, because that click only moves
		// msg_cnt to msg_num. With msg_num 0, the call returns true at once without opening
		// anything.
		if(msg_cnt == msg_num)
		{
			msg_cnt = 0;
			return true;
		}
	
		// 変わる瞬間に1回だけ呼ばれる
		if(msg_changed == true)
		{
			// メッセージの表示を一時閉じる
			MessageWindowUtility.SetMessageString("");
			
			// The window is reopened only when the index has changed, and the string is cleared
			// first.
			MessageWindowUtility.Open(
				msg_id[msg_cnt],
				MessageWindow.Style.MessageClick,
				MessageWindow.Position.Upper, bClick ,true );

			msg_changed=false;
		}

		// 入力取得
		MessageWindowUtility.InputResult input_result = MessageWindowUtility.GetInputResult();
		
		// Only a Window result advances the index; any other result keeps the current message
		// open.
		if( input_result == MessageWindowUtility.InputResult.Window )
		{
			msg_cnt++;
			msg_changed = true;
		}

		return false;
	}

#endregion// メッセージ関連
	
	///	レシピ情報から結果物の名前を取る
	///	今の発見レベルに応じて正しい名前が付けられる
	public static void	GetRecipeResultName(
		ref string		result_name,
		DQ_RECIPE_INFO	recipe_info
		)
	{
		// Index 0 selects the result item rather than a material.
		GetRecipeResultOrMaterialName(ref result_name, recipe_info, 0);
	}

	///	レシピ情報から素材の名前を取る
	///	今の発見レベルに応じて正しい名前が付けられる
	public static void	GetRecipeMaterialName( string[] material_name, DQ_RECIPE_INFO	recipe_info )
	{
		// This writes material_name[0] to [2] from slots 1 to 3, so the array needs at least three
		// elements.
		for( int i=MATERIAL_INDEX_MIN; i<=MATERIAL_INDEX_MAX; i++ )
		{
			GetRecipeResultOrMaterialName(ref material_name[i-1], recipe_info, i);
		}
	}

	/// レシピ情報から指定したインデックスの結果物・素材名を取る
	/// 今の発見レベルに応じて正しい名前が付けられる
	private static void	GetRecipeResultOrMaterialName(
		ref string		item_name,
		DQ_RECIPE_INFO	recipe_info,
		int				index
		)
	{
		int				hint_level	= recipe_info.hint_level[index];
		int				recipe_id	= recipe_info.hint_id[index];
		// The hint arrays use 0 for the result and 1 to 3 for materials, while material[] is
		// 0-based, hence index - 1.
		int				item_id		= (index == 0) ? recipe_info.item : recipe_info.material[index - 1];

		// 素材が無い場合、
		// 名前を取らずに表示上、空白にするので空文字を入れて終わりにしておく
		if(item_id == 0)
		{
			item_name = "";
			return;
		}
		
		// 素材もしくは結果物の発見状況を調べる
		nsAlchemyPot.RecipeKnowledge	knowledge	= IsKnowRecipeInfo(recipe_info, index);

		// 知っている場合、アイテム名を設定する
		// 不明確もしくは不明の場合、それらの表示名を得る
		if( knowledge == nsAlchemyPot.RecipeKnowledge.Full )
		{
			item_name = MsgUtility.GetNameStringForItem(item_id);
		}
		else if( knowledge == nsAlchemyPot.RecipeKnowledge.Ambiguous )
		{
			dq_renkin.GetRenkinRecipeString(ref item_name, recipe_id, item_id, hint_level);
		}
		else if( knowledge == nsAlchemyPot.RecipeKnowledge.No )
		{
			item_name = MsgUtility.GetInvalidListItemString();
		}
	}

	///	結果物の名前の色を取る
	public static void	GetRecipeResultColor(
		ref Color		result_color,
		DQ_RECIPE_INFO	recipe_info
		)
	{
		// Index 0 selects the result item's colour.
		GetRecipeResultOrMaterialColor(ref result_color, recipe_info, 0);
	}
	
	/// 素材の名前の色を取る
	public static void	GetRecipeMaterialColor(
		ref Color		material_color,
		DQ_RECIPE_INFO	recipe_info,
		int				index
		)
	{
		// UnityEngine's Debug.Assert only logs on failure, so an index outside 1 to 3 still
		// reaches the array reads below.
		Debug.Assert(index >= 1 && index <= 3);
		GetRecipeResultOrMaterialColor(ref material_color, recipe_info, index);
	}

	/// 素材の名前の色を取る
	public static void	GetRecipeMaterialColor(
		Color[]			material_color,
		DQ_RECIPE_INFO	recipe_info
		)
	{
		for( int i=1; i<=3; i++ )
		{
			int	j = i-1;
			// The slot colour is computed first, and only slots that come out white get the extra
			// count check below.
			GetRecipeResultOrMaterialColor(ref material_color[j], recipe_info, i);
			if( material_color[j] == Color.white )
			{
				int	have_item_num = dq_main.SaveData.UserData.CountNumItemNo(4, recipe_info.material[j]);
				// Example: exist_num 2 with have_item_num 1 turns the slot red, while 1 and 1 keep
				// it white. Yellow slots are never compared.
				int	exist_num = CtrlAlchemyPotFree.GetExistItemNumInAlchemyPot(recipe_info.material[j], recipe_info.material);
				
				bool bLimitOver = (exist_num  > have_item_num);
				if( bLimitOver )
					material_color[j] = Color.red;
			}
		}
	}
	
	//--------------------------------------------------------------------------
	// 汎用函数
	//--------------------------------------------------------------------------

	///	研金レシピをどのくらい知っているか調べる
	public static nsAlchemyPot.RecipeKnowledge IsKnowRecipeInfo(
		DQ_RECIPE_INFO	recipe_info,
		int				index
		)
	{
		CRenkinData	renkin_data				= dq_main.SaveData.RenkinData;
		// Mastery overrides the hint level. Example: a mastered recipe with hint_level 0 still
		// gives Full.
		bool		master_flag				= renkin_data.IsCompleteRenkin(recipe_info.no);
		// Any hint level other than 1 or 2, not only 0, falls through to No.
		int	hint_level = recipe_info.hint_level[index];
		nsAlchemyPot.RecipeKnowledge	ret_knowledge	= nsAlchemyPot.RecipeKnowledge.None;

		// そのアイテムがマスターレベルなら、両方知っている
		// また、発見羅針盤レベルが2の場合はマスターレベルと同様
		if( master_flag
			|| (hint_level == 2) )
		{
			ret_knowledge = nsAlchemyPot.RecipeKnowledge.Full;
		}
		// 発見羅針盤レベルが1であれば、不明確に知っている
		else if(hint_level == 1)
		{
			ret_knowledge = nsAlchemyPot.RecipeKnowledge.Ambiguous;
		}
		// 発見羅針盤レベルが0であれば、知らない
		else
		{
			ret_knowledge = nsAlchemyPot.RecipeKnowledge.No;
		}
		
		return ret_knowledge;
	}
	
	///	レシピ情報から指定したインデックスの結果物・素材の名前の色を取る
	public static void	GetRecipeResultOrMaterialColor(
		ref Color		item_color,
		DQ_RECIPE_INFO	recipe_info,
		int				index
		)
	{
		int				hint_level	= recipe_info.hint_level[index];
		// Colour depends only on hint_level, not on mastery. A mastered recipe with hint_level 1
		// therefore shows its full name, from IsKnowRecipeInfo, in yellow.
		int				item_id		= (index == 0) ? recipe_info.item : recipe_info.material[index - 1];

		// 素材が無い場合
		// 白にして終わりにしておく
		if(item_id == 0)
		{
			item_color = Color.white;
			return;
		}
		
		// 全部知ってるか
		if(hint_level == 2)
		{
			item_color = Color.white;
		}
		// 一つでも知らないものがあるか
		else
		{
			item_color = Color.yellow;
		}
	}
	
	public static bool	GetAlchemyEnableBelowVersion1(DQ_RECIPE_INFO	recipe)
	{
		// The result is false only when the version is at most Version1 and the third material
		// slot is filled. Example: Version1 with material[2] nonzero gives false, and Version2
		// gives true.
		bool a = version <= nsAlchemyPot.AlchemyPotVersion.Version1;
		bool b = recipe.material[2] != 0;
		
		return !(a && b);
	}
	
	// 調合レベル確認
	public static void		SetAlchemyEnableVersion()
	{
		// This lets callers refresh the static version from save data without creating a new
		// instance.
		version = (nsAlchemyPot.AlchemyPotVersion)savedata.CheckRenkinLevel();
	}
}
