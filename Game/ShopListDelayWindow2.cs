/*
 * Abstract base for shop item list windows that tracks whether the window is open and whether its
 * slide tween is still running, and offers helpers to dim, disable or restore widgets. Open and
 * Close flip openFlg at once, set moveFlg, and play a tween from windowPrefabTag.tweenList with
 * "MoveFinishCallback" attached, so moveFlg clears only when that tween ends. Callers can poll
 * IsMove to wait for a move to finish. The getters index straight into the windowPrefabTag lists.
 * SetEnable combines the dimming helpers with two abstract hooks that subclasses fill in for
 * per-page item enabling and related objects.
 */
using UnityEngine;

public abstract class ShopListDelayWindow2 : ListWindowBase
{
	protected ShopListUtility mSLUtility;

    private bool openFlg;
    private bool moveFlg;

	protected ColorChanger colorChanger;

	public ShopListDelayWindow2()
	{
        openFlg = false;
        moveFlg = false;

		colorChanger = new ColorChanger();
	}

    protected override void InitItemList( NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel ){
        base.InitItemList( targetListManager, targetAreaItemPanel );
        // The utility is created only after the base list setup has run, so mSLUtility stays null
        // until InitItemList is called.
        mSLUtility = new ShopListUtility();
    }

	public override void ShowButtonsWindow(bool show)
	{
		// Passes the inverse of show to the base, so asking to show hides the base button window,
		// and asking to hide shows it.
		base.ShowButtonsWindow(!show);
	}

	/// <summary>
	/// With syn true, this spins on IsLoaded in a tight loop on the calling thread until it becomes
	/// true. With syn false it returns whatever IsLoaded reports right after Load starts.
	/// </summary>
	public bool Load(bool syn)
	{
		Load();
		if(syn){
			while(!IsLoaded){			}
		}
		return IsLoaded;
	}
	/// <summary>
	/// Returns false and does nothing if the window is already open. openFlg is set before the
	/// tween finishes, so IsOpen reports the target state while IsMove is still true. move_no
	/// selects the tween in windowPrefabTag.tweenList.
	/// </summary>
	public virtual bool Open( int move_no = 0 )
    {
        if( !openFlg )
        {
            moveFlg = true;
            MoveWindowAndFinished( true, this.gameObject, "MoveFinishCallback", move_no );
            openFlg = true;
            return true;
        }
        return false;
	}
	
	/// <summary>
	/// Mirrors Open: returns false if the window is already closed, and plays the same tween index
	/// in reverse.
	/// </summary>
	public virtual bool Close( int move_no = 0 )
    {
        if( openFlg )
        {
            moveFlg = true;
            MoveWindowAndFinished( false, this.gameObject, "MoveFinishCallback", move_no );
            openFlg = false;
            return true;
        }
        return false;
	}

    /// <summary>
    /// Invoked by name through the finish hook registered in MoveWindowAndFinished, so renaming it
    /// also means changing the string passed by Open and Close.
    /// </summary>
    private void MoveFinishCallback()
    {
        moveFlg = false;
    }

	/// <summary>
	/// The callback is registered on tween twn_list_id before that same tween plays. sw true plays
	/// it forward and false plays it backward.
	/// </summary>
	public virtual void MoveWindowAndFinished( bool sw, GameObject callTarget, string callMethod, int twn_list_id )
    {
        SetPrefabTagTweenWhinished( twn_list_id, callTarget, callMethod );
        windowPrefabTag.tweenList[twn_list_id].Play( sw );
    }
	
    public bool GetMove()
    {
        return moveFlg;
    }
	
	public bool IsMove	{get{ return moveFlg; }}
	
    public bool GetOpen()
    {
        return openFlg;
    }
	
	public bool IsOpen	{get{ return openFlg; }}
	
	public void Destroy()
	{
		TweenFinished();
	}
	
    public PrefabChildTag GetPrefabChild( int lno ){
        return windowPrefabTag.prefabChildList[lno];
    }
    public PrefabChildTag[] GetPrefabChildList(){
        return windowPrefabTag.prefabChildList;
    }
	public UITweener GetTween( int lno ){
        return windowPrefabTag.tweenList[lno];
    }
    public UITweener[] GetTweenList(){
        return windowPrefabTag.tweenList;
    }
    
    public UIAreaItemPanelRadioButton GetAreaPanel( int lno ){
        return windowPrefabTag.areaItemPanelList[lno];
    }
    public UIAreaItemPanelRadioButton[] GetAreaPanelList(){
        return windowPrefabTag.areaItemPanelList;
    }
    /// <summary>
    /// Defaults to the description of the first area panel.
    /// </summary>
    public DescriptionTag GetDescriptionTag( int lno = 0 ){
        return windowPrefabTag.areaItemPanelList[lno].descriptionTag;
    }

