/*
 * Shows a list of ranks in one area panel, marking each won rank with a crown and letting a row be
 * touched only when the next rank is won, or when it is the last row. Init must run first, because
 * it creates the panel utility that Open later resets. Open and Close both clear the stored button
 * press. Double-tapping a row records a Fix press, which callers poll through PressBtn.
 * BlinkEnable starts or stops the blinking of the selected row and the fix button.
 */
using UnityEngine;

/// <summary>
/// ランクリストのウインドウ.
/// </summary>
public class iRankListWindow : ShopDelayWindow
{
	/// <summary> リストエリアの種類. </summary>
	private enum eAreaItemPanel : int
	{
		/// <summary>
		/// The index given to GetAreaPanel by every method here; all the code works on this one
		/// panel.
		/// </summary>
		AreaPanel8x1 = 0,
	}

	/// <summary> リストの情報 </summary>
	private enum eListText : int
	{
		Name = 0,
		Gold,
		Label2,
	}
	
	/// <summary> 王冠アイコンのスプライト名. </summary>
	private const string ICON_CROWN = "_crown";

	/// <summary> TweenPlayer のインデックス値. </summary>
	private enum eTween : int
	{
		/// <summary>
		/// Indices into windowPrefabTag.tweenList; Open plays WindowNormal and List031_0.
		/// </summary>
		RankList = 0,
		WindowNormal,
		List031_0,
	}

	/// <summary> タッチ入力で起動したボタンの SendMessage 用 のメソッド名. </summary>
	private enum eInvoke : int
	{
		/// <summary>
		/// The index given to GetInvoke to reach the fix button, whose Background child blinks in
		/// BlinkEnable.
		/// </summary>
		FixBtn = 0,
	}
	/// <summary> 回復ボタンの背景オブジェクト. </summary>
	private const string FIX_BTN_BG_OBJ = "Background";

	/// <summary> 押されたボタンの保持先. </summary>
	private eRankListPressBtn pressBtn;

	/// <summary> エリアパネルのユーティリティ. </summary>
	private UIAreaItemPanelUtility areaItemPanelUtility;
	
