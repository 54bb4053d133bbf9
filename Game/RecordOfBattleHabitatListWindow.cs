/*
 * Drives the habitat page of the battle record. It collects every used home entry into a list,
 * splits that list into pages of four for a circular page manager, and lights the matching map
 * areas. Init must run first: it finds the map and subtitle objects, wires both page-turn
 * delegates to OnChangePage and fetches the stored cursor record. SetHabitatList then builds the
 * data and restores the cursor. The PressBtn setter is the shared switch that blocks the window's
 * colliders while a display press is pending and restores them otherwise.
 */
using UnityEngine;

public class RecordOfBattleHabitatListWindow : RecordOfBattleListWindowBase
{
	/// <summary>
	/// Items per page. Both GetSelectIndex and the page count in SetHabitatList derive from this
	/// value.
	/// </summary>
	public const int ITEM_NUM_PER_PAGE = 4;

	private const string subTitlePath = "Clip/MiniTitle/Label_MiniTitle";

	private CursorRecordData recordLastCursor;

	private int lastCursorIndex;

	private RecordOfBattleHabitatListData[] habitatListData;

	private nsRecordOfBattle.MonsterListPressBtnc pressBtn;

	/// <summary>
	/// Count of used home entries from the last SetHabitatList. It is static so GetDispNum can read
	/// it without an instance.
	/// </summary>
	private static int dispNum = 0;

	private GameObject mapObj;

	private GameObject subTitle;

	private static string mapObjPath = "Clip/Map";

	private enum ListIndex
	{
		/// <summary>
		/// Shared map tween slot for home entries from index 36 up. An item number at or above this
		/// value lights this slot instead of an area of its own.
		/// </summary>
		OFF_MAP = 36
	}

	private enum SpecialTweenIndex
	{
		HABITAT_LIST_MOVE = 0
	}

	public nsRecordOfBattle.MonsterListPressBtnc PressBtn
	{
		get
		{
			return pressBtn;
		}
		set
		{
			// None and Select clear the common-button press on the field flow and restore
			// colliders. Any other value, such as Disp, disables this window's colliders.
			if (value == nsRecordOfBattle.MonsterListPressBtnc.None || value == nsRecordOfBattle.MonsterListPressBtnc.Select)
			{
				StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn = PressCommonButton.None;
				WindowUtility.RevertObjectCollider();
			}
			else
			{
				WindowUtility.EnableObjectCollider(base.gameObject, false);
			}
			pressBtn = value;
		}
	}

	public static int GetDispNum()
	{
		return dispNum;
	}

	public override void Init()
	{
		base.Init();
		InitGameObjectReference();
		InitItemList(base.windowPrefabTag.circularList[0], base.windowPrefabTag.areaItemPanelList[0], base.windowPrefabTag.areaItemPanelList[1], base.windowPrefabTag.areaItemPanelList[2]);
		ChangeCurrentUIAreaItemPanel(base.windowPrefabTag.areaItemPanelList[0]);
		circularManager.SetDelegateWhenMoveBack(OnChangePage);
		circularManager.SetDelegateWhenMoveForward(OnChangePage);
		InitCusrorRecord();
		recordLastCursor = new CursorRecordData();
		FieldMenuCursorRecordBuffer fieldMenuCursorRecordBuffer = FieldMenuCursorRecordBuffer.Get();
		// Takes the shared cursor record from the field menu buffer, then zeroes its id and type.
		int id = 44;
		recordLastCursor = fieldMenuCursorRecordBuffer.GetCursorRecordData(id);
		recordLastCursor.id = 0;
		recordLastCursor.type = 0;
		// dispNum is static, so it is cleared here to drop a count left over from an earlier
		// window.
		dispNum = 0;
		lastCursorIndex = 0;
	}

	public void InitGameObjectReference()
	{
		Transform transform = base.windowPrefabTag.gameObject.transform;
		RecordOfBattleUI.FindObject(ref mapObj, transform, mapObjPath);
		RecordOfBattleUI.FindObject(ref subTitle, transform, "Clip/MiniTitle/Label_MiniTitle");
	}