    public GameObject GetOtherGameObject( int lno ){
        return windowPrefabTag.otherGameObjectList[lno];
    }
    public GameObject[] GetOtherGameObjectList(){
        return windowPrefabTag.otherGameObjectList;
    }
    public UIButtonInvoke GetInvoke( int lno ){
        return windowPrefabTag.setInvokeList[lno];
    }
    public UIButtonInvoke[] GetInvokeList(){
        return windowPrefabTag.setInvokeList;
    }
    public UILabel GetText( int lno ){
		return windowPrefabTag.textList[lno];
    }
    public UILabel[] GetTextList(){
        return windowPrefabTag.textList;
    }
	
	/// <summary>
	/// Applies full brightness (1f) when enabled, or the shared default darkness rate when
	/// disabled, to every UIWidget found under go.
	/// </summary>
	public void EnableObjectColor( GameObject go, bool enb ) {
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();

		if( enb ){
			colorChanger.ChangeBrightness( widgets,  1f, false);
		}else{
			colorChanger.ChangeBrightness( widgets,  ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
		}
	}
	
	public void EnableObjectCollider( GameObject go, bool enb ) {
		BoxCollider[] collider = go.GetComponentsInChildren<BoxCollider>();
		for( int i=0; i<collider.Length; i++ ) {
			collider[i].enabled = enb;
		}
	}
	
	/// <summary>
	/// When disabling, each TweenColor is stopped and its color snapped to its end value, so the
	/// widget does not stay part-way through a fade.
	/// </summary>
	public void EnableObjectTweenColor( GameObject go, bool enb ) {
		TweenColor[] tween = go.GetComponentsInChildren<TweenColor>();
		if( tween != null ){
			for( int i=0; i<tween.Length; i++ ) {
				tween[i].enabled = enb;
				if(!enb){
					tween[i].color = tween[i].to;
				}
			}
		}
	}
	
	/// <summary>
	/// Changes brightness and colliders only; TweenColor components need a separate
	/// EnableObjectTweenColor call.
	/// </summary>
	public void EnableObject(GameObject go, bool enb)
	{
        EnableObjectColor( go, enb );
        EnableObjectCollider( go, enb );
	}

	/// <summary>
	/// アイテム選択ウインドウの場合、使用可能かどうかのカラー・タップチェックの設定をする.
	/// </summary>
	protected abstract int abSetEnableItemPage( int page, UIAreaItemPanelRadioButton area );

	/// <summary>
	/// アイテム選択ウインドウの場合、関係のあるGameObjectの有効設定をする.
	/// </summary>
	protected abstract void abEnableObjectOther( bool enb );

	/// <summary>
	/// Dims or restores the whole window first. On enable it then reapplies per-item enabling for
	/// the current circular panel, so items the hook marks unusable are dimmed again after the
	/// blanket enable, and restarts cursor blinking. On disable it stops animation.
	/// abEnableObjectOther runs last in both cases.
	/// </summary>
	public virtual void SetEnable(bool enb)
	{
		EnableObject(this.gameObject, enb);
		if(enb){
			abSetEnableItemPage(this.circularManager.currentPanelIndex, this.itemListItem.areaItemPanel);
			UIDebug.Log("RestartAnimation");
			this.RestartCursorBlinkAll();
		}else{
			UIDebug.Log("StopAnimation");
			this.StopAnimation(true);
		}
		abEnableObjectOther(enb);
	}
	
	/// <summary>
	/// enb_col sets both brightness and the SY_OK/SY_NG twice-tap sound choice, while enb_inv alone
	/// sets the colliders, so a line can look dimmed yet still accept taps.
	/// </summary>
	public void SetEnableListLine( UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv )
	{
		GameObject c_obj = area.listItems[line].gameObject;
		EnableObjectColor(c_obj, enb_col);
		EnableObjectCollider(c_obj, enb_inv);
		area.listItems[line].SetSeTwiceTap(enb_col, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
	}
	/// <summary>
	/// Returns true if at least one non-null radio button was restarted, and false when the area is
	/// null or holds no non-null buttons.
	/// </summary>
	public bool RestartCursorBlinkAll(){
		bool result = false;

		UIAreaItemPanelRadioButton area = this.itemListItem.areaItemPanel;
		if ( area != null ) {
			foreach( UIRadioButton r in area.listItems ) {
				if ( r != null ) {
					r.targetTweenColor.enabled = true;
					r.SetColor( Color.white );
					result = true;
				}
			}
		}
		return result;
	}
}
