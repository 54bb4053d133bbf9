/*
 * Shows the four party slots as radio-button tabs with face, level, HP and MP, and keeps them in
 * step with the save data. Creation runs PreCreate and then PostCreate, which builds the per-slot
 * state, fills every slot through InitWindowParam and wires each tab button to the base class tap
 * handler. After that, UpdateInner refreshes slots in one of two ways: by polling for changed
 * stats, or once after the draw trigger registered in Awake sets isParamUpdate. The remaining
 * public methods select, dim, enable or regroup the tab buttons. The outside dim flags only reach
 * label colors on the next UpdateLvHpMp of that slot.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Callback type for a tab tap; the base class invokes it with the radio button that was just
/// turned on, and in CharacterTabWindow that button's Data is the index PostCreate assigned.
/// </summary>
public delegate void TapCharacterTab( UIRadioButton obj );

/// <summary>
/// キャラクタータブウィンドウ
/// </summary>
public class CharacterTabWindow : CharacterTabWindowBase
{
	/// <summary>
	/// ウィンドウの子に所属させたくない物の親。
	/// </summary>
	public GameObject			parentGameObject = null;

	
	
	/// <summary>
	/// Radio group of slot 0's button, captured in SetOnePlayerParam so EnableAllModeOff can put
	/// every tab back into the shared group after EnableAllModeOn has split them.
	/// </summary>
	int							defaultGroupNo = 0;

	/// <summary>
	/// Tab buttons by slot order; an entry stays null while its slot has no unit, and most methods
	/// here skip null entries.
	/// </summary>
	UIRadioButton[]           	partyStatusImgBtn = new UIRadioButton[4];
	
	
	/// <summary>
	/// Indexes into the lists of a slot's PrefabChildTag. The three groups restart at 0 because
	/// text labels, sprites and other objects live in separate lists, so reordering the text
	/// entries moves every textList lookup below.
	/// </summary>
	private enum ChildIndex
	{
		textHPPoint,
		textLVPoint,
		textMPPoint,
		textName,
		textH,//H,L(この位置に置きたいけど変更すると他のenum参照箇所を変えないといけないので、、、)
		textDummy,
		textM,
		
		sprBG = 0,
		sprFace,
		
		otherObjHpBar = 0,
		otherObjMpBar,
	}
	
	/// <summary>
	/// Index into windowPrefabTag.tweenList; MoveTween is 0, the same index passed to
	/// SetPrefabTagTweenWhinished in MoveWindowAndDestroy.
	/// </summary>
	private enum ListIndex
	{
		MoveTween,
	}

	
	#region 【フィールド】
	
	/// <summary>
	/// キャラを後装備にしている場合に暗くする処理で使用するクラス
	/// </summary>
	ColorChanger	colorChanger;
	
	/// <summary>
	/// 暗くする処理が外部からの要求だった場合そのフラグ
	/// </summary>
	private	bool[]	isColorChangeFromOuterDim;
	
	/// <summary>
	/// 各キャラクターのマトリックスを変更する処理が外部からの変化量初版
	/// </summary>
	private	float[]	colorChangeRateDim;
    
	

	/// <summary>
	/// HPMPLV情報の更新の処理を止める
	/// </summary>
	private	bool		updateInner = false;
	
	/// <summary>
	/// 更新の処理を止めるのに使用するキャラごとの現在のステータス情報
	/// </summary>
	private struct CheckUpdateParam
	{
		public int	level;
		public int	hpNow;
		public int	hpMax;
		public int	mpNow;
		public int	mpMax;
		
		/// <summary>
		/// Fills every field with the same value; with the -1 that InitWindowParam passes, a unit
		/// at level 1 compares unequal, so the next poll redraws that slot.
		/// </summary>
		public CheckUpdateParam( int i )
		{
			this.level = i;
			
			this.hpNow = i;
			this.hpMax = i;
			
			this.mpNow = i;
			this.mpMax = i;
		}
	}
	
	/// <summary>
	/// Last stats drawn per unit, indexed by unit ID rather than slot order; UpdateLvHpMp writes it
	/// and IsUpdateLvHpMpEnable compares against it.
	/// </summary>
	private	CheckUpdateParam[]	lastUpdateParam = null;
	
	
    /// <summary>
    /// When true, UpdateInner compares each slot with lastUpdateParam on every call and redraws
    /// only the slots whose stats changed; PostCreate turns it off.
    /// </summary>
    private	bool				enableAutoUpdate = false;
	
	/// <summary>
	/// フィールド端から呼ぶのではなくて回復系の魔法でHPが変わったときによぶ
	/// </summary>
	private	bool				isParamUpdate = false;
	#endregion
	
	
	#region プロパティ(public)
	
	/// <summary>
	/// フィールド端かほかのウィンドウでも勝手に更新するかどうか
	/// </summary>
	public bool EnableAutoUpdate
	{
		get {
			return this.enableAutoUpdate;
		}
		set {
			if( this.enableAutoUpdate != value )
			{
				this.enableAutoUpdate = value;
			}
		}
	}
	#endregion
    
	#region 【unity イベント】
	
	protected override void Awake()
	{
		base.Awake();
		// Registers SetUpdatePram for character-status draw triggers; OnDestroyInner removes the
		// same delegate with matching arguments.
		if( DrawTriggerManager.Get() != null )
		{
			DrawTriggerManager.Get().AddDelegate( this.SetUpdatePram, DrawTrg.Type.CharStatus, 0, 0 );
		}
	}
	#endregion
	
	
	#region 【public メソッド】
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		
		for( int i=0; i<this.partyStatusImgBtn.Length; i++ )
		{
			this.partyStatusImgBtn[i] = null;
		}
		this.lastUpdateParam = null;
		this.isColorChangeFromOuterDim = null;
		this.colorChangeRateDim = null;
		this.colorChanger = null;
		
	}
	#endregion
	
	#region 【メソッド】
	
	protected override void PreCreate()
	{
		//PreCreateで作成処理を呼ぶのは
		//動的にWindowを生成していくため。

		if (this.parentGameObject != null)
		{
			this.linkParentPoint = this.parentGameObject;
		}
		else
		{
			this.linkParentPoint = this.gameObject;
		}
	}
	
	/// <summary>
	/// 生成時に行う処理。
	/// </summary>
	protected override void PostCreate ()
	{
		// The dim state has four entries, one per slot, matching the slot-order indexes used in
		// UpdateLvHpMp and SetColorFromOutside.
		this.colorChanger = new ColorChanger();
		this.isColorChangeFromOuterDim = GUIUtility.DimCreate<bool>( 4 );
		this.colorChangeRateDim = GUIUtility.DimCreate<float>( 4 );
		for( int i=0; i<this.isColorChangeFromOuterDim.Length; i++ )
		{
			this.isColorChangeFromOuterDim[i] = false;
		}
		for( int i=0; i<this.colorChangeRateDim.Length; i++ )
		{
			this.colorChangeRateDim[i] = 0.0f;
		}

		// Auto polling stays off until a caller enables it, so refreshes come only from the draw
		// trigger flag or from direct UpdateLvHpMp calls.
		EnableAutoUpdate = false;
		
		// InitWindowParam must run before the next steps, because it records partyStatusImgBtn,
		// which SetPartyStatus, SetEnableAndCollider and ScanUIRadioButtonChild all read.
		InitWindowParam();

		// Selects slot 0's tab, then turns off control and colliders on every recorded tab, so
		// nothing responds until a caller enables them.
		SetPartyStatus(0, true);
		
		SetEnableAndCollider( false, false );
		
		
		//値変更通知処理を入れていく。

		int radioButtonIndex = 0;
		// Numbers only the direct children that carry a UIRadioButton, in hierarchy order, so Data
		// runs 0 to 3 when the four tabs are the only such children. SetDisableColor and
		// EnableCharacterTab use this Data to index widgets.
		foreach (Transform child in windowInstance.transform)
		{
			UIRadioButton rb = child.gameObject.GetComponent<UIRadioButton>();
			
			if (rb == null)
			{
				continue;
			}

			rb.Data = radioButtonIndex++;
			rb.AddValueChangedDelegate(ValueChangedDelegate);
		}

		//念の為設定を解除しておく
		this.tapCharacterTabDelegate = null;

		// Must follow the button recording in InitWindowParam, since a slot whose button is still
		// null gets an empty widget list.
		this.ScanUIRadioButtonChild();
	}
		
	/// <summary>
	///【override】ラベルのテキストを自動設定できる様になる直前に呼び出される。 
	/// キャラクターの名前をセットに行く
	/// </summary>
	protected override void BeforeSetLabelTextAuto()
	{
        // Sets the name label of each of the four slots from the party order before automatic
        // label text is applied.
        for( int i = 0; i < 4; i++ )
		{

			PrefabChildTag prefabChild = this.windowPrefabTag.prefabChildList[i];
			this.SetTagString(prefabChild.textList[(int)ChildIndex.textName], 0, GUIUtility.GetNameByOrder( i ), false);
		}
	}
	
	#endregion

	
	/// <summary>
	/// 外でウィンドウが解放される前に呼ばれる処理
	/// </summary>
	protected override void OnDestroyInner()
	{
		UIDebug.Log("OnDestroyInner -> CharacterTabWindow");
		
		if( DrawTriggerManager.Get() != null )
		{
			DrawTriggerManager.Get().RemoveDelegate( this.SetUpdatePram, DrawTrg.Type.CharStatus, 0, 0 );
		}
	}
	#region 【メソッド】
    
	
	/// <summary>
	/// キャラクタータブウィンドウを動かす。
	/// </summary>
	/// <param name='sw'>
	/// 表示させる場合は<c>true</c>、表示させない場合は<c>false</c>.
	/// </param>
	public override void MoveWindow (bool sw)
	{
		base.MoveWindow (sw);

		// The base call moves the linked status window; the tab strip's own tween plays forward to
		// show the strip and in reverse to hide it.
		this.windowPrefabTag.tweenList[(int)ListIndex.MoveTween].Play(sw);

	}
	
	public override void MoveWindowAndDestroy()
	{
		base.MoveWindowAndDestroy();		
		
		// The finish callback is set before the reverse tween starts, so TweenFinished on this
		// object runs when the hide animation ends; tween index 0 is MoveTween.
		this.SetPrefabTagTweenWhinished(0,this.gameObject,"TweenFinished");
		this.windowPrefabTag.tweenList[(int)ListIndex.MoveTween].Play(false);
	}
	
	
	
	
	private void InitWindowParam()
	{
		// A fresh array on every call, so a re-init from ChangeTabKind also discards the
		// remembered stats.
		this.lastUpdateParam = new CheckUpdateParam[4];
		for (int i=0; i<this.lastUpdateParam.Length; i++)
		{
			this.lastUpdateParam[i] = new CheckUpdateParam(-1);
		}

		// Slots are filled in order, so slot 0 records its button before later slots read it for
		// defaultGroupNo.
		for (int i=0; i<this.windowPrefabTag.prefabChildList.Length; i++)
		{
			this.SetOnePlayerParam(i, this.windowPrefabTag.prefabChildList[i]);
		}

		// Set only after every slot is filled, which keeps UpdateInner from polling before
		// lastUpdateParam exists.
		this.updateInner = true;
	}

	private void SetOnePlayerParam(int index, PrefabChildTag prefabChild)
	{
        // -1 means no unit occupies this slot; the slot object is hidden instead of drawn.
        int id = GUIUtility.GetUnitIDByOrder( index );
		if (id != -1)
		{
			prefabChild.spriteList[(int)ChildIndex.sprFace].spriteName = this.GetFaceSpriteName(index);
			prefabChild.spriteList[(int)ChildIndex.sprFace].MakePixelPerfect();
			
			this.partyStatusImgBtn[index] = prefabChild.gameObject.GetComponent<UIRadioButton>();
			// Read from slot 0 each time any slot is filled, so it always ends up as slot 0's
			// group.
			this.defaultGroupNo = this.partyStatusImgBtn[0].radioGroup;

			this.UpdateLvHpMp(index);
		}
		else
		{
			this.SetActive(index, false);
		}
	}
	

	
	/// <summary>
	/// キャラ番号に応じた顔の画像をゲットする
	/// </summary>
	/// <returns>顔の名前</returns>
	/// <param name="charIndex">キャラ番号０至3</param>
	private string GetFaceSpriteName(int charIndex)
	{
		//about charID see "PartyIndex"

        // キャラ番号はpartyMemberの順番じゃないので、使い回し禁止
        // もし使いまわすなら文字列で取得するように変更する。
        int charId = GUIUtility.GetUnitIDByOrder( charIndex );
        // The face is chosen by unit ID, not slot order; an ID that matches no case falls through
        // to null.
        Debug.AssertMsg( 0 <= charId && charId < 4, "Invalid charaId: {0}", charId );

        switch ( charId )
		{
        case ( int )PartyIndex.EIGHT: return "_tabEightFace";
        case ( int )PartyIndex.YANGUS: return "_tabYangusFace";
        case ( int )PartyIndex.JESSICA: return "_tabJssicaFace";
        case ( int )PartyIndex.KUKULU: return "_tabKukuluFace";
		}
		
		return null;
	}
	
	/// <summary>
	/// HP,MP,LVをユーザーデータから更新する。
	/// </summary>
	public void UpdateLvHpMp(int index)
	{
		// Returns quietly while the prefab tag isn't built yet, so callers may invoke it before
		// creation.
		if (this.windowPrefabTag == null || this.windowPrefabTag.prefabChildList == null)
		{
			return;
		}
		PrefabChildTag prefabChild = this.windowPrefabTag.prefabChildList[index];

		if (prefabChild == null)
		{
			return;
		}
		
        int charId = GUIUtility.GetUnitIDByOrder( index );

        // Empty slots (ID -1) are left untouched, including their lastUpdateParam entry.
        if( charId != -1 )
		{
			CUserData userData = dq_main.SaveData.UserData;
			int level = userData.GetLevel(charId, 1);

			int pointHpNow = 0;
			int	pointHpMax = 0;
			int pointMpNow = 0;
            int pointMpMax = 0;

            GUIUtility.GetHpInfo( charId, ref pointHpNow, ref pointHpMax );
            GUIUtility.GetMpInfo( charId, ref pointMpNow, ref pointMpMax );
			
			
			SetTagValue(prefabChild.textList[(int)ChildIndex.textLVPoint], 0, level, true);
			SetTagValue(prefabChild.textList[(int)ChildIndex.textHPPoint], 1, pointHpNow, true);
			SetTagValue(prefabChild.textList[(int)ChildIndex.textMPPoint], 2, pointMpNow, true);

			// The same ratios drive the two bars and, for HP, the label color.
			float rateHp = GUIUtility.CalcRate( pointHpNow, pointHpMax );
			float rateMp = GUIUtility.CalcRate( pointMpNow, pointMpMax );
			

			UISlider slider = prefabChild.otherGameObjectList[(int)ChildIndex.otherObjHpBar].GetComponent<UISlider>();
			slider.sliderValue = rateHp;

			slider = prefabChild.otherGameObjectList[(int)ChildIndex.otherObjMpBar].GetComponent<UISlider>();
			slider.sliderValue = rateMp;
			
            
			
			// Color comes from the HP ratio first. The slot's outside dim flag then adjusts it by
			// colorChangeRateDim, and the result goes to every non-null label of the slot, not
			// only the numbers.
			Color fontColor = NGUIGlobalSetting.GetFontColorByHpRate( rateHp );
			if( this.isColorChangeFromOuterDim[index] )
			{
				fontColor = this.colorChanger.CalChangeBrightnessColor( fontColor, this.colorChangeRateDim[index], false );
			}
			foreach (UILabel fontChild in prefabChild.textList)
			{
                if (fontChild != null)
                {
				    fontChild.color = fontColor;
                }
			}
		
				
			// Stored under the unit ID, which matches the lookup in IsUpdateLvHpMpEnable.
			this.lastUpdateParam[charId].hpNow = pointHpNow;
			this.lastUpdateParam[charId].mpNow = pointMpNow;
			this.lastUpdateParam[charId].hpMax = pointHpMax;
			this.lastUpdateParam[charId].mpMax = pointMpMax;
			this.lastUpdateParam[charId].level = level;
		}
		
	}
	
	public GameObject GetNameObject(int index)
	{
        // Returns null before the window exists, since prefabChildList isn't available yet.
        if (!this.IsCreateWindow)
        {
            return null;
        }

        return this.windowPrefabTag.prefabChildList[index].textList[(int)ChildIndex.textName].gameObject;
	}

		
        
	/// <summary>
	/// Update.
	/// </summary>
	protected override void UpdateInner()
	{
		// Both refresh paths wait for InitWindowParam, which sets updateInner.
		if ( this.updateInner && this.windowPrefabTag != null)
		{
			//キャラクタータブウィンドウから監視して、
			//値が変わっていたら内部で更新させる。
			if ( this.enableAutoUpdate )
			{
				for( int i=0; i<4; i++ )
				{
					if( this.IsUpdateLvHpMpEnable(i) )
					{
						UpdateLvHpMp(i);
					}
				}
			}
			
			//外部からのドローに従って情報更新させるパターン
			if ( this.isParamUpdate )
			{
				// The trigger path redraws all four slots once and then clears the flag so the
				// next call doesn't repeat it; empty slots are skipped inside UpdateLvHpMp.
				for( int i=0; i<4; i++ )
				{
					UpdateLvHpMp(i);
				}
				this.isParamUpdate = false;
			}
		}
	}
	
	private bool IsUpdateLvHpMpEnable(int index)
	{
		// Reads level, HP and MP straight from the save data and reports true when any of the five
		// differs from what was last drawn, e.g. stored hpNow 30 against current 25; empty slots
		// and IDs outside the array report false.
		bool ret = false;
		
        int charId = GUIUtility.GetUnitIDByOrder( index );
        if ( charId != -1 )
		{
			CUserData userData = dq_main.SaveData.UserData;
			int level = userData.GetLevel(charId, 1);
			int hpNow = userData.GetHp(charId, GETUSER_PARAM.GETUSER_PARAM_NOW);
			int hpMax = userData.GetHp(charId, GETUSER_PARAM.GETUSER_PARAM_MAX);
			int mpNow = userData.GetMp(charId, GETUSER_PARAM.GETUSER_PARAM_NOW);
			int mpMax = userData.GetMp(charId, GETUSER_PARAM.GETUSER_PARAM_MAX);
            
			if (0 <= charId && charId < this.lastUpdateParam.Length)
			{
				if ( this.lastUpdateParam[charId].hpNow != hpNow
				  || this.lastUpdateParam[charId].mpNow != mpNow
				  || this.lastUpdateParam[charId].hpMax != hpMax
				  || this.lastUpdateParam[charId].mpMax != mpMax
				  || this.lastUpdateParam[charId].level != level )
				{
					ret = true;
				}
			}
		}
		
		return ret;
	}


	private void	SetUpdatePram(int opt)
	{
		// Only raises the flag; the actual redraw waits for the next UpdateInner, and the option
		// argument is ignored.
		this.isParamUpdate = true;
	}
	
	public bool GetUpdateParam()
	{
		// True while a trigger-requested refresh is still pending.
		return this.isParamUpdate;
	}
	#endregion
    
	#region 【public メソッド】全般

	/// <summary>
	/// タブをボタンの東西を取る
	/// </summary>
	/// <param name="index">対象キャラ</param>
	/// <param name="status">状態</param>
	public void SetPartyStatus(int index, bool status)
	{
		if( this.partyStatusImgBtn[index] != null )
		{
			this.partyStatusImgBtn[index].Value = status;
		}
	}
    
	/// <summary>
	/// タブ選択状態を全部OFF
	/// </summary>
	public void SelectClear()
	{
		// blockDelegate makes the base ValueChangedDelegate ignore these programmatic changes, so
		// the tap callback reacts only to user input.
		this.blockDelegate = true;
		for( int i=0; i<4; i++ )
		{
			this.SetPartyStatus(i, false);
		}
		this.blockDelegate = false;
	}
    
	/// <summary>
	/// 指定したキャラのタブ選択状態をON
	/// </summary>
	/// <param name="charIndex">対象キャラ</param>
	public void Selected(int charIndex)
	{
		this.blockDelegate = true;
		this.SetPartyStatus(charIndex, true);
		this.blockDelegate = false;
	}
    
	/// <summary>
	/// 現在選ばれているキャラのインデックスを取得
	/// </summary>
	public int GetSelectedIndex()
	{
		// Returns the first slot whose button is on, e.g. 1 when slots 1 and 2 are both on in
		// all-mode; with no tab on, or no button in slot 0, it returns 0.
		int ret = 0;
		
		if( this.partyStatusImgBtn[ret] != null )
		{
			for( int i = 0; i < this.partyStatusImgBtn.Length; i++ )
			{
				if( this.partyStatusImgBtn[i] != null && this.partyStatusImgBtn[i].Value == true )
				{
					ret = i;
					break;
				}
			}
		}
		
		return ret;
	}

	/// <summary>
	///  戦闘不能や石化中は 名称、LVのTextLabelを隠す
	/// </summary>
	public void SetBadStatus( int charIndex, bool enable )
	{
		PrefabChildTag itemPrefabChild = this.windowPrefabTag.prefabChildList[charIndex];

		// enable true hides the name and level labels; HP and MP stay visible.
		itemPrefabChild.textList[(int)ChildIndex.textName].enabled = !enable;
		itemPrefabChild.textList[(int)ChildIndex.textLVPoint].enabled = !enable;
	}

	//暗くする系。ここから
    List< UIWidget >[]	widgets = new List< UIWidget >[4];
	
    /// <summary>
	/// インベントリで使われているキャラクタータブの表示を暗くする
	/// </summary>
	public void SetDisableColor()
	{
		foreach( UIRadioButton rb in this.partyStatusImgBtn )
		{
			if (rb == null)
			{
				continue;
			}

			// Darkens every widget under the tab, then the widgets that ScanUIRadioButtonChild
			// gathered for the slot whose index equals the button's Data.
			this.colorChanger.ChangeBrightness( rb.GetComponentsInChildren< UIWidget >(), ColorChangerSettings.DEFAULT_DARKNESS_RATE,false );
			
			foreach( UIWidget w in this.widgets[ rb.Data ] )
			{
				this.colorChanger.ChangeBrightness( w, ColorChangerSettings.DEFAULT_DARKNESS_RATE,false );
			}
		}
	}
	
	/// <summary>
	/// インベントリで使われているキャラクタータブの表示を暗くしていたのを戻す
	/// </summary>
	public void ResetCharacterTabDefaultColor()
	{
		// Calls Revert on the same ColorChanger that SetDisableColor and EnableCharacterTab
		// darkened through.
		this.colorChanger.Revert();
	}

	//ここまで
	
	/// <summary>
	/// 色を暗くする動作を外から操作する場合に使用するメソッド
	/// </summary>
	/// <param name='sw'>
	/// すべてのキャラ画像をいったん暗く暗くするかどうか
	/// </param>
	/// <param name='rate'>
	/// 暗くする割合
	/// </param>
	public void SetColorFromOutside( bool sw, float rate )
	{
		// Only flags are stored here; label colors change at the next UpdateLvHpMp of each slot,
		// and turning the flag off resets the rate to 0.
		for( int i=0;i<this.isColorChangeFromOuterDim.Length;i++ )
		{
			this.isColorChangeFromOuterDim[i] = sw;
			if( this.isColorChangeFromOuterDim[i] )
			{
				this.colorChangeRateDim[i] = rate;
			}
			else
			{
				this.colorChangeRateDim[i] = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// 色を暗くする動作を外から操作する場合に使用するメソッド
	/// </summary>
	/// <param name='index'>
	/// 指定したキャラ画像のみを暗く
	/// </param>
	/// <param name='sw'>
	/// 暗くするかどうか
	/// </param>
	/// <param name='rate'>
	/// 暗くする割合
	/// </param>
	public void SetColorFromOutside( int index, bool sw, float rate )
	{
		// index is slot order, the same index UpdateLvHpMp uses to read these arrays.
		this.isColorChangeFromOuterDim[index] = sw;
		if( this.isColorChangeFromOuterDim[index] )
		{
			this.colorChangeRateDim[index] = rate;
		}
		else
		{
			this.colorChangeRateDim[index] = 0.0f;
		}
	}
	
	/// <summary>
	/// プレハブの子供を調べてUIRadioButtonがついているプレハブの子供を探し、
	/// UIRadioButtonがついていない子供のUIWidgetを暗くするようにリンクさせる。
	/// </summary>
	private void ScanUIRadioButtonChild()
	{
		// Rebuilds all four lists on each call; a slot without a button keeps an empty list, so
		// later loops over it do nothing.
		for (int i=0; i<widgets.Length; i++)
		{
            widgets[i] = new List<UIWidget>();
            
			if( partyStatusImgBtn[i] != null )
			{
				this.GetWidgets( partyStatusImgBtn[i].transform, widgets[i] );
			}
		}
	}
	
	/// <summary>
	/// プレハブの子供を調べてUIWidgetを取ってくる
	/// </summary>
	private void GetWidgets( Transform t, List<UIWidget> widgets )
	{
		// Collects only the nearest widgets. A child with a UIWidget is added without descending
		// into it, and a child holding a UIPanel is skipped along with its subtree.
		for( int i = 0;i < t.childCount;i++ )
		{
			Transform child = t.GetChild( i );
			
			UIWidget	widget = child.GetComponent<UIWidget>();
			if (widget != null)
			{
				widgets.Add(widget);
			}
			else if( child.GetComponent<UIPanel>() == null )
			{
				this.GetWidgets( child, widgets );
			}
		}
	}
	
	
	
	#endregion
	
	#region 活性・非活性
	
	/// <summary>
	/// キャラクタータブの反応をさせるか.
	/// </summary>
	public void SetEnableAndCollider(bool swEnable, bool swCol)
	{
		// controlIsEnabled governs the button's own handling and the BoxCollider governs touch, so
		// each switch acts separately; tabs without a collider only get the first.
		for (int i=0; i<partyStatusImgBtn.Length; i++)
		{
			if (partyStatusImgBtn[i] != null)
			{
				partyStatusImgBtn[i].controlIsEnabled = swEnable;
				
				BoxCollider col = partyStatusImgBtn[i].gameObject.GetComponent< BoxCollider >();
				if ( col != null )
				{
					col.enabled = swCol;
				}
			}
		}
	}
	
	/// <summary>
	/// キャラクタータブのインプットを受け付けるかどうかを設定する
	/// </summary>
	/// <param name='enable'>
	/// <c>true</c>受け付ける
	/// <c>false</c>受け付けない
	/// </param>
	public void InputEnabled( bool enable )
	{
		// Only colliders change here; controlIsEnabled is left as it is, and Enabled handles that
		// part.
		for (int i=0; i<4; i++)
		{
			if (partyStatusImgBtn[i] != null)
			{
				BoxCollider col = partyStatusImgBtn[i].gameObject.GetComponent< BoxCollider >();
				if ( col != null )
				{
					col.enabled = enable;
				}
			}
		}
	}
	
	/// <summary>
	/// キャラクタータブのタッチによる複数選択、外からのタッチか
	/// </summary>
	/// <param name='enable'>
	/// true複数選択optrin完通し現
	/// false>外からのタッチはできない
	/// </param>
	public void Enabled(bool enable)
	{
		for (int i=0; i<4; i++)
		{
			if (partyStatusImgBtn[i] != null)
			{
				partyStatusImgBtn[i].controlIsEnabled = enable;
			}
		}
	}
	
	
	public void SetActive( int index, bool active )
	{
		// Hides the whole slot object; SetOnePlayerParam uses this for empty slots.
		this.windowPrefabTag.prefabChildList[index].gameObject.SetActive( active );
	}
	
	#endregion
    
	#region 菜食方面から呼ぶメソッド【メソッド】
	
	/// <summary>
	/// キャラクタータブ全体を表示する
	/// メニュー表示状態にして表示
	/// </summary>
	/// <param name='show'>
	/// <c>true</c>表示する
	/// <c>false</c>表示させない
	/// </param>
	public void ShowChar(bool show)
	{
		MoveWindow(show);
	}
	
	
	/// <summary>
	/// キャラクタータブの種類（外からタッチする・フィールド上の下部メニュー）
	/// 外部からタブ押してステータス表示したい時にタブ押した情報とタブのグループを弄る
	/// </summary>
	/// <param name='inputFlag'>
	/// 入力を受け付けるか
	/// </param>
	/// <param name='enableFlag'>
	/// グループも変更するか
	/// </param>
	public void ChangeTabKind(bool inputFlag, bool enableFlag)
	{
		// Sets input and control, slides the strip in, then rereads every slot, which also resets
		// lastUpdateParam and re-records the tab buttons.
		InputEnabled(inputFlag);
		
		Enabled(enableFlag);
		
		MoveWindow(true);
		
		InitWindowParam();
	}
	
	
	/// <summary>
	/// 指定したキャラのタブを押された状態にして別タブを押せないようにするか
	/// </summary>
	/// <param name='index'>
	/// 指定したキャラ
	/// </param>
	public void EnableCharacterTab( int index )
	{
		// Matches tabs by Data, not by array position. The chosen tab is re-enabled, selected and
		// undimmed only when it was disabled; every other tab is disabled and dimmed.
		foreach( UIRadioButton rb in this.partyStatusImgBtn )
		{
			if ( rb == null )
			{
				continue;
			}
			
			if ( rb.Data == index )
			{
				if ( rb.controlIsEnabled == false )
				{
					this.EnableControl( rb );
					
					this.colorChanger.Revert( rb.GetComponentsInChildren< UIWidget >() );
	
					foreach( UIWidget w in this.widgets[ rb.Data ] )
					{
						this.colorChanger.Revert( w );
					}
				}
			}
			else
			{
				rb.controlIsEnabled = false;
				
				this.colorChanger.ChangeBrightness( rb.GetComponentsInChildren< UIWidget >(), ColorChangerSettings.DEFAULT_DARKNESS_RATE, false );

				foreach( UIWidget w in this.widgets[ rb.Data ] )
				{
					this.colorChanger.ChangeBrightness( w, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false );
				}
			}
		}
	}
	
	/// <summary>
	/// 指定したキャラのタブを押された状態にして別タブを押せないようにしていたのを戻す.
	/// </summary>
	/// <param name='index'>
	/// 指定したキャラ.
	/// </param>
	public void RevertEnableCharacterTab( int index )
	{
		bool enabled = true;
		
		foreach( UIRadioButton rb in this.partyStatusImgBtn )
		{
			if ( rb == null )
			{
				continue;
			}
			
			if ( rb.Data == index )
			{
				if ( rb.controlIsEnabled == false )
				{
					this.EnableControl( rb );
				}
			}
			else
			{
				// The other tabs get control back without any change to their selection; the
				// chosen one, if it was disabled, is also selected through EnableControl.
				rb.controlIsEnabled = enabled;
			}
		}

		//念の為戻しておく
		this.ResetCharacterTabDefaultColor();
	}
	
	public void EnableCharacterTab()
	{
		foreach( UIRadioButton rb in this.partyStatusImgBtn )
		{
			if ( rb != null )
			{
				this.EnableControl( rb );
			}
		}

		this.ResetCharacterTabDefaultColor();
	}
	
	private void EnableControl( UIRadioButton btn )
	{
		// Only a disabled button is touched, so calling this on an enabled tab leaves its color
		// and selection alone; enabling a tab here always selects it.
		if ( btn.controlIsEnabled == false )
		{
			btn.controlIsEnabled = true;
			btn.SetColor( Color.white );
			btn.Value = true;
		}
	}
	
	public void DisableCharacterTab()
	{
		foreach( UIRadioButton rb in this.partyStatusImgBtn )
		{
			if ( rb != null )
			{
				rb.controlIsEnabled = false;
			}
		}
	}
	
	public void EnableAllModeOn()
	{
        for ( int i = 0; i < this.partyStatusImgBtn.Length; i++)
		{
			if ( this.partyStatusImgBtn[i] != null)
			{
				// Each tab gets its own group, 100 to 103, before any is turned on, so turning one
				// on doesn't turn off another as it would within a shared group; this lets all
				// four be selected at once.
				this.partyStatusImgBtn[i].SetGroup(100 + i);
				this.partyStatusImgBtn[i].controlIsEnabled = true;
			}
		}
		
		for (int i = 0; i < this.partyStatusImgBtn.Length; i++)
		{
			if ( this.partyStatusImgBtn[i] != null)
			{
				this.partyStatusImgBtn[i].Value = true;
			}
		}
	}

	
	public void EnableAllModeOff()
    {

        // Values are cleared while the tabs are still in separate groups, then each tab is
        // disabled and returned to defaultGroupNo.
        for ( int i = 0; i < this.partyStatusImgBtn.Length; i++)
		{
			if ( this.partyStatusImgBtn[i] != null)
			{
			    this.partyStatusImgBtn[i].Value = false;
			}
		}
        
		for ( int i = 0; i < this.partyStatusImgBtn.Length; i++)
		{
			if ( this.partyStatusImgBtn[i] != null)
			{
				this.partyStatusImgBtn[i].controlIsEnabled = false;
			    this.partyStatusImgBtn[i].SetGroup(this.defaultGroupNo);
			}
		}
	}
	#endregion
}
