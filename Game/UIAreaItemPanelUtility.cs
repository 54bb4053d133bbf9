/*
 * Wraps one UIAreaItemPanelRadioButton to set up its description label, register active and
 * twice-tap handlers as a MonoBehaviour plus method name, read the selected button, and reset
 * which list items are enabled and touchable. SetUIAreaItemPanel must come first, because several
 * members read areaItemPanel. Only the two handler setters, Reset and ResetFaceIcon check it for
 * null and log an error. A separate helper collects the radio-button panel from every page of an
 * NGUICircularListManager, briefly activating inactive pages.
 */
using UnityEngine;

public class UIAreaItemPanelUtility {

	//---------------------------------------------------------------------
	/**
     * @breaf :UIAreaItemPanel使用クラスのインスタンス化
	 */
	public UIAreaItemPanelRadioButton areaItemPanel{
		get;
		private set;
	}

	//---------------------------------------------------------------------
	/**
     * @breaf :UIAreaItemPanelに登録されている説明文テキストタグ
	 */
	public DescriptionTag descTag{
		get;
		private set;
	}

	//---------------------------------------------------------------------
	/**
     * @breaf :説明文テキストUILabel
	 */
	public UILabel descriptionText{
		get;
		private set;
	}

	//---------------------------------------------------------------------
	// areaItemPanelのセレクトしたインデックス
	public int index{
		// A negative value means no selection, as IsValidSelect and GetListItemsOption treat it.
		get{ return areaItemPanel.selectBtnIndex; }
	}



	//---------------------------------------------------------------------
	/** @breaf UIAreaItemPanelの設定 */
	public void SetUIAreaItemPanel( UIAreaItemPanelRadioButton areaPanel, int descIndex = 0 ) 
	{
		areaItemPanel = areaPanel;
		descTag = areaItemPanel.descriptionTag;
		// The label is taken from the tag only when a tag exists with at least one entry;
		// otherwise descriptionText keeps its earlier value.
		if( descTag != null && descTag.textList.Length > 0 )
			descriptionText = descTag.textList[descIndex];
	}


	//---------------------------------------------------------------------
	/** @breaf アクティブイベントリスナの登録 */
	public void SetActiveInvoke(MonoBehaviour mono, string scriptname)
	{
		if( areaItemPanel != null ){
			areaItemPanel.activeScriptWithMethodToInvoke = mono;
			areaItemPanel.activeMethodToInvoke = scriptname;
		}else{
			Debug.LogError("areaItemPanel is null");
		}
	}

	/** @breaf 複数回タップイベントリスナの登録 */
	public void SetTwiceTapInvoke(MonoBehaviour mono, string scriptname)
	{
		if( areaItemPanel != null ){
			areaItemPanel.twiceTapScriptWithMethodToInvoke = mono;
			areaItemPanel.twiceTapMethodToInvoke = scriptname;
		}else{
			Debug.LogError("areaItemPanel is null");
		}
	}

	//---------------------------------------------------------------------
	/** @breaf 外部から該当UAIPに対してテキストを登録する */
	public void SetDescriptionTextArea(UILabel textArea)
	{
		// Replaces any label chosen by SetUIAreaItemPanel, for panels whose description is shown
		// elsewhere.
		descriptionText = textArea;
	}

	//---------------------------------------------------------------------
	public bool IsValidSelect()
	{
		bool ret = false;

		if( areaItemPanel.selectBtnIndex >= 0 )
		{
			ret = true;
		}
		
		return ret;
	}

	//---------------------------------------------------------------------
	/** @breaf 説明文テキストを登録する */
	public void SetDescriptionString(string str)
	{
		// descriptionText must already be set, either through SetUIAreaItemPanel with a non-empty
		// tag list or through SetDescriptionTextArea.
		descriptionText.text = str;
	}

