/*
 * Battle spell list for one party member. InitListItemArea keeps a cursor record for each of four
 * party orders and builds the spell pages across two physical panels rotated by the circular list;
 * page turns redraw the new logical page. Selecting a spell shows its description and a Use
 * button, which is greyed out when MP is short. Pressing Use, or double tapping, writes the spell
 * to BattleListResult and moves the state flow to self, ally or enemy targeting by the spell's
 * target direction. It then marks the choice decided, which stops further selection handling.
 */
using Debug = cpp.Debug;
using UnityEngine;
using ButtonExNo = BattleListButtons.No;

public class BattleMagicList : BattleListBase
{
	#region field

	private BattleListButtons _buttons;
	private BattlePartySelect _partySelect;

	/// <summary>
	/// Page helper recreated on each SetListItems call; WhenPageChange reuses it to draw later
	/// pages.
	/// </summary>
	MagicSpellNoTouchEmptyListPage _itemListPage;
	/// <summary>
	/// Last cursor for each party order. The records are created once, so positions persist across
	/// InitListItemArea calls on the same instance.
	/// </summary>
	private CursorRecordData[] _recordLastCursor;
	#endregion

	#region const
	public const int TYPE_BATTLE_MAGIC_ONEPERSON = 5010;
	#endregion

	#region property
	/// <summary>
	/// Two physical panels; the logical page count comes from the spell list.
	/// </summary>
	public override int PageMax { get { return 2; } }
	#endregion

	#region protected

	protected override void InitInner() { }
	#endregion

	public void InitListItemArea( BattlePartySelect partySelect )
	{
		_partySelect	= partySelect;

		if( _recordLastCursor == null )
		{
			_recordLastCursor			= new CursorRecordData[ 4 ];
			for( var i = 0; i < _recordLastCursor.Length; i++ )
			{
				_recordLastCursor[ i ]	= new CursorRecordData();
				_recordLastCursor[ i ].Reset();
				// Each record's id equals the party order it belongs to.
				_recordLastCursor[ i ].id		= i;
				_recordLastCursor[ i ].type		= TYPE_BATTLE_MAGIC_ONEPERSON;
			}
		}

		// PlayerOrder, set by Init, must be 0 to 3 to index the records.
		SetListItems(PlayerOrder);
	}

	public void InitDescriptionArea()
	{
		SetDescriptionArea();
	}



	public void InitButtons(BattleListButtons buttons)
	{
		_buttons = buttons;
	}

	private void SetListItems(int order)
	{
		SetCursorRecordData( _recordLastCursor[ order ] );

		// --------------
		// 表示するリストを取得
		// --------------
		listPageData = utility.ApplyMagicSpellList( ListUtility.MagicListType.Battle, order, this.ItemNumInPage );


		// ---------------
		// サーキュラーリストの総ページ数を再設定する
		// ---------------
		this.SetupCircularList( listPageData.totalPageNum, this.PageMax );


		// --------------
		// 初回表示用アイテムリスト初期化
		// --------------
		_itemListPage = new MagicSpellNoTouchEmptyListPage();

		// ----------------
		// 初回表示カーソル取得＆データ記録
		// ----------------
		CursorRecordData certainlyCursor = this.GetLastCursorRecordData();
		// An unset record gets an initial position. A stored one is checked against the current
		// list and, if invalid, corrected, or reset when correction fails.
		if (certainlyCursor.IsSet() == false)
		{
			_itemListPage.DecideInitialCursorPosition(listPageData, certainlyCursor);
			certainlyCursor.Dump();
		}
		else
		{
			int error = _itemListPage.CheckCursorPosition(listPageData, certainlyCursor);
			if (error != 0)
			{
				UIDebug.Log("CusorData is invald.");
				certainlyCursor.Dump();
				if (!_itemListPage.CorrectCursorPosition(error, listPageData, certainlyCursor))
				{
					certainlyCursor.Reset();
				}
				certainlyCursor.Dump();
			}
		}

		// ================
		// 表示
		// ================

		// ---------------
		// アイテムウィンドウの表示位置に移動
		// ---------------
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);	// Kindを0で固定にしたい

		// ---------------
		// 魔法一覧
		// ---------------
		_itemListPage.SetPlayerMagicList(order, null);

