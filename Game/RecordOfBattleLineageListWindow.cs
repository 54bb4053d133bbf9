/*
 * Runs the paged lineage list window of the battle record screen. Init registers a circular list
 * with three item panels and loads a saved cursor from the field-menu cursor buffer.
 * SetLineageList then builds 14 placeholder entries and the lineage page data. It sets the page
 * counts, validates or chooses a cursor, and restores the panel, the highlighted button and the
 * starting page from that cursor. The PressBtn setter records which button was pressed and
 * switches colliders to match, while Open and Close play one special tween forward or in reverse.
 */
using UnityEngine;

public class RecordOfBattleLineageListWindow :
	RecordOfBattleListWindowBase
{
	/// <summary>
	/// Items per page: it sizes the placeholder array and the page data, and scales the page index
	/// in GetSelectIndex.
	/// </summary>
	public const int ITEM_NUM_PER_PAGE = 14;
	private const string subTitlePath = "Clip/MiniTitle/Label_MiniTitle";

	/// <summary>
	/// Cursor loaded in Init and handed to the base at the start of SetLineageList.
	/// </summary>
	private CursorRecordData	recordLastCursor;
	private	nsRecordOfBattle.
		MonsterListPressBtnc	pressBtn;
	private	GameObject			subTitle;

	/// <summary>
	/// Index into windowPrefabTag.tweenSpecialPlayList, shared by Open and Close.
	/// </summary>
	private enum SpecialTweenIndex
	{
		LINEAGE_LIST_MOVE = 0,
	}

	public override void Init()
	{
		base.Init();

		this.InitGameObjectReference();

		// Registers three radio-button panels for the circular list; the next step makes the first
		// one current at index 0.
		base.InitItemList(this.windowPrefabTag.circularList[0],
						  new UIAreaItemPanelRadioButton[]
						  {
							  this.windowPrefabTag.areaItemPanelList[0],
							  this.windowPrefabTag.areaItemPanelList[1],
							  this.windowPrefabTag.areaItemPanelList[2],
						  });

		base.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);

		this.InitCusrorRecord();

		this.recordLastCursor = new CursorRecordData();

		FieldMenuCursorRecordBuffer	tmpBuff	= FieldMenuCursorRecordBuffer.Get();
		int							tmpId	= (int)StateFlowManager.
													StateMode.
													RECORD_OF_BATTLE;

		// Saved cursor data is looked up by the RECORD_OF_BATTLE state mode id.
		this.recordLastCursor = tmpBuff.GetCursorRecordData(tmpId);
		this.recordLastCursor.id = 0;	// 何の意味もない.
		this.recordLastCursor.type = 0;	// 何の意味もない.

		// Assigning through the property, not the field, also clears the common button and reverts
		// colliders.
		this.PressBtn	= nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public void InitGameObjectReference()
	{
		Transform	tg = this.windowPrefabTag.gameObject.transform;

		RecordOfBattleUI.FindObject(ref this.subTitle,
									tg,
									RecordOfBattleLineageListWindow.
										subTitlePath);
	}

	public void SetLineageList()
	{
		// Hands the saved cursor to the base before the list and page manager are rebuilt.
		this.SetCursorRecordData(this.recordLastCursor);

		this.SettingItemPanelDefault();

		// 一旦、空のリストを作る
		RecordOfBattleLineageListData[]	tmpListData =
			new RecordOfBattleLineageListData
				[RecordOfBattleLineageListWindow.ITEM_NUM_PER_PAGE];

		for (int i = 0;
			 i < RecordOfBattleLineageListWindow.ITEM_NUM_PER_PAGE;
			 i++) {
			tmpListData[i] = new RecordOfBattleLineageListData();
			// Slots are numbered 0 to 13 in order.
			tmpListData[i].item_no = i;
		}

		// Page data for the LINEAGE list type, 14 items per page, with entries made by the
		// RecordOfBattleLineageListData factory.
		this.listPageData = ListPageData.Create(
										(int)nsRecordOfBattle.MonsterListType.
											LINEAGE,
										RecordOfBattleLineageListWindow.
											ITEM_NUM_PER_PAGE,
										RecordOfBattleLineageListData.Create);

		// 空のリストを初期設定する
		RecordOfBattleGetSetLineageListPage	tmpPage =
									new RecordOfBattleGetSetLineageListPage();

		tmpPage.SetItemData(tmpListData);

		tmpPage.SetListPageData(this.listPageData,
								tmpPage.GetBagItemData,
								RecordOfBattleLineageListWindow.
									ITEM_NUM_PER_PAGE);

		// The logical page count comes from the page data just built, so it must follow
		// ListPageData.Create.
		this.circularManager.SetLogicalPageNum(this.listPageData.
													totalPageNum);

		this.circularManager.ResetPageManager(true,
												true);

		this.circularManager.InitPageNum(null,	// Editor用のページ数表示に使用
										 PageCounter.
											PageNumberDisp.Text,
											null,
											null);

		// 検索の範囲を設定する
		RecordOfBattleGetSetLineageListPage	tmpPage2 =
									new RecordOfBattleGetSetLineageListPage();
		CursorRecordData					tmpLastCursor =
									this.GetLastCursorRecordData();
		// On the first visit an initial position is chosen. Otherwise the saved cursor is checked,
		// corrected if the check fails, and reset if the correction fails too.
		if (tmpLastCursor.IsSet() == false) {
			// 初回

			// 自動で選ばれる場所を検索する.
			tmpPage2.DecideInitialCursorPosition(this.listPageData,
												 tmpLastCursor);
			// DEBUG
			tmpLastCursor.Dump();
		} else {
			int	tmpCheckRet = tmpPage2.
				CheckCursorPosition(this.listPageData,
									tmpLastCursor);
			if (tmpCheckRet != (int)RecordOfBattleGetSetLineageListPage.
										ERR_CURSOR.SUCCESS) {
				UIDebug.Log("CusorData is invald.");
				// DEBUG
				tmpLastCursor.Dump();

				// CorrectCursorPosition receives the error code from the check, so the kind of
				// correction depends on which check failed.
				if (tmpPage2.CorrectCursorPosition(tmpCheckRet,
													this.listPageData,
													tmpLastCursor) == false) {
					// 補正できなかった
					tmpLastCursor.Reset();
				}
				// DEBUG
				tmpLastCursor.Dump();
			}
		}

		// 前回終了時のアイテムパネルにする.
		this.itemListItem.SetUIAreaItemPanel(
								this.windowPrefabTag.areaItemPanelList[(int)AreaItemPanel.LIST],
								(int)AreaItemPanel.LIST);

		// Fills the list panel with the page held by the cursor, which may have been reset above.
		tmpPage2.SetUIAreaItemPanelFromListPageData(
												this.itemListItem.areaItemPanel,
												this.listPageData,
												tmpLastCursor.GetPage(),
												null);

		// カーソルを復元する
		int	tmpBtnIndex = tmpLastCursor.GetCursor();
		// The button index stored in the cursor becomes the highlighted slot on that page.
		this.RestoreCursor(tmpBtnIndex);

		// 内部リストに収めたパネルに格納した
		this.circularManager.SetPageNum();

		// 初期表示開始ページを設定する
		this.circularManager.RestartInitialPanel(
										this.circularManager.
											GetCircularPage(0),
										tmpLastCursor.GetPage());

		// Runs after the panels and cursor have been restored.
		WindowUtility.ClearColliderListInfo();
	}

	public override bool Open()
	{
		int	playIndex = (int)RecordOfBattleLineageListWindow.
									SpecialTweenIndex.LINEAGE_LIST_MOVE;

		// Open plays the tween forward; Close plays the same entry in reverse.
		this.windowPrefabTag.tweenSpecialPlayList[playIndex].PlayForward();

		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;

		return true;
	}

	public override bool Close()
	{
		int	playIndex = (int)RecordOfBattleLineageListWindow.
									SpecialTweenIndex.LINEAGE_LIST_MOVE;

		this.windowPrefabTag.tweenSpecialPlayList[playIndex].PlayReverse();

		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;

		return true;
	}

	public nsRecordOfBattle.MonsterListPressBtnc PressBtn
	{
		get
		{
			return this.pressBtn;
		}

		set
		{
			// None and Select clear the state flow's common button and revert the recorded
			// colliders. Any other value, such as Disp, instead disables colliders under this
			// window's GameObject.
			if (value == nsRecordOfBattle.MonsterListPressBtnc.None ||
				value == nsRecordOfBattle.MonsterListPressBtnc.Select) {
				// このウィンドウに関連する汎用ボタンの選択を解除し、
				// ヒエラルキーに記録された当たり判定情報を
				// 全て再設置、全員再生する
				StateFlowBaseTemplate<
						FieldRecordOfBattle,
						FieldRecordOfBattleStatus>.
							Get().PressBtn = PressCommonButton.None;

				WindowUtility.RevertObjectCollider();
			} else {
				// 汎用ウィンドウの全ての当たり判定を再生し、
				// 現在active状態にある
				// ヒエラルキーに記録された当たり判定情報を全員停止する
				WindowUtility.EnableObjectCollider(this.gameObject, false);
			}

			// The field is stored after the colliders are changed, whatever the value.
			this.pressBtn = value;
		}
	}

	public void PressDispBtn()
	{
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Disp;
	}

	// 押された場所を返す.
	public int GetSelectIndex()
	{
		// The flat index is page * 14 + button; for example, page 2, button 3 gives 31.
		int	pageIndex		= this.circularManager.currentPanelIndex;
		int	oneItemIndex	= this.areaItemPanel.selectBtnIndex;

		int	selectIndex		=
			pageIndex * RecordOfBattleLineageListWindow.ITEM_NUM_PER_PAGE +
			oneItemIndex;

		// With page 0 and no selected button (-1), the sum is -1, and 0 is returned in its place.
		if (selectIndex == -1) {
			return 0;
		} else {
			return selectIndex;
		}
	}

	protected override void ActiveItemItem()
	{
		// Select is set before the base handles activation, so colliders are reverted first.
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Select;

		base.ActiveItemItem();
	}

	protected override void TwiceTapItem()
	{
		// A double tap acts the same as pressing the display button.
		this.PressDispBtn();
	}

	// 見出し部分のラベルをセットする.
	public void SetSubTitleLabel()
	{
		int		msgNo	= 61739;
		// The label gets both the text and the message id it came from.
		string	msg		= MessageManager.GetCommonMsgBody(msgNo, true);

		UILabel	tmpLabel	= this.subTitle.GetComponent<UILabel>();
		tmpLabel.text		= msg;
		tmpLabel.messageId	= msgNo;
	}

	public override void Dispose()
	{
		// References are cleared, and the base Dispose runs, only when memory-leak measuring is
		// on; otherwise the method does nothing.
		if (UIDebug.IsMeasuresMemoryLeak == true) {
			this.subTitle		= null;
			this.recordLastCursor	= null;

			base.Dispose();
		}
	}
}
