/*
 * Shop bag window that keeps the same open/move flag handling as ShopListDelayWindow2 but hands
 * its prefab getters and enabling helpers to a PartyBagShopInner. CreateInner must run after
 * windowPrefabTag, circularManager and itemListItem are set and before any delegated member is
 * used, because inner stays null until then. Open and Close set the flags and start a tween, and
 * the string-named MoveFinishCallback clears moveFlg when the tween ends. The two enabling hooks
 * are virtual no-ops here, for subclasses to override.
 */
using UnityEngine;

public class ShopPartyBagWindow : CommonItemWindow, IUIPartyBag, IUIPartyBagShop
{
	protected ShopListUtility mSLUtility;

    private bool openFlg;
    private bool moveFlg;
	
	/// <summary> 機能の内部クラス </summary>
	protected PartyBagShopInner inner;

	public ShopPartyBagWindow()
	{
        openFlg = false;
        moveFlg = false;
	}

    protected override void InitItemList( NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel ){
        base.InitItemList( targetListManager, targetAreaItemPanel );
        mSLUtility = new ShopListUtility();
    }

	/// <summary>
	/// With syn true, this spins on IsLoaded on the calling thread until it becomes true. Otherwise
	/// it returns the current value.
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
	/// Returns false if the window is already open. openFlg changes at once, while moveFlg stays
	/// true until the tween's callback runs.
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
    /// Called by name from the tween finish hook, so its name must match the string used in Open
    /// and Close.
    /// </summary>
    private void MoveFinishCallback()
    {
        moveFlg = false;
    }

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
	
    /// <summary>
    /// Every getter from here on goes through inner and throws if CreateInner has not run.
    /// </summary>
    public PrefabChildTag GetPrefabChild( int lno ){
        return inner.GetPrefabChild(lno);
    }
    public PrefabChildTag[] GetPrefabChildList(){
        return inner.GetPrefabChildList();
    }
	public UITweener GetTween( int lno ){
        return inner.GetTween(lno);
    }
    public UITweener[] GetTweenList(){
        return inner.GetTweenList();
    }
    
    public UIAreaItemPanelRadioButton GetAreaPanel( int lno ){
        return inner.GetAreaPanel(lno);
    }
    public UIAreaItemPanelRadioButton[] GetAreaPanelList(){
        return inner.GetAreaPanelList();
    }
    public DescriptionTag GetDescriptionTag( int lno = 0 ){
        return inner.GetDescriptionTag(lno);
    }

    public GameObject GetOtherGameObject( int lno ){
        return inner.GetOtherGameObject(lno);
    }
    public GameObject[] GetOtherGameObjectList(){
        return inner.GetOtherGameObjectList();
    }
    public UIButtonInvoke GetInvoke( int lno ){
        return inner.GetInvoke(lno);
    }
    public UIButtonInvoke[] GetInvokeList(){
        return inner.GetInvokeList();
    }
    public UILabel GetText( int lno ){
		return inner.GetText(lno);
    }
    public UILabel[] GetTextList(){
        return inner.GetTextList();
    }
	
	public void EnableObjectColor( GameObject go, bool enb ) {
		inner.EnableObjectColor(go, enb);
	}
	
	public void EnableObjectCollider( GameObject go, bool enb ) {
		inner.EnableObjectCollider(go, enb);
	}
	
	public void EnableObjectTweenColor( GameObject go, bool enb ) {
		inner.EnableObjectTweenColor(go, enb);
	}
	
	public void EnableObject(GameObject go, bool enb)
	{
		inner.EnableObject(go, enb);
	}

	/// <summary>
	/// アイテム選択ウインドウの場合、使用可能かどうかのカラー・タップチェックの設定をする.
	/// </summary>
	protected virtual int abSetEnableItemPage( int page, UIAreaItemPanelRadioButton area )
	{
		return 0;
	}

	/// <summary>
	/// アイテム選択ウインドウの場合、関係のあるGameObjectの有効設定をする.
	/// </summary>
	protected virtual void abEnableObjectOther( bool enb )
	{
	}

	public virtual void SetEnable(bool enb)
	{
		// The whole-window step uses GUIUtility.EnableObject, while the per-item and cursor steps
		// go through the hooks and inner.
		GUIUtility.EnableObject(this.gameObject, enb);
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
	
	public void SetEnableListLine( UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv )
	{
		inner.SetEnableListLine(area, line, enb_col, enb_inv);
	}
	public bool RestartCursorBlinkAll(){
		return inner.RestartCursorBlinkAll();
	}
    /// <summary>
    /// inner receives the references held at this moment. If any of those fields is replaced later,
    /// call this again so inner sees the new objects.
    /// </summary>
    public void CreateInner()
	{
		inner = new PartyBagShopInner(this, this.windowPrefabTag, this.circularManager, this.itemListItem);
	}
}
