/*
 * Runs the battle record screen as a state machine that advances one step per update. Awake
 * collects the shared field character tab, bag and back/close button and builds four controllers:
 * top, item list, monster list and recipe note. Start sets the Init state. Each UpdateStatus runs
 * the handler for currentStatus and then calls ChangeNextStatus. Each screen goes through Load,
 * Create, Init, Update and Term states; an Update state stores its controller's requested target
 * in nextNextStatus, and the Term or fade chain then moves there. Entering or leaving the recipe
 * note is wrapped in field and alchemy pot fades with UI input locked, and closing hides every
 * window, destroys all parts and leaves by the static exit setting.
 */
using UnityEngine;
using nsAlchemyPot;
using nsRecordOfBattle;

/// <summary>
/// 戦闘記録：UIの制御を行う
/// </summary>
public class RecordOfBattleUI : StateFlowBaseTemplate<RecordOfBattleUI, eRecordOfBattleUIStatus>
{//戦闘記録コントローラ
	//StateFlow：戦闘記録
	//トップ
	public RecordOfBattleTopWindow topWindow;
	//アイテム
	public RecordOfBattleItemListWindow itemListWindow;
	//モンスター
	public RecordOfBattleMonsterListWindow monsterListWindow;
	//モンスター種族
	public RecordOfBattleHabitatListWindow habitatListWindow;
	//モンスター系統
	public RecordOfBattleLineageListWindow lineageListWindow;
	//モンスター上部
	public RecordOfBattleMonsterListTopWindow monsterListTopWindow;
	//モンスター詳細
	public RecordOfBattleMonsterDetailWindow monsterDetailWindow;
	//レシピ
	public AlchemyPotRecipeWindow recipeNoteWindow;
	//戻るボタン
	private FieldBackCloseButtonWindow backCloseBtn;
	/// <summary>
	/// Filled in Awake from FieldCharacterTab.Get(); its character tab, party bag and back/close
	/// button are shared by every controller built here.
	/// </summary>
	private FieldCharacterTab ctrlCharTab;
	//キャラクター
	private FieldCharacterTabWindow charTab;
	//アイテム欄
	private FieldPartyBagWindow bagTab;
	//錬金釜
	public AlchemyPot alchemyPot;
	//錬金釜：背景
	public AlchemyPotBackGround backGround;
	//錬金釜：開かれたときの蒸気
	public AlchemyPotEffectOpenSteam openSteam;
	//錬金釜：閉まるときの蒸気
	public AlchemyPotEffectRapSteam rapSteam;
	//錬金釜：アイテム
	public AlchemyPotItem alchemyPotItem;
	//錬金釜：3dカメラ
	public AlchemyPot3dCamera alchemyPot3dCamera;
	//戦闘記録：3dカメラ
	public RecordOfBattle3dCamera recordOfBattle3dCamera;
	//戦闘記録：モンスター見本
	public RecordOfBattleMonsterModel monsterModel;
	//戦闘記録：通常時アクション
	public CtrlRecordOfBattleTop ctrlTop;
	//戦闘記録：アイテムリスト
	public CtrlRecordOfBattleItemList ctrlItemList;
	//戦闘記録：モンスターリスト
	public CtrlRecordOfBattleMonsterList ctrlMonsterList;
	//戦闘記録：レシピ
	public CtrlAlchemyPotRecipe ctrlRecipeNote;
	//このクラスの破棄時の行先
	private static RecordOfBattleUIExit recordOfBattlePotUIExit;
	//次の次のステータス
	eRecordOfBattleUIStatus nextNextStatus;