	public void OnChangePage(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Read before the panel switch so it reflects the page being left. A value of -1 means
		// nothing was selected, and then the new page gets no selection.
		int selectBtnIndex = areaItemPanel.selectBtnIndex;
		ChangeCurrentUIAreaItemPanel(base.windowPrefabTag.areaItemPanelList[setPhysicalPageIndex]);
		itemListItem.SetUIAreaItemPanel(base.windowPrefabTag.areaItemPanelList[setPhysicalPageIndex]);
		RecordOfBattleGetSetHabitatListPage recordOfBattleGetSetHabitatListPage = new RecordOfBattleGetSetHabitatListPage();
		recordOfBattleGetSetHabitatListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex);
		// When a slot was selected, the cursor moves to the first slot of the new page and is
		// activated, which also updates lastCursorIndex.
		if (selectBtnIndex != -1)
		{
			areaItemPanel.selectBtnIndex = 0;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = null;
			if (IsTouchListItem())
			{
				areaItemPanel.onEnableSetTouchButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			}
			ActiveItemItem();
		}
		// Map highlighting follows the selection on every page turn.
		SetActiveArea();
	}

	public void SetHabitatList()
	{
		SetCursorRecordData(recordLastCursor);
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		dispNum = 0;
		// This is the first of two passes over the home list. It counts the used entries so the
		// array can be sized exactly; the second pass stores each used entry's index as item_no,
		// in ascending order.
		for (int i = 0; i < 43; i++)
		{
			if (sudueMonsterList.mHomeList[i].used)
			{
				dispNum++;
			}
		}
		habitatListData = new RecordOfBattleHabitatListData[dispNum];
		int setNum = 0;
		for (int j = 0; j < 43; j++)
		{
			if (sudueMonsterList.mHomeList[j].used)
			{
				habitatListData[setNum] = new RecordOfBattleHabitatListData();
				habitatListData[setNum].item_no = j;
				// Stops as soon as every counted entry has been stored.
				if (++setNum == dispNum)
				{
					break;
				}
			}
		}
		int restPageNum;
		// Rounds the page count up. For example, 9 entries give 9 / 4 = 2 full pages plus 1
		// partial page, so 3 pages; 8 entries give exactly 2.
		if (dispNum % ITEM_NUM_PER_PAGE != 0)
		{
			restPageNum = 1;
		}
		else
		{
			restPageNum = 0;
		}
		int totalListNum = dispNum / ITEM_NUM_PER_PAGE + restPageNum;
		listPageData = ListPageData.Create(totalListNum, ITEM_NUM_PER_PAGE, RecordOfBattleHabitatListData.Create);
		RecordOfBattleGetSetHabitatListPage recordOfBattleGetSetHabitatListPage = new RecordOfBattleGetSetHabitatListPage();
		recordOfBattleGetSetHabitatListPage.SetItemData(habitatListData);
		recordOfBattleGetSetHabitatListPage.SetListPageData(listPageData, recordOfBattleGetSetHabitatListPage.GetBagItemData, dispNum);
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true, true);
		circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Text, null, null);
		RecordOfBattleGetSetHabitatListPage cursorSetter = new RecordOfBattleGetSetHabitatListPage();
		// An unset record gets a chosen starting position. A set record is checked against the new
		// page data, corrected if the check returns nonzero, and reset if correction fails.
		CursorRecordData lastCursorRecordData = GetLastCursorRecordData();
		if (!lastCursorRecordData.IsSet())
		{
			cursorSetter.DecideInitialCursorPosition(listPageData, lastCursorRecordData);
			lastCursorRecordData.Dump();
		}
		else
		{
			int checkResult = cursorSetter.CheckCursorPosition(listPageData, lastCursorRecordData);
			if (checkResult != 0)
			{
				UIDebug.Log("CusorData is invald.");
				lastCursorRecordData.Dump();
				if (!cursorSetter.CorrectCursorPosition(checkResult, listPageData, lastCursorRecordData))
				{
					lastCursorRecordData.Reset();
				}
				lastCursorRecordData.Dump();
			}
		}
		// Fills the panel for the recorded page, with OnNoHabitatDat passed as the callback.
		cursorSetter.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, lastCursorRecordData.GetPage(), OnNoHabitatDat);
		RestoreCursor(lastCursorRecordData.GetCursor());
		circularManager.SetPageNum();
		circularManager.RestartInitialPanel(circularManager.CurrentPanel, lastCursorRecordData.GetPage());
		WindowUtility.ClearColliderListInfo();
	}

	private void OnNoHabitatDat(bool sw, int pageNo)
	{
		if (sw)
		{
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
	}

	public void OpenHabitatList()
	{
		base.windowPrefabTag.tweenSpecialPlayList[(int)SpecialTweenIndex.HABITAT_LIST_MOVE].PlayForward();
	}

	public void CloseHabitatList()
	{
		base.windowPrefabTag.tweenSpecialPlayList[(int)SpecialTweenIndex.HABITAT_LIST_MOVE].PlayReverse();
	}

	public override bool Open()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		OpenHabitatList();
		return true;
	}

	public override bool Close()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		CloseHabitatList();
		return true;
	}

	public int GetSelectIndex()
	{
		// Flat index into habitatListData. For example, panel 2, slot 1 gives 4 * 2 + 1 = 9. The
		// -1 check only catches panel 0 with no selected slot, which it maps to 0.
		int pageTopIndex = ITEM_NUM_PER_PAGE * circularManager.currentPanelIndex;
		int slotIndex = areaItemPanel.selectBtnIndex;
		int selectIndex = pageTopIndex + slotIndex;
		if (selectIndex == -1)
		{
			return 0;
		}
		return selectIndex;
	}

	public void PressDispBtn()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Disp;
	}

	protected override void ActiveItemItem()
	{
		// Setting Select first restores colliders. The flat index is then stored for
		// GatLastCursorIndex before the base class activates the item.
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Select;
		lastCursorIndex = GetSelectIndex();
		base.ActiveItemItem();
	}

	protected override void TwiceTapItem()
	{
		// A double tap acts like the display button, so PressBtn disables the window's colliders.
		PressDispBtn();
	}

	public int GatLastCursorIndex()
	{
		return lastCursorIndex;
	}

	public void SetHomeListIcon()
	{
		PrefabChildTag component = mapObj.GetComponent<PrefabChildTag>();
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		// Entries 0 to 35 each have their own map tween, reached through the conversion table.
		// Each tween is played with its entry's used flag.
		for (int i = 0; i < 36; i++)
		{
			int tweenIndex = CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[i];
			bool sw = sudueMonsterList.mHomeList[i].used;
			component.tweenList[tweenIndex].Play(sw);
		}
		bool offMapSw = false;
		// Entries 36 to 42 share the off-map tween, which is on when any of them is used.
		for (int j = 0; j < 7; j++)
		{
			if (sudueMonsterList.mHomeList[36 + j].used)
			{
				offMapSw = true;
				break;
			}
		}
		int offMapIndex = (int)ListIndex.OFF_MAP;
		component.tweenList[offMapIndex].Play(offMapSw);
	}

	public void SetActiveArea()
	{
		PrefabChildTag component = mapObj.GetComponent<PrefabChildTag>();
		int selected = GetSelectIndex();
		// Plays the highlight tween for the selected entry's area and resets every other area
		// tween. An element that is not a TweenDelayPlay is only logged.
		for (int i = 0; i < 36; i++)
		{
			if (i == habitatListData[selected].item_no)
			{
				int selectedTweenIndex = CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[i];
				component.tweenSpecialPlayList[selectedTweenIndex].PlayForward();
				continue;
			}
			int tweenIndex = CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[i];
			TweenDelayPlay tweenDelayPlay = component.tweenSpecialPlayList[tweenIndex] as TweenDelayPlay;
			if (tweenDelayPlay != null)
			{
				tweenDelayPlay.ResetAndStopAllTween();
			}
			else
			{
				Debug.Log("Element is not \"TweenDelayPlay\"!");
			}
		}
		int offMapIndex = (int)ListIndex.OFF_MAP;
		// An off-map selection highlights the shared off-map slot; otherwise that slot is reset as
		// well.
		if (habitatListData[selected].item_no >= offMapIndex)
		{
			component.tweenSpecialPlayList[offMapIndex].PlayForward();
			return;
		}
		TweenDelayPlay offMapTweenDelayPlay = component.tweenSpecialPlayList[offMapIndex] as TweenDelayPlay;
		if (offMapTweenDelayPlay != null)
		{
			offMapTweenDelayPlay.ResetAndStopAllTween();
		}
		else
		{
			Debug.Log("Element is not \"TweenDelayPlay\"!");
		}
	}

	public override void InitCusrorRecord()
	{
		cursorRecordList.InitCusrorRecord(BackupCursorOnList, null, RestoreCursorAndActiveFirstButtonOnList);
	}

	protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
	{
		// A negative saved cursor leaves the panel as it is. Otherwise that slot becomes the
		// selected slot and the first active button, and in touch mode also the touched button.
		if (lastCursor >= 0)
		{
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			if (IsTouchListItem())
			{
				areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
			}
		}
	}

	public void ResetListTouch()
	{
		ResetLastTouchListItem();
	}

	public void SetSubTitleLabel()
	{
		int msgId = 61738;
		string commonMsgBody = MessageManager.GetCommonMsgBody(msgId, true);
		UILabel component = subTitle.GetComponent<UILabel>();
		component.text = commonMsgBody;
		component.messageId = msgId;
	}

	public int GetAreaId(int selected)
	{
		// Converts a flat list index to its home entry number, then to a map tween index through
		// the conversion table.
		int areaCode = GetAreaCode(selected);
		return CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[areaCode];
	}

	public int GetAreaCode(int selected)
	{
		return habitatListData[selected].item_no;
	}

	public override void Dispose()
	{
		// References are released, and the base disposal runs, only when the memory-leak
		// measurement flag is on.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			subTitle = null;
			mapObj = null;
			habitatListData = null;
			recordLastCursor = null;
			base.Dispose();
		}
	}
}
