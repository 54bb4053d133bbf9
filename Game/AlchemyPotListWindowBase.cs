/*
 * List window base for the alchemy pot. It owns an AlchemyPotWindowUtility, which Init points back
 * at this window, and routes enable, color, collider and open-state helpers through it.
 * InitItemList builds a ListUtility, stores the circular manager and wires the item panels.
 * InitListItem attaches tap and double-tap invokes by method name. In this class the
 * ActiveItemItem and TwiceTapItem overrides add nothing; subclasses override them.
 */
using UnityEngine;

public class AlchemyPotListWindowBase : ListWindowBase
{
  /// <summary>
  /// Created together with the object, but its Window link is set only in Init.
  /// </summary>
  private AlchemyPotWindowUtility windowUtility = new AlchemyPotWindowUtility();

  public AlchemyPotWindowUtility WindowUtility
  {
    get
    {
      return windowUtility;
    }
  }

  /// <summary>
  /// Inits the.
  /// </summary>
  public override void Init()
  {
    base.Init();

    windowUtility.Window = this;
  }

  /// <summary>
  /// アイテム一覧を初期化する。
  /// </summary>
  /// <param name="targetListManager"></param>
  /// <param name="targetAreaItemPanel"></param>
  protected override void InitItemList( 
    NGUICircularListManager targetListManager,
    UIAreaItemPanelRadioButton[] targetAreaItemPanel)
  {
    // After the base setup, the list utility and circular manager are stored before the panels are
    // wired.
    base.InitItemList( targetListManager, targetAreaItemPanel );
    utility = new ListUtility();
    circularManager = targetListManager;
    InitItemListItem( targetAreaItemPanel );
  }
  /// <summary>
  /// アイテム一覧を初期化する。
  /// </summary>
  /// <param name="targetAreaItemPanel"></param>
  protected void InitListItem( 
    UIAreaItemPanelRadioButton[] targetAreaItemPanel)
  {
    // Each panel in turn receives the tap and double-tap invokes by method name, so ActiveItemItem
    // and TwiceTapItem must keep those names. The utility is then pointed back at the first panel;
    // an empty array leaves no panel set.
    itemListItem = new UIAreaItemPanelUtility();
    for( int i = 0;i < targetAreaItemPanel.Length; i++ )
    {
      itemListItem.SetUIAreaItemPanel( targetAreaItemPanel[ i ], 0 );
      itemListItem.SetActiveInvoke( this, "ActiveItemItem" );
      itemListItem.SetTwiceTapInvoke( this, "TwiceTapItem" );
      itemListItem.SetFirstActiveItem();
    }
    // () 最初の領域にしよう。
    if( targetAreaItemPanel.Length >= 1 ){
		  itemListItem.SetUIAreaItemPanel( targetAreaItemPanel[ 0 ], 0 );
    }

  }
  
  /// <summary>
  /// リストのアイテムをタップすると呼ばれる。
  /// </summary>
  protected override void ActiveItemItem()
  {
    base.ActiveItemItem();
  }
  /// <summary>
  /// itemをダブルタップすると呼ばれる。
  /// </summary>
  protected override void TwiceTapItem()
  {
  }

    /// <summary>
    /// リストの指定行の行有効化処理
    /// </summary>
    /// <param name="area">対象エリア</param>
    /// <param name="line">行</param>
    /// <param name="enb_col">色のON/OFF</param>
    /// <param name="enb_inv">下部処理のON/OFF</param>
  public void SetEnableListLine( UIAreaItemPanelRadioButton area,
                                           int    line,
                                           bool   enb_col,
                                           bool   enb_inv )
	{
		// Row color and collider are toggled separately, so a row can look enabled while ignoring
		// taps.
		GameObject obj = area.listItems[ line ].gameObject;
		
		WindowUtility.EnableObjectColor(    obj, enb_col ); 
		WindowUtility.EnableObjectCollider( obj, enb_inv ); 
	}

  /// <summary>
  /// Restarts the cursor blink all.
  /// </summary>
  public bool  RestartCursorBlinkAll()
  {
    // Re-enables the color tween of each non-null row and sets the row to white. Returns true if
    // at least one row was updated, and false when the panel is null or has no rows.
    bool ret = false;
    
    UIAreaItemPanelRadioButton area = itemListItem.areaItemPanel;
    if( area != null ){
    for( int i = 0; i < area.listItems.Length; i++ ) {
      UIRadioButton ub = area.listItems[ i ];
      if( ub != null )
      {
        ub.targetTweenColor.enabled = true;
        ub.SetColor( Color.white );
        ret = true;
      }
    }
    }
    return ret;
  }

  /// <summary>
  /// Enables the object.
  /// </summary>
  /// <param name="go">Go.</param>
  /// <param name="enb">If set to <c>true</c> enbh.</param>
  public void EnableObject( GameObject go, bool enb )
  {
    WindowUtility.EnableObject( go, enb );
  }

  /// <summary>
  /// Widgetとか、Panelのenabledを制御する。
  /// </summary>
  /// <param name="enb">If set to <c>true</c> enb.</param>
  public void SetEnable( bool enb )
  {
    WindowUtility.SetEnable( enb );
  }

  /// <summary>
  /// リスト有効無効アクセサ
  /// </summary>
  public void SetListFlickAreaEnable( bool enb )
  {
    // Switches only the list flick area's collider on or off.
    FlickArea flist = circularManager.GetComponent<FlickArea>();
    flist.SetFlickCollider( enb );
  }
	
	public override void Dispose()
	{
		// windowUtility is cleared only when leak measuring is on. Otherwise base.Dispose is
		// skipped as well.
		if( UIDebug.IsMeasuresMemoryLeak == false ) return;
		//======================================================
		windowUtility = null;
		//======================================================
		base.Dispose();
		//======================================================
	}
}
