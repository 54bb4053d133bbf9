/*
 * Runs the casino coin shop screen as a status flow on top of StateFlowBaseTemplate. It loads and
 * creates the money, close-button and calculator windows, then shows the intro. It hands the
 * purchase itself to CtrlCoinColculator, which shares this object's windows and message arrays,
 * and it tears everything down again at the end. From Init the flow runs Load, Create and
 * InitBegin. If the player is below the coin cap, it goes through the Begin and Buy statuses; at
 * the cap it shows MsgFull instead. It then closes, destroys and terminates. The physical-button
 * interface pushed at Init is popped at Term, and the field GUI hidden at Start is restored there.
 */
using System.Collections.Generic;

/// <summary>
/// カジノコインUI.
/// </summary>
public class iCoinUI : StateFlowBaseTemplate <iCoinUI, eCoinUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// コイン価格定義.
	/// </summary>
	public const int COIN_PRICE = 20;

	/// <summary>
	/// メッセージ№.
	/// </summary>
	public enum eMES_NO
	{
		/// <summary>
		/// はじめのメッセージ.
		/// </summary>
		INTRO = 0,
		/// <summary>
		/// コインの何枚ですか.
		/// </summary>
		HOW_MANY = 1,
		/// <summary>
		/// ありがとうございました.
		/// </summary>
		BYE_CANCEL = 2,
		/// <summary>
		/// コインを購入する.
		/// </summary>
		BYE_BUY = 5,
		/// <summary>
		/// コイン購入確認.
		/// </summary>
		BUY_CONFIRM = 10,
		/// <summary>
		/// 立ち去る[コイン満タン].
		/// </summary>
		BYE_FULL_COIN = 14,
		/// <summary>
		/// 購入制限はじめのメッセージ.
		/// </summary>
		BUY_CONFIRM_LIMIT = 20,
	}

	#region variable

    /// <summary>
    /// クローズボタン.
    /// </summary>
    public iCloseBtnWindow closeBtn;

    /// <summary>
    /// マネーウィンドウ.
    /// </summary>
    public iMoneyWindow moneyWindow;

    /// <summary>
    /// 電卓ウィンドウ.
    /// </summary>
    public iCoinColculatorWindow colculatorWindow;

	/// <summary>
	/// メッセージ番号.
	/// </summary>
	public int[] mMsgNo;

	/// <summary>
	/// メッセージ番号リスト.
	/// </summary>
	public List<int> mMsgNoList;

	/// <summary>
	/// コイン計算機.
	/// </summary>
	private CtrlCoinColculator ctrlColculator;
	#endregion

	#region Unity funcs
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
    {
        // The controller receives this object so it can reach closeBtn, moneyWindow,
        // colculatorWindow and the message fields.
        this.InitInstance(this);
		this.ctrlColculator = new CtrlCoinColculator(this);
    }
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        // The flow always begins at Init.
        this.currentStatus = eCoinUIStatus.Init;
        this.updateStatus = true;

        // All field GUI is hidden while the shop is open and is restored in CoinUIStatusTerm.
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
        TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	}
    
	/// <summary>
	/// Gets the coin string.
	/// </summary>
	/// <returns>The coin string.</returns>
	public string GetCoinStr()
	{
		return dq_main.SaveData.CasinoData.Coin.ToString();
	}
	#endregion


    #region Status Update
    /// <summary>
    /// ステータスの更新.
    /// </summary>
    protected override void UpdateStatus()
    {
        switch (this.currentStatus)
        {
            case eCoinUIStatus.Init:
                this.CoinUIStatusInit();
                break;
            case eCoinUIStatus.Load:
                this.CoinUIStatusLoad();
                break;
            case eCoinUIStatus.Create:
                this.CoinUIStatusCreate();
                break;
            case eCoinUIStatus.InitBegin:
                this.CoinUIStatusInitBegin();
                break;
            case eCoinUIStatus.UpdateBegin:
                this.CoinUIStatusUpdateBegin();
                break;
            case eCoinUIStatus.TermBegin:
                this.CoinUIStatusTermBegin();
                break;
            case eCoinUIStatus.InitBuy:
                this.CoinUIStatusInitBuy();
                break;
            case eCoinUIStatus.UpdateBuy:
                this.CoinUIStatusUpdateBuy();
                break;
            case eCoinUIStatus.TermBuy:
                this.CoinUIStatusTermBuy();
                break;
			case eCoinUIStatus.MsgFull:
				this.CoinUIStatusMsgFull();
				break;
            case eCoinUIStatus.Close:
                this.CoinUIStatusClose();
                break;
            case eCoinUIStatus.Destroy:
                this.CoinUIStatusDestroy();
                break;
            case eCoinUIStatus.Term:
                this.CoinUIStatusTerm();
                break;
        }

        // Runs after the handler for every status.
        this.ChangeNextStatus();
    }

    /// <summary>
    /// ステータス更新の初期化.
    /// </summary>
    private void CoinUIStatusInit()
    {
		// Pushed onto UICamera's interface stack here and popped in CoinUIStatusTerm.
		this.InitPhysicalButtonManager();
		UnityEngine.Camera _camera = App.cameraManager.GetActiveUnityCamera();
		// Capture is enabled on the active camera and disabled again in CoinUIStatusTerm.
		App.captureNGUI.Enable(_camera, false);
		this.SetNextStatus(eCoinUIStatus.Load);
	}

    /// <summary>
    /// ロード処理.
    /// </summary>
    private void CoinUIStatusLoad()
    {
        // Only starts loading; CoinUIStatusCreate waits for the results.
        this.moneyWindow.Load();
        this.closeBtn.Load();
        this.colculatorWindow.Load();
        this.SetNextStatus(eCoinUIStatus.Create);
    }

    /// <summary>
    /// 生成処理.
    /// </summary>
    private void CoinUIStatusCreate()
    {
        // The status stays Create until all three windows report IsLoaded, so this is retried on
        // each update.
        if (!this.moneyWindow.IsLoaded)
            return;
        if (!this.closeBtn.IsLoaded)
            return;
        if (!this.colculatorWindow.IsLoaded)
            return;

        this.moneyWindow.CreateStart();
        this.closeBtn.CreateStart();
        this.colculatorWindow.CreateStart();
        // Blocks within this update until each window reports that its window is created.
        while (!this.moneyWindow.IsCreateWindow)
        {
        }
        while (!this.closeBtn.IsCreateWindow)
        {
        }
        while (!this.colculatorWindow.IsCreateWindow)
        {
        }
        this.SetNextStatus(eCoinUIStatus.InitBegin);
    }

    /// <summary>
    /// Begin画面初期化.
    /// </summary>
    private void CoinUIStatusInitBegin()
    {
        this.moneyWindow.Open(0);
        // The money shown is refreshed explicitly by the controller after a purchase.
        this.moneyWindow.SetAutoFlg(false);

		//メッセージ１
		this.mMsgNoList.Clear();
		// The list is reset so that the controller's StatusInit can append its message after this
		// intro message.
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add( 12000 );
		// Tag item 0 is set to the name of the first character in the party order.
		MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID( dq_main.SaveData.UserData.GetPartyOrder(0) ) );

		//選択可能状態
		if (dq_main.SaveData.CasinoData.Coin < 99999999)
		{
			this.SetNextStatus(eCoinUIStatus.UpdateBegin);
		}
		//選択不能状態
		else
		{
			//コインがいっぱいです
			this.mMsgNoList.Add( 12014 );
			this.mMsgNo = this.mMsgNoList.ToArray();
			this.SetNextStatus(eCoinUIStatus.MsgFull);
		}
    }

    /// <summary>
    /// Begin画面更新.
    /// </summary>
    private void CoinUIStatusUpdateBegin()
    {
        // The Begin statuses do no work and pass through, one per update, to InitBuy.
        this.SetNextStatus(eCoinUIStatus.TermBegin);
    }

    /// <summary>
    /// Begin画面終了処理.
    /// </summary>
    private void CoinUIStatusTermBegin()
    {
        this.SetNextStatus(eCoinUIStatus.InitBuy);
    }

    /// <summary>
    /// Buy画面初期化.
    /// </summary>
    private void CoinUIStatusInitBuy()
    {
		// The controller is reset to its Init status each time the Buy stage starts.
		this.ctrlColculator.Init();
        this.SetNextStatus(eCoinUIStatus.UpdateBuy);
    }

    /// <summary>
    /// Buy画面更新.
    /// </summary>
    private void CoinUIStatusUpdateBuy()
    {
        // Update returns true only once the controller has reached its Term status.
        if (this.ctrlColculator.Update())
        {
            this.SetNextStatus(eCoinUIStatus.TermBuy);
        }
    }

    /// <summary>
    /// Buy画面終了.
    /// </summary>
    private void CoinUIStatusTermBuy()
    {
        this.SetNextStatus(eCoinUIStatus.Close);
    }

	/// <summary>
	/// メッセージフル.
	/// </summary>
	private void CoinUIStatusMsgFull()
	{
		// Polled on each update until the message box reports completion.
		if (MessageWindowUtility.MessageBox(mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.SetNextStatus(eCoinUIStatus.Close);
		}
	}

    /// <summary>
    /// 閉じる処理.
    /// </summary>
    private void CoinUIStatusClose()
    {
        // The calculator window has already been closed by the controller; its Destroy in the next
        // status waits on its IsMove as well.
        this.moneyWindow.Close(0);
        this.closeBtn.Close(0);
        MessageWindowUtility.Close(true);
        this.SetNextStatus(eCoinUIStatus.Destroy);
    }

    /// <summary>
    /// 終了（構築物削除）.
    /// </summary>
    private void CoinUIStatusDestroy()
    {
        // Destruction waits until none of the three windows is still moving, so this status is
        // retried on each update.
        if (this.closeBtn.IsMove)
            return;
        if (this.moneyWindow.IsMove)
            return;
        if (this.colculatorWindow.IsMove)
            return;
        this.closeBtn.Destroy();
        this.moneyWindow.Destroy();
        this.colculatorWindow.Destroy();
        // Blocks within this update until each window reports that its window is gone.
        while (this.closeBtn.IsCreateWindow)
        {
        }
        while (this.moneyWindow.IsCreateWindow)
        {
        }
        while (this.colculatorWindow.IsCreateWindow)
        {
        }
        this.SetNextStatus(eCoinUIStatus.Term);
    }

    /// <summary>
    /// 終了処理.
    /// </summary>
    private void CoinUIStatusTerm()
    {
        // Undoes the HideAll request from Start, then hides the talk GUI.
        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);

        // The remaining cleanup still runs in this call after the destroy request.
        NGUITools.Destroy(this.gameObject);
        
        // キャプチャの終了処理
        App.captureNGUI.Disable();
        
        //会話の終了
        TalkMsgManager.Exit();
		
		this.TermPhysicalButtonManager();
	}
    #endregion

    #region コントロールキーインターフェース
	
    /// <summary>
    /// 物理バックボタン押下.
    /// </summary>
    public void OnClickPhysicalBackButton()
    {
        // Only logs; the back button triggers no action here.
        UIDebug.Log("Press Physical BackButton.");
    }
    
    /// <summary>
    /// ウィンドウ終了の可否.
    /// </summary>
    /// <returns>The open quit dialog.</returns>
    public bool CanOpenQuitDialog()
    {
        bool _can = true;

        //クローズボタンウィンドウ表示したら非表示になるまで除外
        if (this.closeBtn.IsOpen || this.closeBtn.IsMove)
        {
            return false;
        }

        // コイン購入
        if( this.currentStatus == eCoinUIStatus.UpdateBuy )
        {
            // 購入ステータスが任意のステータスに成っていない場合
            if( this.ctrlColculator.CanOpenQuitDialog() == false )
            {
                return false;
            }
        }

        //ウィンドウ終了中以外ならば
        if( this.currentStatus >= eCoinUIStatus.Destroy )
        {
            return false;
        }
        
        return _can;
    }
    
	/// <summary>
	/// 物理キー初期化.
	/// </summary>
	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	}
	
	/// <summary>
	/// 物理キー後始末.
	/// </summary>
	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}
    #endregion
}
