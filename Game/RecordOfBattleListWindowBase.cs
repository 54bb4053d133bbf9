/*
 * A list window base that hands opening, closing, movement callbacks and destruction to a
 * RecordOfBattleWindowUtility. Init gives that utility its window reference, so these members rely
 * on Init having run. InitItemList stores the circular list manager before the base setup, then
 * replaces the list utility. Further helpers toggle colour, colliders and flick input on list
 * lines, and restart cursor blinking.
 */
using UnityEngine;

/// <summary>
///  冒険の書：リストウィンドウの基本クラス
/// </summary>
public class RecordOfBattleListWindowBase : ListWindowBase
{
	#region メンバ -------------
    private RecordOfBattleWindowUtility windowUtility = new RecordOfBattleWindowUtility();

    public RecordOfBattleWindowUtility WindowUtility
    { get { return this.windowUtility; } }

    #endregion

    #region 公開メソッド

    public override void Init()
    {
        base.Init();

        // The utility needs the window reference to act on it, so this is set only after the base
        // initialisation.
        this.windowUtility.Window = this;
    }

    /// <summary>
    /// Both state flags come straight from the utility.
    /// </summary>
    public bool IsMove { get { return this.WindowUtility.IsMove; } }

    public bool IsOpen { get { return this.WindowUtility.IsOpen; } }

    public virtual bool Open()
    {
        return this.WindowUtility.Open(0);
    }

    public virtual bool Close()
    {
        return this.WindowUtility.Close(0);
    }

    /// <summary>
    ///  移動が終わった際に、呼ばれるコールバック関数
    /// </summary>
    public virtual void MoveFinishCallback()
    {
        this.WindowUtility.MoveFinishCallback();
    }

    public virtual void Destroy()
    {
        this.WindowUtility.Destroy();
    }

    #endregion

    #region 独自実装のメソッド

    /// <summary>
    ///  リストマネージャーを設定
    /// </summary>
    protected virtual void InitCircularManager(NGUICircularListManager targetListManager)
    {
        // Stored here so that SetListFlickAreaEnable can later find the FlickArea on the same
        // object.
        this.circularManager = targetListManager;
    }

    /// <summary>
    ///  リストを初期化
    /// </summary>
    protected override void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
    {
        // The manager is stored first, then the base setup runs. After that, a new ListUtility
        // replaces whatever the base assigned, and InitItemListItem runs last.
        this.InitCircularManager(targetListManager);
        base.InitItemList(targetListManager, targetAreaItemPanel);
        this.utility = new ListUtility();
        this.InitItemListItem(targetAreaItemPanel);
    }

    /// <summary>
    ///  リストアイテムを初期化
    /// </summary>
    protected void InitListItem(UIAreaItemPanelRadioButton[] targetAreaItemPanel)
    {
        // A single panel utility is reconfigured for each panel in turn. Callbacks and the first
        // active item are set up on each, and after the loop it points back at panel 0. With an
        // empty array, it is created but left with no panel.
        this.itemListItem = new UIAreaItemPanelUtility();

        for( int i = 0; i < targetAreaItemPanel.Length; i++ )
        {
            // リストアイテムの初期化
            this.itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[i],AreaInfoOnly.Tag);
            this.itemListItem.SetActiveInvoke(this, "ActiveItemItem");
            this.itemListItem.SetTwiceTapInvoke(this, "TwiceTapItem");
            this.itemListItem.SetFirstActiveItem();
        }
        if (targetAreaItemPanel.Length >= 1)
        {
            // Later calls such as RestartCursorBlinkAll act on the panel set here, which is the
            // first one.
            this.itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[0], AreaInfoOnly.Tag);
        }
    }


    /// <summary>
    ///  リストパーツがアクティブになる際に呼ばれるコールバック関数
    /// </summary>
    protected override void ActiveItemItem()
    {
        base.ActiveItemItem();
    }


    /// <summary>
    ///  2回タップ
    /// </summary>
    protected override void TwiceTapItem()
    {
        // ＮＯＮＥ
    }

    public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line,
        bool enb_col, bool enb_inv
        )
    {
        // line indexes the panel's listItems. enb_col switches the colour, and enb_inv switches
        // the collider.
        GameObject obj = area.listItems[line].gameObject;
        this.WindowUtility.EnableObjectColor(obj, enb_col);
        this.WindowUtility.EnableObjectCollider(obj, enb_inv);
    }

    public bool RestartCursorBlinkAll()
    {
        // Returns true if at least one non-null button had its colour tween re-enabled and was
        // reset to white. Returns false when there is no panel or every button is null.
        bool ret = false;
        UIAreaItemPanelRadioButton aip4ui = itemListItem.areaItemPanel;
        if (aip4ui != null)
        {
            foreach (UIRadioButton v in aip4ui.listItems)
            {
                if (v != null)
                {
                    v.targetTweenColor.enabled = true;
                    v.SetColor(Color.white);
                    ret = true;
                }
            }
        }
        return ret;
    }
    public void EnableObject(GameObject go, bool enb)
    {
        WindowUtility.EnableObject(go, enb); 
    }
    public bool IsEnableObjetCollider(GameObject go)
    {
        return WindowUtility.IsEnableObjetCollider(go);
    }

    /// <summary>
    /// ウィンドウの「フリックエリア」「コリジョン」を一緒にオンオフする処理 
    /// </summary>
    /// <param name="enb">対象をオンにするならtrue。 オフにするならfalse。  </param>
    public void SetEnable( bool enb )
    {
        this.WindowUtility.SetEnable( enb );
    }

    /// <summary>
    /// リストにあるフリックエリアだけオンオフを変える
    /// リストのコリジョンには影響を与えない
    /// </summary>
    /// <param name="enb"></param>
    public void SetListFlickAreaEnable(bool enb)
    {
        if( circularManager != null )
        {
            FlickArea fa = circularManager.GetComponent<FlickArea>();
            if (fa != null)
            {
                // The flick flag is the inverse of enb, and the collider follows enb directly. The
                // list's own collisions are not touched.
                fa.disableUseFlick = !enb;
                fa.SetFlickCollider(enb);
            }
        }
    }

    /// <summary>
    /// 説明文等情報表示系の
    /// カーソル移動で変更したグラフィックを
    /// 元に戻すために呼ばれる
    /// </summary>
    public void ResetDispBtnStyle()
    {
        // Hides the description window and then clears the last touched list item.
        ShowDescriptionWindow(false);
        ResetLastTouchListItem();
    }

    #endregion 独自実装のメソッド

    public override void Dispose()
    {
        // Memory制圧用コードですのでこれは残す事
        if (UIDebug.IsMeasuresMemoryLeak == true)
        {
            this.windowUtility = null;
            base.Dispose();
        }
    }
}
//  end of file.
