/// <summary>
/// Acts as the battle screen's singleton hub, reached through the static Get. Awake builds the
/// BattleMenuProcess from the enemy select manager and hands it the party input setup; Update
/// forwards each frame to the process to refresh shown monsters. A physical back press goes to
/// PressBack when the command menu offers back, otherwise to PressClose when the after-battle
/// screen has a close button. The quit dialog is refused in either of those cases.
/// </summary>
public class BattleGUIMenu : StateMenu
{
	/// <summary> スキルポイント上げ下げのデバッグ有効化 </summary>
	public bool enableDebugSkillPointDebug;

	/// <summary>
	/// Set by the first instance only; a later one logs an error and leaves the first in place.
	/// </summary>
	private static BattleGUIMenu instance = null;

	/// <summary> 戦闘UI 処理クラス </summary>
	public BattleMenuProcess Process { get; private set; }

	/// <summary> 敵選択関連クラスを取得 </summary>
	public EnemySelectManager EnemySelectMngr { get { return enemySelectManager; } }

	private bool enableUpdateGUI;       // 毎フレーム呼ぶ更新を有効式にするか
	public EnemySelectManager enemySelectManager;		// 戦闘画面で使う敵選択用の機能
	private bool setPhysicalButtonManager;

	/// <summary>
	/// インスタンスの初期化
	/// </summary>
	private void InitInstance()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			UnityEngine.Debug.LogError("Instance is Exist.");
		}
	}

	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns>インスタンス</returns>
	public static BattleGUIMenu Get()
	{
		return instance;
	}

	void OnDestroy()
	{
		TalkMsgManager.Exit();

		Process = null;
		enemySelectManager = null;
		// Clearing the static reference makes Get return null after this object is destroyed.
		instance = null;
	}

	void Awake()
    {
		// Must come before InitPlayerPartyInput, which forwards to Process.
		Process = new BattleMenuProcess( enemySelectManager );

		InitInstance();
        InitFlowParam();
		setPhysicalButtonManager = false;

		InitPlayerPartyInput();
    }

	void Start()
	{
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
		BattleMonsterName.Get().StartMenu();
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		Process.UpdateShowMonster();
	}

	/// <summary>
	/// 端末の物理的な戻るボタンが押された時
	/// </summary>
	public override void OnClickPhysicalBackButton()
	{
		BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
		AfterBattle afterBattle = AfterBattle.Get();

		// The command menu's back takes priority; the after-battle close button is checked only
		// when no back is available.
		if (cmd != null && cmd.IsThereBackOrBackClose())
		{
			base.OnClickPhysicalBackButton();
			PressBack();	// Battle_SET_BUTTONの「Sprite_Battle_Back_Button_Set」に設定されているスクリプト
		}
		else if (afterBattle != null && afterBattle.IsThereCloseButton())
		{
			base.OnClickPhysicalBackButton();
			PressClose();	// Battle_SET_BUTTONの「Sprite_ResultOki」に設定されているスクリプト
		}
		// backもcloseも無い場合は扱わない
	}
	
	/// <summary>
	/// 終了ダイアログを開ける状態か
	/// </summary>
	/// <returns>true：終了ダイアログを開ける</returns>
	public override bool CanOpenQuitDialog()
	{
		// Mirrors OnClickPhysicalBackButton: whenever either handler would take the back press,
		// the quit dialog is refused.
		bool ret = true;

		BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
		AfterBattle afterBattle = AfterBattle.Get();
		
		if (cmd != null && cmd.IsThereBackOrBackClose())
		{
			ret = false;
		}
		if (afterBattle != null && afterBattle.IsThereCloseButton())
		{
			ret = false;
		}
		UIDebug.Log("CanOpenQuitDialog:" + ret);
		return ret;
	}

	#region 入力用クラスの共通部分

	/// <summary>
	/// プレイヤーパーティの入力初期化
	/// </summary>
	private void InitPlayerPartyInput()
	{
		Process.InitPlayerPartyInput();
	}

	/// <summary>
	/// 毎フレーム更新するかを設定
	/// </summary>
	/// <param name="sw">true=更新する</param>
	public void EnableUpdateGUI(bool sw)
	{
		enableUpdateGUI = sw;
	}

	/// <summary>
	/// 毎フレーム更新するかを取得
	/// </summary>
	/// <returns>true=更新する</returns>
	public bool GetEnableUpdateGUI()
	{
		return enableUpdateGUI;
	}

	/// <summary>
	/// 戦闘コマンドメニュー画面に戻す設定をする
	/// </summary>
	public void SetNextTurn()
	{
		BattleTopMenu_V2.Get().SetNextTurn();
		Process.SetNextTurn();
	}

	/// <summary>
	/// UIPOPインターフェース機能を登録
	/// </summary>
	public void InitPhysicalButtonManager()
	{
		// The flag keeps PushInterface and PopInterface paired, so repeated calls push or pop this
		// menu only once.
		if (setPhysicalButtonManager == false)
		{
			UICamera.PushInterface(this);
			setPhysicalButtonManager = true;
		}
	}

	/// <summary>
	/// UIPOPインターフェース機能を解除
	/// </summary>
	public void TermPhysicalButtonManager()
	{
		if (setPhysicalButtonManager == true)
		{
			UICamera.PopInterface(this);
			setPhysicalButtonManager = false;
		}
	}

	#endregion
}
