using UnityEngine; 

/// <summary>
/// セレクタ用メッセージコントロール
/// </summary>
public class SelectorMessageControl : IMessageControl { 
	/// <summary>
	/// セレクタ種別
	/// </summary>
	public enum SelectorType{
		Button2,
		Invalid
	}
	private CMessage _owner;
	private IMessageControl _beforeCtrl;
	private SelectorType _type = SelectorType.Invalid;

	/// <summary>
	/// 構築子
	/// </summary>
	public SelectorMessageControl( SelectorType type, IMessageControl beforeCtrl){
		// Only the previous control gets checked; Close hands ownership back to it, so a null here
		// would leave the owner with no control after the selector closes.
		Debug.Assert( beforeCtrl != null);
		// Assigning through the property restyles the shared message window as soon as the
		// selector is built, because the field starts at Invalid and Button2 always differs from
		// it.
		Type = type;
		_beforeCtrl = beforeCtrl;
	}

	/// <summary>
	/// セレクタ種別
	/// </summary>
	public SelectorType Type {
		get{
			return _type;
		}
		private set{
			if( _type != value){
				switch( value){
				case SelectorType.Button2:
					// The selector draws nothing itself and shows its two choices by switching the
					// one shared window to the two-choice style.
					GetMessageWindow().WindowStyle = MessageWindow.Style.MessageWithSelect2;
					break;
				default:
					// Only Button2 maps to a window style; Invalid or any new enum value lands
					// here and is still stored afterwards.
					Debug.Assert( false);
					break;
				}
				_type = value;
			}
		}
	}

	/// <summary>
	/// メッセージウィンドウの取得
	/// </summary>
	private MessageWindow GetMessageWindow(){
		// The window controller is a shared singleton, so several of the members below read and
		// write state that other message controls also see.
		MessageWindowControl manager = MessageWindowManager.Instance.Controller;
		Debug.Assert( manager != null);
		MessageWindow window = manager.WindowControl;
		Debug.Assert( window != null);
		return window;
	}

    #region IMessageControl実装
    /// <summary>
    /// 所属有限状態機械
    /// </summary>
    public CMessage Owner
	{
		get{
			return _owner;
		}
		set{
			if( _owner != value){
				_owner = value;
				// Setting the owner, null included, is passed on to the shared controller's
				// selector, so clearing the owner also clears it there.
				MessageWindowManager.Instance.Controller.Selector = _owner;
			}
		}
	}

	/// <summary>
	/// 開いているかどうか
	/// </summary>
	public bool IsOpened(){
		return MessageWindowManager.Instance.Controller.IsOpened();
	}
		
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close(){
		VirtualPadDir8 vpad = FieldGUIManager.GUIPad;
		if( vpad != null){
			// Re-enables the pad centre button only when talk-cancel blocking is active, so
			// closing the selector gives the player that input back.
			if( vpad.isTalkCancelBlock){
				vpad.SetCenterEnableAtTalkCancelBlock(true, true);
			}
		}

		// The owner check makes a second Close a no-op for the hand-back, though the pad step
		// above runs again.
		if( Owner != null){
			// The previous control is restored first, then the owner is cleared, which also clears
			// the shared selector.
			Owner.SetControl( _beforeCtrl);
			Owner = null;
		}
	}
    
    /// <summary>
    /// リセット処理
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// 現在開いているページ番号
    /// </summary>
    public int NowPage { get; set; }

    /// <summary>
    /// 描画文字数
    /// </summary>
    public int DrawCount { get; set; }

    /// <summary>
    /// 表示タイプ
    /// </summary>
    public void SetDrawType( MessageControlDefs.DrawType type)
    {        
    }

    /// <summary>
    /// メッセージボードのオフセット座標を設定
    /// </summary>
    public void SetPos( Vector3 pos)
    {
    }

    /// <summary>
	/// メッセージボードのスケール値を設定
	/// </summary>
	public void SetScale( Vector3 scale)
    {        
    }

    /// <summary>
    /// メッセージボードのサイズ取得
    /// </summary>
    public Vector3 GetSize()
    {
		// This control keeps no board of its own, so its size is always zero.
		return Vector3.zero;
    }

    /// <summary>
    /// テキスト表示位置のオフセットを設定
    /// </summary>
    public void SetLabelPosOfs( Vector2 ofs)
    {
    }

    /// <summary>
    /// メッセージボードの背景枠の表示非表示設定
    /// </summary>
    public void SetDispFrame( bool disp) {
    }
    /// <summary>
    /// メッセージボードの背景枠の表示非表示状態
    /// </summary>
    public bool IsDispFrame()
    {
        return MessageWindowManager.Instance.Controller.IsDispFrame();
    }

    /// <summary>
    /// 指定されたテキストを描画した時の全体の幅を取得
    /// </summary>
    public float GetTextWidth( string text)
    {
        return MessageWindowManager.Instance.Controller.GetTextWidth( text);
    }

    /// <summary>
    /// メッセージコンテンツの追加
    /// </summary> 
    public bool AddPage( string msg)
    {
		// The selector holds no pages, so adding text always fails.
		return false;
    }

    /// <summary>
    /// 次ページへ
    /// </summary>
    public void GoNextPage()
    {
    }

    /// <summary>
    /// 最大ページ数を取得
    /// </summary>
    public int GetPageNum()
    {
       	return 0;
    }

    /// <summary>
    /// テキスト描画が終了しているかどうか
    /// </summary>
    public bool IsDrawFinished()
    {
		// Reporting drawing as finished keeps callers that wait on text drawing from stalling on
		// the selector.
		return true;
    }

    /// <summary>
    /// テキスト取得
    /// </summary>
    public string GetText()
    {
		return string.Empty;
    }
    
    /// <summary>
    /// 文字列置換タグ使用
    /// </summary>
    public bool UseReplaceTag()
    {
        return false;
    }

    /// <summary>
    /// 文章分岐タグ使用
    /// </summary>
    public bool UseBranchTag()
    {
        return false;
    }

    /// <summary>
    /// 名前タブの使用
    /// </summary>
    public bool HasNameTab()
    {
        return false;
    }

	/// <summary>
	/// ラベルセンタリングの指定
	/// </summary>
	public void SetCenteringLabel(bool sw2)
	{
	}

	/// <summary>
	/// ラベルのセンタリング指定状態
	/// </summary>
	public bool IsCenteringLabel()
	{
		// Reads the shared controller because this control's SetCenteringLabel is a no-op.
		return MessageWindowManager.Instance.Controller.IsCenteringLabel();
	}
    #endregion
}