	//終了時に呼ばれる、デストラクタ
	protected override void OnDestroyInner()
	{
		// UIをリロードした際のメモリリークを計測する
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			// このコンポーネント内のメンバ参照を切る(アセットから参照されているものは別途手動で行う)
			this.ctrlRecipeNote = null;
			// Leak measurement only: controllers and scene parts are released so the destroyed
			// component keeps nothing alive; outside that mode nothing is cleared, not even in the
			// base class.
			this.ctrlMonsterList = null;
			this.ctrlItemList = null;
			this.ctrlTop = null;
			this.monsterModel = null;
			this.recordOfBattle3dCamera = null;
			this.alchemyPot3dCamera = null;
			this.alchemyPotItem = null;
			this.rapSteam = null;
			this.openSteam = null;
			this.backGround = null;
			this.alchemyPot = null;
			this.bagTab = null;
			this.charTab = null;
			this.ctrlCharTab = null;
			this.backCloseBtn = null;
			this.recipeNoteWindow = null;
			this.lineageListWindow = null;
			this.habitatListWindow = null;
			this.monsterDetailWindow = null;
			this.monsterListTopWindow = null;
			this.monsterListWindow = null;
			this.itemListWindow = null;
			this.topWindow = null;

			// 親クラスの処理を呼ぶ（親クラス内のメンバ参照を切る）
			base.OnDestroyInner();
		}
	}

	// Awake 処理
	private void Awake()
	{
		// In edit mode the instance is not registered and no field tab lookup or controller
		// creation takes place.
		if (!Application.isPlaying)
			return;

		// Registers this object with the state flow base class before the field references and
		// controllers are set up.
		InitInstance(this);
		//上位クラスの参照を得る
		this.ctrlCharTab = FieldCharacterTab.Get();
		// These three come from the field character tab instead of this prefab, so Awake needs
		// FieldCharacterTab.Get() to return an existing tab.
		this.charTab = this.ctrlCharTab.characterTab;
		this.bagTab = this.ctrlCharTab.partyBag;
		this.backCloseBtn = this.ctrlCharTab.backCloseBtn;

		// Every controller gets the same backCloseBtn, whose collider UpdateStatus turns on or off
		// each frame.
		this.ctrlTop = new CtrlRecordOfBattleTop(this.topWindow, this.backCloseBtn);
		this.ctrlItemList = new CtrlRecordOfBattleItemList(this.itemListWindow, this.backCloseBtn);
		this.ctrlMonsterList = new CtrlRecordOfBattleMonsterList(this.monsterListWindow,
		                                                         this.habitatListWindow,
		                                                         this.lineageListWindow,
		                                                         this.monsterListTopWindow,
		                                                         this.monsterDetailWindow,
		                                                         this.backCloseBtn,
		                                                         this.monsterModel,
		                                                         this.recordOfBattle3dCamera);
		// The recipe controller also receives the alchemy pot scene parts and the field tab, bag
		// and button, so recipe mode can drive them directly.
		this.ctrlRecipeNote = new CtrlAlchemyPotRecipe(this.recipeNoteWindow,
		                                               null,
		                                               this.alchemyPot,
		                                               this.backGround,
		                                               this.alchemyPotItem,
		                                               this.openSteam,
		                                               this.rapSteam,
		                                               this.alchemyPot3dCamera,
		                                               this.backCloseBtn,
		                                               this.ctrlCharTab,
		                                               this.charTab,
		                                               this.bagTab);
	}

	// Use this for initialization
	private void Start()
	{
		// The character tab and bag windows are moved away while the battle record is shown.
		this.charTab.MoveWindow(false);
		this.bagTab.MoveWindow(false);
		//メニューを非表示状態にする
		FieldGUIMenu.IsEndMenu = false;
		// Start only queues Init; the loading itself happens step by step in the UpdateStatus
		// calls that follow.
		currentStatus = eRecordOfBattleUIStatus.Init;
		nextNextStatus = eRecordOfBattleUIStatus.None;
		// Together with the lines above, this marks the state flow as ready for its first update
		// with no follow-up status pending.
		updateStatus = true;
		//BG上下移動の同期を行う
		BackGroundUI.MoveSyncFlg = true;
	}

	/// <summary>
	/// Runs one handler for the current state, sets the back button collider by the pressed-button
	/// state, and then calls ChangeNextStatus after any handler, including one that returned early
	/// while waiting.
	/// </summary>
	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		// Init through PostLoad run once, when the screen is opened.
		case eRecordOfBattleUIStatus.Init:
			this.StatusFuncInit();
			break;
		case eRecordOfBattleUIStatus.Load:
			this.StatusFuncLoad();
			break;
		case eRecordOfBattleUIStatus.Create:
			this.StatusFuncCreate();
			break;
		case eRecordOfBattleUIStatus.PostLoad:
			this.StatusFuncPostLoad();
			break;
		// Top screen states; UpdateTop repeats until the top controller asks for another screen.
		case eRecordOfBattleUIStatus.InitTop:
			this.StatusFuncInitTop();
			break;
		case eRecordOfBattleUIStatus.UpdateTop:
			this.StatusFuncUpdateTop();
			break;
		case eRecordOfBattleUIStatus.TermTop:
			this.StatusFuncTermTop();
			break;
		// Item list states; loading and creation are skipped after the first visit.
		case eRecordOfBattleUIStatus.LoadItemList:
			this.StatusFuncLoadItemList();
			break;
		case eRecordOfBattleUIStatus.CreateItemList:
			this.StatusFuncCreateItemList();
			break;
		case eRecordOfBattleUIStatus.InitItemList:
			this.StatusFuncInitItemList();
			break;
		case eRecordOfBattleUIStatus.UpdateItemList:
			this.StatusFuncUpdateItemList();
			break;
		case eRecordOfBattleUIStatus.TermItemList:
			this.StatusFuncTermItemList();
			break;
		// Monster list states; they drive five windows together.
		case eRecordOfBattleUIStatus.LoadMonsterList:
			this.StatusFuncLoadMonsterList();
			break;
		case eRecordOfBattleUIStatus.CreateMonsterList:
			this.StatusFuncCreateMonsterList();
			break;
		case eRecordOfBattleUIStatus.InitMonsterList:
			this.StatusFuncInitMonsterList();
			break;
		case eRecordOfBattleUIStatus.UpdateMonsterList:
			this.StatusFuncUpdateMonsterList();
			break;
		case eRecordOfBattleUIStatus.TermMonsterList:
			this.StatusFuncTermMonsterList();
			break;
		// Recipe note states; Load leads into the field fade-out before CreateRecipeNote runs.
		case eRecordOfBattleUIStatus.LoadRecipeNote:
			this.StatusFuncLoadRecipeNote();
			break;
		case eRecordOfBattleUIStatus.CreateRecipeNote:
			this.StatusFuncCreateRecipeNote();
			break;
		case eRecordOfBattleUIStatus.InitRecipeNote:
			this.StatusFuncInitRecipeNote();
			break;
		case eRecordOfBattleUIStatus.UpdateRecipeNote:
			this.StatusFuncUpdateRecipeNote();
			break;
		case eRecordOfBattleUIStatus.TermRecipeNote:
			this.StatusFuncTermRecipeNote();
			break;
		// Fade states that bracket the recipe note in both directions, with input locked while
		// they run.
		case eRecordOfBattleUIStatus.FadeOutStartField:
			this.StatusFuncFadeOutStartField();
			break;
		case eRecordOfBattleUIStatus.FadeOutStepField:
			this.StatusFuncFadeOutStepField();
			break;
		case eRecordOfBattleUIStatus.FadeOutEndField:
			this.StatusFuncFadeOutEndField();
			break;
		case eRecordOfBattleUIStatus.FadeInStartRecipeNote:
			this.StatusFuncFadeInStartRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeInStepRecipeNote:
			this.StatusFuncFadeInStepRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeInEndRecipeNote:
			this.StatusFuncFadeInEndRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeOutStartRecipeNote:
			this.StatusFuncFadeOutStartRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeOutStepRecipeNote:
			this.StatusFuncFadeOutStepRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeOutEndRecipeNote:
			this.StatusFuncFadeOutEndRecipeNote();
			break;
		case eRecordOfBattleUIStatus.FadeInStartField:
			this.StatusFuncFadeInStartField();
			break;
		case eRecordOfBattleUIStatus.FadeInStepField:
			this.StatusFuncFadeInStepField();
			break;
		case eRecordOfBattleUIStatus.FadeInEndField:
			this.StatusFuncFadeInEndField();
			break;
		// Shutdown: close windows, wait for them to stop moving, destroy parts, then leave.
		case eRecordOfBattleUIStatus.Close:
			this.StatusFuncClose();
			break;
		case eRecordOfBattleUIStatus.Destroy:
			this.StatusFuncDestroy();
			break;
		case eRecordOfBattleUIStatus.Term:
			this.StatusFuncTerm();
			break;
		}
		// The back/close button can be clicked only while FieldRecordOfBattle reports no pressed
		// button, which blocks a second press during a transition.
		if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.None)
			GUIUtility.EnableObjectCollider(this.backCloseBtn.gameObject, true);
		else
			GUIUtility.EnableObjectCollider(this.backCloseBtn.gameObject, false);

		// Runs every frame whatever state ran, so a status set by a handler is passed on here.
		this.ChangeNextStatus();
	}

	//初期化
	private void StatusFuncInit()
	{
		// Init does no work and goes straight to Load.
		this.SetNextStatus(eRecordOfBattleUIStatus.Load);
	}

	//ロード
	private void StatusFuncLoad()
	{
		// Only the top window and the battle record 3D camera are loaded at open; the other
		// screens load when first entered.
		this.topWindow.Load();
		this.recordOfBattle3dCamera.Load();
		// Create polls until both loads finish.
		this.SetNextStatus(eRecordOfBattleUIStatus.Create);
	}

	//生成
	private void StatusFuncCreate()
	{   //生成完了待ち
		// Create returns early each frame until both parts report IsLoaded.
		if (!this.topWindow.IsLoaded) return;
		if (!this.recordOfBattle3dCamera.IsLoaded) return;

		this.topWindow.CreateStart();
		this.recordOfBattle3dCamera.CreateStart();
		// The 3D camera is initialized and then turned off at once; the alchemy pot camera, pot
		// and background are also turned off until the recipe note switches them on.
		this.recordOfBattle3dCamera.Init();
		this.alchemyPot3dCamera.SetActive(false);
		this.recordOfBattle3dCamera.SetActive(false);
		this.alchemyPot.SetActivity(false);
		this.backGround.SetActivity(false);  //背景を見えなくする
		this.SetNextStatus(eRecordOfBattleUIStatus.PostLoad);
	}

	//生成後処理
	private void StatusFuncPostLoad()
	{
		// Only the top window is initialized here; the list windows are initialized when their
		// screens are entered.
		this.topWindow.Init();
		this.SetNextStatus(eRecordOfBattleUIStatus.InitTop);
	}

	//自身：初期化
	private void StatusFuncInitTop()
	{
		// The common title bar is turned off while the battle record is open; StatusFuncTerm turns
		// it back on only when the screen returns to the field top menu.
		this.ctrlTop.InitCommand();
		CommonTitleBar.Get().GetBar().EnableCommonTitleBar(false);
		// The background is synced to the top window's transform and shown with the outside-screen
		// texture; the sync runs until StatusFuncUpdateTop clears MoveSyncFlg.
		BackGroundUI.BackGroundUITransformSync = this.topWindow.windowPrefabTag.gameObject.transform;
		BackGroundUI.MoveSync();
		BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");
		this.backCloseBtn.MoveWindow(true);
		this.topWindow.Open();
		// InitTop is also reached back from the recipe note, so windows that another screen may
		// have opened are closed here.
		this.itemListWindow.Close();
		this.monsterListTopWindow.Close();
		this.recipeNoteWindow.Close();
		this.SetNextStatus(eRecordOfBattleUIStatus.UpdateTop);
	}

	//自身：更新
	private void StatusFuncUpdateTop()
	{   //Bg完了待ち
		// Background sync stays on until the top window finishes moving, and is cleared on the
		// first frame that it stops.
		if (BackGroundUI.MoveSyncFlg)
			if (!this.topWindow.IsMove)
				BackGroundUI.MoveSyncFlg = false;
		// Example: if the top controller returns LoadItemList, the next state is TermTop, which
		// calls TermCommand and then goes to LoadItemList.
		this.nextNextStatus = this.ctrlTop.UpdateCommand();
		if (this.nextNextStatus != eRecordOfBattleUIStatus.None)
			this.SetNextStatus(eRecordOfBattleUIStatus.TermTop);
	}

	//自身：破棄
	private void StatusFuncTermTop()
	{
		// Cleanup for the top controller runs before moving to the state the controller chose.
		this.ctrlTop.TermCommand();
		this.SetNextStatus(this.nextNextStatus);
	}

	//アイテム：ロード
	private void StatusFuncLoadItemList()
	{
		// Load is called on each entry, but window creation is guarded in the next state.
		this.itemListWindow.Load();
		this.SetNextStatus(eRecordOfBattleUIStatus.CreateItemList);
	}

	//アイテム：生成
	private void StatusFuncCreateItemList()
	{   //ロード待ち
		// Waits here until the item list window finishes loading.
		if (!this.itemListWindow.IsLoaded) return;

		// The window is kept between visits and destroyed only on close, so it is created only
		// once.
		if (!this.itemListWindow.IsCreateWindow)
			this.itemListWindow.CreateStart();
		this.SetNextStatus(eRecordOfBattleUIStatus.InitItemList);
	}

	//アイテム：初期化
	private void StatusFuncInitItemList()
	{
		// The top window closes as the item list opens; the top screen is reopened when the flow
		// goes back through InitTop.
		this.itemListWindow.Init();
		this.topWindow.Close();
		this.itemListWindow.Open();
		this.ctrlItemList.InitCommand();
		this.SetNextStatus(eRecordOfBattleUIStatus.UpdateItemList);
	}

	//アイテム：更新
	private void StatusFuncUpdateItemList()
	{
		// Same pattern as the top screen: any value other than None passes through TermItemList to
		// that state.
		this.nextNextStatus = this.ctrlItemList.UpdateCommand();
		if (this.nextNextStatus != eRecordOfBattleUIStatus.None)
		{
			this.SetNextStatus(eRecordOfBattleUIStatus.TermItemList);
		}
	}

	//アイテム：破棄
	private void StatusFuncTermItemList()
	{
		// The item controller's TermCommand runs before the jump to the saved target.
		this.ctrlItemList.TermCommand();
		this.SetNextStatus(this.nextNextStatus);
	}

	//モンスター：ロード
	private void StatusFuncLoadMonsterList()
	{
		// All five monster screen windows start loading together.
		this.monsterListWindow.Load();
		this.habitatListWindow.Load();
		this.lineageListWindow.Load();
		this.monsterListTopWindow.Load();
		this.monsterDetailWindow.Load();
		// CreateMonsterList polls until all five loads have finished.
		this.SetNextStatus(eRecordOfBattleUIStatus.CreateMonsterList);
	}

	//モンスター：生成
	private void StatusFuncCreateMonsterList()
	{   //ロード待ち
		// Creation starts only after every one of the five windows has loaded.
		if (!this.monsterListWindow.IsLoaded) return;
		if (!this.habitatListWindow.IsLoaded) return;
		if (!this.lineageListWindow.IsLoaded) return;
		if (!this.monsterListTopWindow.IsLoaded) return;
		if (!this.monsterDetailWindow.IsLoaded) return;

		// Each window is created only once per screen lifetime, as with the item list.
		if (!this.monsterListWindow.IsCreateWindow)
			this.monsterListWindow.CreateStart();
		if (!this.habitatListWindow.IsCreateWindow)
			this.habitatListWindow.CreateStart();
		if (!this.lineageListWindow.IsCreateWindow)
			this.lineageListWindow.CreateStart();
		if (!this.monsterListTopWindow.IsCreateWindow)
			this.monsterListTopWindow.CreateStart();
		if (!this.monsterDetailWindow.IsCreateWindow)
			this.monsterDetailWindow.CreateStart();
		// InitMonsterList then waits until all five windows report that creation has finished.
		this.SetNextStatus(eRecordOfBattleUIStatus.InitMonsterList);
	}

	//モンスター：初期化
	private void StatusFuncInitMonsterList()
	{   //生成待ち
		// CreateStart may not finish in the same frame, so initialization also waits on
		// IsCreateWindow for all five.
		if (!this.monsterListWindow.IsCreateWindow) return;
		if (!this.habitatListWindow.IsCreateWindow) return;
		if (!this.lineageListWindow.IsCreateWindow) return;
		if (!this.monsterListTopWindow.IsCreateWindow) return;
		if (!this.monsterDetailWindow.IsCreateWindow) return;

		this.monsterListWindow.Init();
		this.habitatListWindow.Init();
		this.lineageListWindow.Init();
		this.monsterListTopWindow.Init();
		this.monsterDetailWindow.Init();
		this.topWindow.Close();
		// Only the monster list top window is opened here; the other four are left to the monster
		// list controller.
		this.monsterListTopWindow.Open();
		this.ctrlMonsterList.InitCommand();
		this.SetNextStatus(eRecordOfBattleUIStatus.UpdateMonsterList);
	}

	//モンスター：更新
	private void StatusFuncUpdateMonsterList()
	{
		// A target other than None goes through TermMonsterList.
		this.nextNextStatus = this.ctrlMonsterList.UpdateCommand();
		if (this.nextNextStatus != eRecordOfBattleUIStatus.None)
			this.SetNextStatus(eRecordOfBattleUIStatus.TermMonsterList);
	}

	//モンスター：破棄
	private void StatusFuncTermMonsterList()
	{
		// The monster controller's TermCommand runs before the jump to the saved target.
		this.ctrlMonsterList.TermCommand();
		this.SetNextStatus(this.nextNextStatus);

	}


	//レシピ：ロード
	private void StatusFuncLoadRecipeNote()
	{
		// Applies the alchemy pot's look before its assets start loading.
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		alchemyPotCommon.SetVisualAlchemyPot(this.alchemyPot);

		// The recipe window and the six alchemy pot parts start loading.
		this.recipeNoteWindow.Load();
		this.alchemyPot.Load();
		this.alchemyPotItem.Load();
		this.openSteam.Load();
		this.rapSteam.Load();
		this.backGround.Load();
		this.alchemyPot3dCamera.Load();
		// Loading continues while the field fades out: FadeOutStartField, FadeOutStepField,
		// FadeOutEndField, then CreateRecipeNote.
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutStartField);
	}

	//レシピ：生成
	private void StatusFuncCreateRecipeNote()
	{   //ロード待ち
		// All seven recipe parts must have loaded before any of them is created.
		if (!this.recipeNoteWindow.IsLoaded) return;
		if (!this.alchemyPot.IsLoaded) return;
		if (!this.alchemyPotItem.IsLoaded) return;
		if (!this.openSteam.IsLoaded) return;
		if (!this.rapSteam.IsLoaded) return;
		if (!this.backGround.IsLoaded) return;
		if (!this.alchemyPot3dCamera.IsLoaded) return;

		// Creation is guarded so a second visit to the recipe note does not create parts again.
		if (!this.recipeNoteWindow.IsCreateWindow)
			this.recipeNoteWindow.CreateStart();
		if (!this.alchemyPot.IsCreateWindow)
			this.alchemyPot.CreateStart();
		if (!this.alchemyPotItem.IsCreateWindow)
			this.alchemyPotItem.CreateStart();
		if (!this.openSteam.IsCreateWindow)
			this.openSteam.CreateStart();
		if (!this.rapSteam.IsCreateWindow)
			this.rapSteam.CreateStart();
		if (!this.backGround.IsCreateWindow)
			this.backGround.CreateStart();
		if (!this.alchemyPot3dCamera.IsCreateWindow)
			this.alchemyPot3dCamera.CreateStart();
		// InitRecipeNote waits until all seven parts report that creation has finished.
		this.SetNextStatus(eRecordOfBattleUIStatus.InitRecipeNote);
	}

	//レシピ：初期化
	private void StatusFuncInitRecipeNote()
	{   //生成待ち
		// Waits until creation has finished for all seven parts.
		if (!this.recipeNoteWindow.IsCreateWindow) return;
		if (!this.alchemyPot.IsCreateWindow) return;
		if (!this.alchemyPotItem.IsCreateWindow) return;
		if (!this.openSteam.IsCreateWindow) return;
		if (!this.rapSteam.IsCreateWindow) return;
		if (!this.backGround.IsCreateWindow) return;
		if (!this.alchemyPot3dCamera.IsCreateWindow) return;

		//初期化前の初動では必要なかったが、再度来たときに位置をもどす
		this.recipeNoteWindow.MoveWindowImmediate(true);
		// The recipe window, pot, both steam effects, pot item and pot camera are initialized; the
		// background gets no Init here.
		this.recipeNoteWindow.Init();
		this.alchemyPot.Init();
		this.openSteam.Init();
		this.rapSteam.Init();
		this.alchemyPotItem.Init();
		this.alchemyPot3dCamera.Init();
		this.topWindow.Close();
		// The pot camera, pot and background are turned on only now and turned off again in
		// TermRecipeNote.
		this.alchemyPot3dCamera.SetActive(true);
		this.alchemyPot.SetActivity(true);
		this.backGround.SetActivity(true);  //背景を見えるようにする
		// The recipe controller is told it was opened from the battle record before its
		// InitCommand runs.
		this.ctrlRecipeNote.SetEntrance(RecipeEntrance.RecordOfBattle);
		this.ctrlRecipeNote.InitCommand();
		// UpdateRecipeNote is reached only after the pot fade-in finishes and input is unlocked.
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInStartRecipeNote);    //完了待ち
	}

	//レシピ：更新
	private void StatusFuncUpdateRecipeNote()
	{
		// This local shadows the field and holds the recipe controller's own status type, which is
		// mapped before being stored.
		eAlchemyPotUIStatus nextNextStatus = this.ctrlRecipeNote.UpdateCommand();
		if (nextNextStatus != eAlchemyPotUIStatus.None)
		{//他のステータスへ
			// Example: a recipe Close becomes Close with the exit set to Field; InitTop becomes
			// InitTop; other values become None.
			this.nextNextStatus = this.GetNextStatusFromRecipeStatus(nextNextStatus);
			this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutStartRecipeNote);  //完了待ち
		}
	}

	//レシピ：破棄
	private void StatusFuncTermRecipeNote()
	{
		// After the pot fade-out the top window is reopened and the pot parts are hidden before
		// the field fades back in.
		this.topWindow.Open();
		this.alchemyPot3dCamera.SetActive(false);
		this.alchemyPot.SetActivity(false);
		this.backGround.SetActivity(false);  //背景を見えなくする
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInStartField);    //完了待ち
	}

	//閉じる処理
	private void StatusFuncClose()
	{   //閉じる処理：開始指示
		// Background sync is turned back on and tied to the top window so the background moves
		// with it while closing.
		BackGroundUI.MoveSyncFlg = true;
		BackGroundUI.BackGroundUITransformSync = this.topWindow.windowPrefabTag.gameObject.transform;
		BackGroundUI.MoveSync();

		// The back/close button moves away together with the windows.
		this.backCloseBtn.MoveWindow(false);
		this.topWindow.Close();
		// Only windows that were created are closed; screens never visited are skipped.
		if (this.itemListWindow.IsCreateWindow) this.itemListWindow.Close();
		if (this.monsterListWindow.IsCreateWindow) this.monsterListWindow.Close();
		if (this.habitatListWindow.IsCreateWindow) this.habitatListWindow.Close();
		if (this.lineageListWindow.IsCreateWindow) this.lineageListWindow.Close();
		if (this.monsterListTopWindow.IsCreateWindow) this.monsterListTopWindow.Close();
		if (this.monsterDetailWindow.IsCreateWindow) this.monsterDetailWindow.Close();
		// The recipe window is moved off at once before Close, as it is in the field fade-in.
		if (this.recipeNoteWindow.IsCreateWindow)
		{
			this.recipeNoteWindow.MoveWindowImmediate(false);
			this.recipeNoteWindow.Close();
		}
		// Destroy waits for all closing movement to finish.
		this.SetNextStatus(eRecordOfBattleUIStatus.Destroy);
	}

	//閉じる処理
	private void StatusFuncDestroy()
	{   //閉じる処理：完了待ち
		// Returns each frame while any of the eight windows is still moving.
		if (this.topWindow.IsMove) return;
		if (this.itemListWindow.IsMove) return;
		if (this.monsterListWindow.IsMove) return;
		if (this.habitatListWindow.IsMove) return;
		if (this.lineageListWindow.IsMove) return;
		if (this.monsterListTopWindow.IsMove) return;
		if (this.monsterDetailWindow.IsMove) return;
		if (this.recipeNoteWindow.IsMove) return;

		// All fifteen scene parts are destroyed once movement has stopped.
		this.alchemyPot3dCamera.Destroy();
		this.recordOfBattle3dCamera.Destroy();
		this.backGround.Destroy();
		this.alchemyPot.Destroy();
		this.alchemyPotItem.Destroy();
		this.openSteam.Destroy();
		this.rapSteam.Destroy();
		this.topWindow.Destroy();
		this.itemListWindow.Destroy();
		this.monsterListWindow.Destroy();
		this.habitatListWindow.Destroy();
		this.lineageListWindow.Destroy();
		this.monsterListTopWindow.Destroy();
		this.monsterDetailWindow.Destroy();
		this.recipeNoteWindow.Destroy();

		while (this.alchemyPot3dCamera.IsCreateWindow) ;
		while (this.recordOfBattle3dCamera.IsCreateWindow) ;
		while (this.backGround.IsCreateWindow) ;
		while (this.alchemyPot.IsCreateWindow) ;
		while (this.alchemyPotItem.IsCreateWindow) ;
		while (this.openSteam.IsCreateWindow) ;
		while (this.rapSteam.IsCreateWindow) ;
		while (this.topWindow.IsCreateWindow) ;
		while (this.itemListWindow.IsCreateWindow) ;
		while (this.monsterListWindow.IsCreateWindow) ;
		while (this.habitatListWindow.IsCreateWindow) ;
		while (this.lineageListWindow.IsCreateWindow) ;
		while (this.monsterListTopWindow.IsCreateWindow) ;
		while (this.monsterDetailWindow.IsCreateWindow) ;
		while (this.recipeNoteWindow.IsCreateWindow) ;

		// Term runs on the next update, after everything has been destroyed.
		this.SetNextStatus(eRecordOfBattleUIStatus.Term);
	}

	//終了
	private void StatusFuncTerm()
	{   //終了処理
		// The background is ended and the menu is marked as ended before leaving.
		BackGroundUI.DispEnd();
		FieldGUIMenu.IsEndMenu = true;

		//メニューを終了させ、戻り先へ戻る
		if (recordOfBattlePotUIExit == RecordOfBattleUIExit.FieldTopMenu)
		{   //CommonTitleBarの表示をオンにする
			// Returning to the field top menu turns the title bar back on, reversing
			// StatusFuncInitTop.
			CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
			FieldRecordOfBattle.Get().BackToMenu();
		}
		else if (recordOfBattlePotUIExit == RecordOfBattleUIExit.Field)
		{   //フィールドに戻る
			// A recipe-note Close sets this exit, so that path goes back to the field.
			FieldRecordOfBattle.Get().CloseToField();
		}
		// For any other exit value, neither return call is made, but this object is still
		// destroyed.
		NGUITools.Destroy(this.gameObject);
	}


	/// <summary>
	/// Static, so the exit choice outlives this instance and can be set before the screen opens;
	/// StatusFuncTerm reads it.
	/// </summary>
	public static void SetRecordOfBattleUIExit(RecordOfBattleUIExit exit)
	{
		recordOfBattlePotUIExit = exit;
	}

	/// <summary>
	/// Maps the recipe controller's result to a state of this screen, and sets the exit to Field
	/// only for Close.
	/// </summary>
	private eRecordOfBattleUIStatus GetNextStatusFromRecipeStatus(eAlchemyPotUIStatus status)
	{
		switch (status)
		{
			case eAlchemyPotUIStatus.Close:
				SetRecordOfBattleUIExit(RecordOfBattleUIExit.Field);      //もとにもどる
				return eRecordOfBattleUIStatus.Close;
			case eAlchemyPotUIStatus.InitTop:
				return eRecordOfBattleUIStatus.InitTop;
			default:
				return eRecordOfBattleUIStatus.None;
		}

	}

	/// <summary>
	/// Finds a child by path below root, logs before and after the search, and asserts the result
	/// is not null.
	/// </summary>
	public static void FindObject(ref GameObject obj, Transform root, string path)
	{
		Debug.Log("Search of " + path + " is started.");
		obj = root.Find(path).gameObject;
		Debug.Assert(obj != null);
		Debug.Log("Search of " + path + " is success.");
	}

	/// <summary>
	/// Input is locked under this object's string name and unlocked with the same name in
	/// FadeInEndRecipeNote.
	/// </summary>
	private void StatusFuncFadeOutStartField()
	{
		UICamera.LockInput(ToString());

		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// The sound ID is copied into a local and passed by ref, so any change made by
		// FadeOutField reaches only the local copy and not AlchemyPotUI.SndId.
		SND_ID sndId = AlchemyPotUI.SndId;
		alchemyPotCommon.FadeOutField(ref sndId);
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutStepField);    //完了待ち
	}
	private void StatusFuncFadeOutStepField()
	{
		// FadeStep is polled every frame until it returns true.
		if (!mloop.GetMainScene().FadeStep()) return;

		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// The stream is stopped only after the field fade-out has finished.
		alchemyPotCommon.StopStream();
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutEndField);    //完了待ち
	}
	private void StatusFuncFadeOutEndField()
	{
		// From here the recipe parts, already loading, go on to the create step.
		this.SetNextStatus(eRecordOfBattleUIStatus.CreateRecipeNote);
	}

	//フェードイン（錬金釜）
	private void StatusFuncFadeInStartRecipeNote()
	{
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// The alchemy pot scene fades in after all its parts have been initialized and activated.
		alchemyPotCommon.FadeInAlchemyPot();
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInStepRecipeNote);    //完了待ち
	}

	private void StatusFuncFadeInStepRecipeNote()
	{   //完了待ち
		// FadeStep is polled until the pot fade-in finishes.
		if (!mloop.GetMainScene().FadeStep()) return;
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInEndRecipeNote);
	}

	private void StatusFuncFadeInEndRecipeNote()
	{   //次に行くステータスを設定
		this.SetNextStatus(eRecordOfBattleUIStatus.UpdateRecipeNote);

		// Input locked at the field fade-out is released only once the pot is fully shown.
		UICamera.UnlockInput(ToString());
	}

	//フェードアウト（錬金釜）
	private void StatusFuncFadeOutStartRecipeNote()
	{
		// Input is locked again for the exit fade and released in FadeInEndField.
		UICamera.LockInput(ToString());

		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		alchemyPotCommon.FadeOutAlchemyPot();
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutStepRecipeNote);    //完了待ち
	}

	private void StatusFuncFadeOutStepRecipeNote()
	{
		// FadeStep is polled until the pot fade-out finishes.
		if (!mloop.GetMainScene().FadeStep()) return;
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeOutEndRecipeNote);
	}

	private void StatusFuncFadeOutEndRecipeNote()
	{   //次に行くステータスを設定(初動の状態に戻る）
		// TermRecipeNote switches the scene back to the top window before the field fades in.
		this.SetNextStatus(eRecordOfBattleUIStatus.TermRecipeNote);
	}

	private void StatusFuncFadeInStartField()
	{   //フェードイン（フィールド背景, 音)
		AlchemyPotCommon alchemyPotCommon = new AlchemyPotCommon();
		// The field background and sound fade back in.
		alchemyPotCommon.FadeInField();

		// The recipe window is moved off at once if it exists.
		if (this.recipeNoteWindow.IsCreateWindow) recipeNoteWindow.MoveWindowImmediate(false);
		// For Close, the top window and button are hidden at once and the background is ended so
		// nothing shows during the fade before StatusFuncClose runs.
		if (this.nextNextStatus == eRecordOfBattleUIStatus.Close)
		{   //フェード中は閉じるボタンを見えなくする。UpdateRecipeNote()の下記イベントではFadeInの前にステータスが切り替わっているのでココで行う
			topWindow.MoveWindowImmediate(false);
			backCloseBtn.MoveWindowImmediate(false);
			BackGroundUI.DispEnd();
		}
		else if (this.nextNextStatus == eRecordOfBattleUIStatus.InitTop)
		{
			// For InitTop, the top window is put back into place at once.
			topWindow.MoveWindowImmediate(true);
		}

		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInStepField);    //完了待ち
	}

	private void StatusFuncFadeInStepField()
	{   //完了待ち
		// FadeStep is polled until the field fade-in finishes.
		if (!mloop.GetMainScene().FadeStep()) return;
		this.SetNextStatus(eRecordOfBattleUIStatus.FadeInEndField);
	}

	private void StatusFuncFadeInEndField()
	{
		// The saved target from the recipe note, for example Close or InitTop, is applied at last,
		// and input is unlocked.
		this.SetNextStatus(this.nextNextStatus);

		UICamera.UnlockInput(ToString());
	}
}