	/// <summary> 初期化. </summary>
	public override void Init()
	{
		int i;
		// Becomes the default active row: the first row i whose following rank i+1 is won. For
		// example, with three rows where rank 1 is not won and rank 2 is, row 0 is passed over and
		// anError becomes 1.
		int anError = -1;

		this.areaItemPanelUtility = new UIAreaItemPanelUtility();

		UIAreaItemPanelRadioButton areaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
		
		if(areaPanel != null)
		{
			// リストパネルを初期化する.
			this.areaItemPanelUtility.SetUIAreaItemPanel(areaPanel, (int)eAreaItemPanel.AreaPanel8x1);
			
			areaPanel.ClearTouchInfo();

			int length = areaPanel.listItems.Length;

			for(i = 0; i < length; ++i)
			{
				bool isVictory = iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)i);
				
				bool anExists;
				
				// The last row has no following rank, so it counts as available.
				// SetEnableAreaPanel uses the same rule, so the default row is the first row that
				// gets enabled.
				if(i != length-1)
				{
					anExists = iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)(i+1));
				}
				else
				{
					anExists = true;
				}
				
				// Only the first match is kept; later rows never replace it.
				if(anExists && anError == -1)
				{
					anError = i;
				}
				
				ListItemTag itemTag = areaPanel.listItems[i].GetComponent<ListItemTag>();
				
				// 勝利している場合は王冠アイコンを付ける.
				if(isVictory == true)
				{
					// Sprite slot 0 gets the crown only for won ranks; rows for ranks not won are
					// left as they are.
					itemTag.spriteList[0].spriteName = iRankListWindow.ICON_CROWN;
					itemTag.spriteList[0].enabled = true;
				}
			}
			
			// デフォルトのアクティブボタンを設定する.
			areaPanel.activeFirstButton = areaPanel.listItems[anError];
			// アクティブ位置を設定する.
			areaPanel.SettingActiveFirstButton();

			// 二回タップでの挙動.
			areaPanel.twiceTapScriptWithMethodToInvoke = this;
			// A double tap calls PressFixBtn by this name, which stores Fix for callers to read
			// from PressBtn.
			areaPanel.twiceTapMethodToInvoke = "PressFixBtn";

			// エリアパネルのボタンでタッチ入力を行った時の、説明ウインドウの動かし方.
			areaPanel.MoveDescriptionWindow(false);
		}
	}
	
	/// <summary>開く.
	/// </summary>
	public bool Open()
	{
		this.pressBtn = eRankListPressBtn.None;
		
		
		// When rank A is won, both tweens jump to their end at once instead of animating.
		if(iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.A))
		{
			// Aならすぐ表示.
			int anIndex = (int)eTween.WindowNormal;
			
			bool anImmediate = true;
			
			GameObject anOpenCloseObject = null;
			
			
			anOpenCloseObject = this.windowPrefabTag.tweenList[anIndex].gameObject;
			
			this.SetPrefabTagTweenWhinished(anIndex, anOpenCloseObject, null);
			
			this.windowPrefabTag.tweenList[anIndex].PlayImmediate(anImmediate);
			
			
			anIndex = (int)eTween.List031_0;
			
			anOpenCloseObject = this.windowPrefabTag.tweenList[anIndex].gameObject;
			
			this.SetPrefabTagTweenWhinished(anIndex, anOpenCloseObject, null);
			
			this.windowPrefabTag.tweenList[anIndex].PlayImmediate(anImmediate);
			
			
			
			UIAreaItemPanelRadioButton anAreaPanel = null;
			
			anAreaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
			
			// Overwrites description tween slot 0 with slot 1, so slot 0 refers to the slot 1
			// tween from then on.
			anAreaPanel.descriptionTag.tweenList[0] = anAreaPanel.descriptionTag.tweenList[1];
		}
		
		
		// The steps below run whether or not the base Open succeeds; only the return value reports
		// the result.
		bool ret = (this.Open((int)eShopTween.In) == true) ? true : false;
		
		BlinkEnable(true);
		
		// Uses the utility created in Init.
		this.areaItemPanelUtility.Reset(false);
		
		SetEnableAreaPanel();
		
		return ret;
	}
	
	/// <summary> 閉じる.
	/// </summary>
	public bool Close()
	{
		// Clearing the press here keeps an old press from being read after the window reopens.
		this.pressBtn = eRankListPressBtn.None;

		return this.Close((int)eShopTween.Out);
	}
	
	
	
	/// <summary> 回復ボタンを押した時の SendMessage() のメソッド.
	/// </summary>
	public void PressFixBtn()
	{
		this.pressBtn = eRankListPressBtn.Fix;
	}

	
	/// <summary>
	/// 押されたボタンを返す.
	/// </summary>
	public eRankListPressBtn PressBtn
	{
		get { return this.pressBtn; }
	}
	
	/// <summary>
	/// ラジオボタンが押されたインデックス値を返す.
	/// </summary>
	/// <returns></returns>
	public int GetPressRadioBtn()
	{
		UIAreaItemPanelRadioButton areaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
		
		if(areaPanel != null)
		{
			return areaPanel.selectBtnIndex;
		}
		
		// Returns -1 when the panel cannot be found.
		return -1;
	}
	
	/// <summary>
	/// Labelの名前を参照する.
	/// </summary>
	/// <returns></returns>
	public string GetPressRadioBtnLabelName()
	{
		UIAreaItemPanelRadioButton areaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
		
		if(areaPanel != null)
		{
			// Reads text slot 0 of the selected row; returns an empty string when there is no
			// panel.
			ListItemTag listItem = areaPanel.listItems[areaPanel.selectBtnIndex].GetComponent<ListItemTag>();
			
			return listItem.textList[0].text;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// コライダーと色の設定.
	/// </summary>
	public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		// リストの中身の色変更.
		GameObject itemObj = area.listItems[line].gameObject;
		// Color and collider are set separately, though SetEnableAreaPanel always passes the same
		// value for both.
		this.EnableObjectColor(itemObj, enb_col, null);
		
		// ボタンのタッチ可否の変更.
		this.EnableObjectCollider(itemObj, enb_inv);
	}

	
	
	/// <summary> AreaPanelの色.
	/// </summary>
	public override void SetEnable(bool enb)
	{				
		// Row states are worked out again before the blinking changes.
		SetEnableAreaPanel();
		
		BlinkEnable(enb);
	}
	
	/// <summary> AreaPanelの色.
	/// </summary>
	public void SetEnableAreaPanel()
	{
		int i;
		bool enb_col;
		bool enb_inv;
				
		UIAreaItemPanelRadioButton areaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
		
		if(areaPanel != null)
		{
			int length = areaPanel.listItems.Length;
			bool anComplete;
			
			for(i=0; i<length; ++i)
			{
				if(i != length-1)
				{
					// Row i is enabled only if rank i+1 is won. For example, a won rank 1 enables
					// row 0.
					anComplete = iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)(i+1));
				}
				else
				{
					anComplete = true;
				}
				
				if(!anComplete)
				{
					// まだクリアしていない場合は、無効色.
					enb_col = false;
					enb_inv = false;
				}
				else
				{
					// クリアしているなら、有効色.
					enb_col = true;
					enb_inv = true;
				}
					
				SetEnableListLine(areaPanel, i, enb_col, enb_inv);
			}
		}
	}
	
	
	/// <summary> ボタンの色つけ.
	/// </summary>
	public void BlinkEnable(bool sw)
	{
		// 決定ボタンのラジオボタンを点滅させる.
		UIAreaItemPanelRadioButton areaPanel = this.GetAreaPanel((int)eAreaItemPanel.AreaPanel8x1);
		
		if(areaPanel != null)
		{
			// A negative index means no row is selected, so the row blink is skipped.
			if(areaPanel.selectBtnIndex >= 0)
			{
				UIRadioButton trueButton = areaPanel.listItems[areaPanel.selectBtnIndex];
				
				if(trueButton != null)
				{
					trueButton.targetTweenColor.enabled = sw;
					
					if(!sw)
					{
						// When blinking stops, the row is set to trueColor.from so it does not
						// stay at a color from partway through the blink.
						trueButton.SetColor(trueButton.trueColor.from);
					}
				}
			}
		}

		GameObject fixBtnObj = this.GetInvoke((int)eInvoke.FixBtn).gameObject;
		fixBtnObj = fixBtnObj.transform.FindChild(iRankListWindow.FIX_BTN_BG_OBJ).gameObject;

		TweenColor skillBtnTweenColor = fixBtnObj.GetComponent<TweenColor>();
		skillBtnTweenColor.enabled = sw;
		
		if(!sw)
		{
			// The fix button background is set to the tween's end color.
			skillBtnTweenColor.color = skillBtnTweenColor.to;
		}
	}
	
	/// <summary>
	/// 破棄.
	/// </summary>
	public override void Dispose()
	{
		// The utility is dropped only under the memory-leak debug flag; base.Dispose always runs.
		if(UIDebug.IsMeasuresMemoryLeak == true)
		{
			this.areaItemPanelUtility = null;
		}
		
		base.Dispose();
	}
}