		// ---------------
		// アイテム描画
		// ---------------
		_itemListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, certainlyCursor.GetPage(), this.WhenNoItemPage);

		// ---------------
		// アイテムカーソル移動
		// ---------------
		this.RestoreCursor(certainlyCursor.GetCursor());
		// Circular page 0 is restarted at the cursor's page, matching the page just drawn.
		circularManager.RestartInitialPanel(circularManager.GetCircularPage( 0 ), certainlyCursor.GetPage());		// 初期化

		// ---------------------------------
		// 操作結果保存：アイテム有効数一覧を保持しておく
		// ---------------------------------
		this.ValidAreaItemNum = listPageData.totalValidDataNum;
	}

	private void WhenNoItemPage(bool sw, int pageNo)
	{
		// Acts only when the page has no items.
		if (!sw) return;

		// テキスト
		this.SetNoItemLabelText( BattleCommand.Spell );

		// タッチ処理は必要ない。：Clear AreaItemPanel Touch config.
		itemListItem.areaItemPanel.ClearTouchInfo();
	}


	protected override void ActiveItemItem()
	{
		// Once a choice is decided, selection changes are ignored.
		if (Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("ActiveItem");

		// ---------------
		// ベース処理
		// ---------------
		base.ActiveItemItem();

		// ---------------
		// 説明文追記
		// ---------------
		this.SetDescriptionText();

		// ---------------
		// 魔法名ラベルを閉じる
		// ---------------
		this.ShowWhat(false);

		// Show.
		this.ShowDescriptionWindow(true);
	}

	protected override void TwiceTapItem()
	{
		if (Result.IsDecide)
		{
			return;
		}

		UIDebug.Log("TwiceTap");

		if (!this.CanUse())
		{
			return;
		}
		// A double tap presses the left decision button, whose index depends on the layout; -1
		// means there is none.
		int index = _buttons.GetLeftButtonInvokeIndex();
		if (index != -1) this.PrefabChildTag[2].setInvokeList[index].PlayInvoke();	// 使用
	}

	protected override void WhenPageChange(bool forward, int physicalPage, int logicalPage)
	{
		// カーソル位置を保持
		var selectBtnIndex = this.areaItemPanel.selectBtnIndex;

		UIAreaItemPanelRadioButton tmpItemPanel = this.windowPrefabTag.areaItemPanelList[physicalPage];

		// ---------------
		// アイテムウィンドウの表示位置に移動
		// ---------------
		this.ChangeCurrentUIAreaItemPanel(tmpItemPanel, 0);
		this.itemListItem.SetUIAreaItemPanel(tmpItemPanel, 0);	// Kindを0で固定にしたい

		// ---------------
		// アイテム描画
		// ---------------
		_itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, listPageData, logicalPage, this.WhenNoItemPage);

		// If the old page had a selection, the cursor moves to the first item of the new page.
		if (selectBtnIndex != -1)
		{
			this.UpdateCursorIndex(0);
		}
	}

	/// <summary>
	/// Called by name from the Use button wired in SetButtonStyle. The panel is rebound to the
	/// current physical panel so the option read is the spell selected on the visible page.
	/// IsDecide is set after the branch, including when the direction is unknown.
	/// </summary>
	private void PressButtonUse()
	{
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);

		ACTION_LIST_E actionId = (ACTION_LIST_E)this.itemListItem.GetListItemsOption();
		Result.UseMagicId = actionId;

		TARGET_DIR targetDir = btl_act.bactGetActionData(actionId).direction;
		switch (targetDir)
		{
			case TARGET_DIR.ME:		this.UseForMe(); break;
			case TARGET_DIR.ENEMY:	this.UseForEnemySide(); break;
			case TARGET_DIR.SIDE:	this.UseForAllySide(actionId); break;
			default :
				Debug.AssertMsg(false, "invalid direction: {0}", targetDir);
				break;
		}

		Result.IsDecide = true;
	}

	private void UseForMe()
	{
		Result.TargetGroupId = GROUP_ID.HEROES;
		// Self-targeted spells use the caster's own party order as the target.
		Result.TargetGroupListId = (short)this.PlayerOrder;
		StateFlowBaseTemplate<BattleCommandMenuMagic,BattleCommandMenuMagicStatus>.Get().ToUseParty();
	}

	private void UseForAllySide( ACTION_LIST_E actionId )
	{
		// Single-target ally spells open party selection after handing the action to it; other
		// ally spells skip target selection.
		if( ListAndCharaSelectWindow.IsTargetRangeOne(actionId) )
		{
			this._partySelect.SetAction(BattleCommand.Spell,actionId,0);
			StateFlowBaseTemplate<BattleCommandMenuMagic,BattleCommandMenuMagicStatus>.Get().ToUseWithSelect();
		}
		else
		{
			StateFlowBaseTemplate<BattleCommandMenuMagic,BattleCommandMenuMagicStatus>.Get().ToUseNoTargetSelect();
		}
	}

	private void UseForEnemySide()
	{
		StateFlowBaseTemplate<BattleCommandMenuMagic,BattleCommandMenuMagicStatus>.Get().ToUseWithEnemySelect();
	}

	protected override void SetDescriptionText()
	{
		if (itemListItem.IsValidSelect())
		{
			ACTION_LIST_E actionId = (ACTION_LIST_E)itemListItem.GetListItemsOption();
			int unitId = GUIUtility.GetUnitIDByOrder(PlayerOrder);
			// The list and party-select descriptions get the same text, switched to the
			// MP-shortage variant when the cost exceeds current MP.
			if (this.MPIsNotEnough(actionId))
			{
				DescriptionMsg.SpellMpNotEnough(this.GetDescriptionCMessageList(), actionId, unitId);
				DescriptionMsg.SpellMpNotEnough(this.GetDescriptionCMessagePartySelect(), actionId, unitId);
			}
			else
			{
				DescriptionMsg.Spell(this.GetDescriptionCMessageList(), actionId, unitId);
				DescriptionMsg.Spell(this.GetDescriptionCMessagePartySelect(), actionId, unitId);
			}
		}
	}

	protected override void SetButtonStyle()
	{
		// Runs only for a valid selection: the buttons are reset, set to the one-button layout,
		// shown, captioned with message 60300 and wired to PressButtonUse. The button is disabled
		// afterwards when the spell cannot be cast.
		if (itemListItem.IsValidSelect())
		{
			// ボタンの表示状態を元に戻す
			_buttons.ResetDisp();
			// ボタンレイアウト設定
			_buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button1);

			_buttons.SetActive(true);

			// 使用ボタン
			var btnLabel = this.PrefabChildTag[2].textList[0];
			this.LabelWindow.SetLabelTextListAndChara(btnLabel, 60300);
			UIButtonInvoke btnInvoke = this.PrefabChildTag[2].setInvokeList[0];
			UIButtonInvoke.SetInvokeParameter(btnInvoke, this, "PressButtonUse", 0f);

			if (!CanUse()) _buttons.DisableDisp(ButtonExNo._1);
		}
	}

	private bool CanUse()
	{
		ACTION_LIST_E actionId = (ACTION_LIST_E)itemListItem.GetListItemsOption();
		if (MPIsNotEnough(actionId))
		{
			return false;
		}
		// This action also needs current MP above zero even when its cost is covered; for example,
		// a cost of 0 with 0 MP is refused.
		if (actionId == ACTION_LIST_E.MAHOAGERU)
		{
			var unitId = GUIUtility.GetUnitIDByOrder( this.PlayerOrder );
			var nowMp = dq_main.SaveData.UserData.GetMp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
			if( nowMp <= 0 )
			{
				return false;
			}
		}
		return true;
	}

	private bool MPIsNotEnough(ACTION_LIST_E actionId)
	{
		CUserData data = dq_main.SaveData.UserData;
		int unitId = GUIUtility.GetUnitIDByOrder(PlayerOrder);

		// True only when the cost is strictly above current MP. A cost of 8 with 5 MP is not
		// enough; a cost of 5 with 5 MP is enough.
		if ( GetUseMp(actionId) > data.GetMp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW))
		{
			return true;
		}
		return false;
	}


	private int GetUseMp(ACTION_LIST_E actionId)
	{
		var actData = btl_act.bactGetActionData(actionId);
		// The raw cost from the action data is passed through MagicSpellUtility with this unit's
		// ID, so the cost compared can differ per unit.
		return MagicSpellUtility.GetUseMp( this.UnitID, actData.usedMP );
	}

	#region dispose

	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			_buttons = null;
			_partySelect = null;
			_itemListPage = null;
			_recordLastCursor = null;
		}

		base.Dispose();
	}
	#endregion
}