	//---------------------------------------------------------------------
	/**
	 * @breaf ボタンの番号とアイテムのインデックス(protect_number)の対応情報をリセットして初期化
	 * @para  特殊な動作をする時はboolをfalseにする
	 */
	public void Reset( bool nowTouchButtonInfoClearFlag = true )
	{
		if( areaItemPanel != null )
		{
			// The flag is passed on to the panel. Then every list item is enabled and made
			// touchable, whatever its current state.
			areaItemPanel.ResetNowTouchButtonFromOutside( nowTouchButtonInfoClearFlag );
			for( int i = 0; i < areaItemPanel.listItems.Length; ++i )
			{
				areaItemPanel.ListItemEnable( i, true );                        // オブジェクトを有効化
				UIRadioButton btn = areaItemPanel.listItems[ i ];
				btn.controlIsEnabled = true;                                    // 触れるスイッチを有効化
			}
		}else{
			Debug.LogError("areaItemPanel is null");
		}
	}

	//---------------------------------------------------------------------
	/**
	 * @breaf アクティブ・非アクティブにより有効・無効、タップ可 or 不可となる
	 */
	public void ResetFaceIcon( bool nowTouchButtonInfoClearFlag = true )
	{
		if( areaItemPanel != null )
		{
			areaItemPanel.ResetNowTouchButtonFromOutside( nowTouchButtonInfoClearFlag );
			for( int i = 0; i < areaItemPanel.listItems.Length; ++i )
			{
				UIRadioButton btn = areaItemPanel.listItems[ i ];

				// Unlike Reset, this follows each button's own activeSelf: active buttons are
				// enabled and touchable, inactive ones disabled. Null entries are skipped.
				if(btn != null && btn.gameObject != null){
					if ( btn.gameObject.activeSelf == true ) {
						areaItemPanel.ListItemEnable( i, true );		// オブジェクトを有効化
						btn.controlIsEnabled = true;					// 触れるスイッチを有効化
					} else {
						areaItemPanel.ListItemEnable( i, false );		// オブジェクトを非有効化
						btn.controlIsEnabled = false;					// 触れるスイッチを非有効化
					}
				}
			}
		}else{
			Debug.LogError("areaItemPanel is null");
		}
	}

	//---------------------------------------------------------------------
	/**
     * @breaf :NGUICircularListManageからUIAreaItemPanelRadioButtonの配列を得たものを返す
	 */
	public UIAreaItemPanelRadioButton[] GetEachUIAreaItemPanelRadioButton(NGUICircularListManager circularManager)
	{
		// One entry per page index, in the same order as GetCircularPage.
		UIAreaItemPanelRadioButton[] areaPanel = new UIAreaItemPanelRadioButton[ circularManager.totalPanelCount ];
		
		// 非アクティブなオブジェクトからはcomponentを取得出来ない仕様。
		// 取得可能とするため、アクティブにして、komponentを取得する。
		bool isActiveSet = false;
		for( int i = 0; i < circularManager.totalPanelCount; ++i )
		{
			NGUICircularPage page = circularManager.GetCircularPage( i );
			
			// componentが取れるようにオブジェクトをアクティブではないときのみアクティブにする
			if( !page.gameObject.activeSelf ){
				page.gameObject.SetActive(true);
				isActiveSet = true;
			}
			
			// UIAreaItemPanelRadioButtonを取得
			areaPanel[ i ] = page.gameObject.GetComponentInChildren<UIAreaItemPanelRadioButton>( !page.gameObject.activeInHierarchy );
			
			// 処理が終わったら非アクティブにする
			if( isActiveSet ){
				// Only pages this loop activated are switched back off, and the flag is reset for
				// the next page.
				page.gameObject.SetActive(false);
				isActiveSet = false;
			}
		}
		
		return areaPanel;
	}

	//---------------------------------------------------------------------
	/** @breaf listItemsOpt[UAIP.btnindex] の値を取得 */	
	public int GetListItemsOption()
	{
		int ret = -1;
		int index = areaItemPanel.selectBtnIndex;
		// Returns -1 when nothing is selected; otherwise, for example, selectBtnIndex 2 returns
		// listItemsOpt[2].
		if( index >= 0 )
		{
			ret = areaItemPanel.listItemsOpt[ index ];
		}
		return ret;
	}

	//---------------------------------------------------------------------
	/** @breaf アクティブ状態の一番上のパネル状態を有効化する */	
	public void SetFirstActiveItem()
	{
		areaItemPanel.SettingActiveFirstButton();
	}
}
