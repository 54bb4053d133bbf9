/*
 * Lists the virtual pad sizes in a single radio-button panel and keeps the selected row as
 * cursorIndex. Init first sets the cursor from the saved PadSize option, then builds the list and
 * restores that row onto the panel. Activating a row updates the cursor. A double tap or the
 * decide button re-reads the row and calls SettingVirtualPad.DecidePadSize, which reads the size
 * back through GetVirtualPadSize.
 */
using UnityEngine;


/// <summary>
/// バーチャルパッドの大きさ調整ウィンドウ
/// </summary>
public class SettingVirtualPadWindow : ListWindowBase {
	/// <summary>
	/// リストウィンドウの大項目のインデックス(シーン外でも扱うのでクラスの中で定義)
	/// 表示物の名前と同じにすること
	/// </summary>
	private new enum ListIndex {
		/// <summary>
		/// Every member is 0, including LabelDecide, because it is the first member and has no
		/// explicit value.
		/// </summary>
		LabelDecide,

		MoveTween		= 0,
		btnDecide		= 0,
		AreaPanel6x1Page1	= 0,
	}

	/// <summary>
	/// Index into padSizeTBL: 0 selects Large and 1 selects Small. Any other value makes
	/// GetVirtualPadSize throw an IndexOutOfRangeException.
	/// </summary>
	private int cursorIndex;

	// 定数.
	readonly VirtualPadWindow.VirtualPadSize[] padSizeTBL = new VirtualPadWindow.VirtualPadSize[]{
		VirtualPadWindow.VirtualPadSize.Large,
		VirtualPadWindow.VirtualPadSize.Small,
	};

	public override void Init() {
		UIDebug.Log("SettingVirtualPadWindow Init");

		// The cursor has to be set from save data before RestoreCursor reads it at the end of
		// Init.
		InitCusrorRecord();

		InitItemList(null, new UIAreaItemPanelRadioButton[] { windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1] });
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaPanel6x1Page1], (int)ListIndex.AreaPanel6x1Page1);

		InitDisplayTagIndex();
		SetButtonStyle();

		RestoreCursor(GetCursorIndex());
	}

	protected override void SetButtonStyle() {
		// The decide button is linked to PressDecide by its name string; PressDecide has no other
		// caller in this class.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.btnDecide],
										  this, "PressDecide",
										  0f);
	}

	protected override void ActiveItemItem() {
		UIDebug.Log("VPad ActiveItem");
		base.ActiveItemItem();

		SetSelectSize();
    }

    protected override void TwiceTapItem() {
		UIDebug.Log("Vpad TwiceTap");
		DecisePadSize();
	}

	private void SetSelectSize() {
		// The row index becomes the size index, so the order of rows in the list must match
		// padSizeTBL.
		int index = itemListItem.index;
		SetCursorIndex(index);
	}

	private void DecisePadSize() {
		// The cursor is refreshed before the flow reads it, so the size that gets stored is the
		// row that was tapped.
		SetSelectSize();
		StateFlowBaseTemplate<SettingVirtualPad, SettingVirtualPadStatus>.Get().DecidePadSize();
	}

	// プライベート関数.
	private void PressDecide() {
		DecisePadSize();
	}

	public override void InitCusrorRecord() {
		SetCursorIndex(dq_main.SaveData.UiOption.PadSize);
	}

	private void RestoreCursor(int lastCursor) {
		var listItemPanel = itemListItem.areaItemPanel;
		listItemPanel.DisableListbaseItem();
		listItemPanel.Reset();

		// The saved index is used as the selected button, the first active button and the touch
		// button, so all three point to the same row.
		listItemPanel.selectBtnIndex = lastCursor;
		listItemPanel.SetFirstActiveRadioButton(listItemPanel.selectBtnIndex);
		listItemPanel.activeFirstButton = listItemPanel.listItems[listItemPanel.selectBtnIndex];
		listItemPanel.onEnableSetTouchButton = listItemPanel.listItems[listItemPanel.selectBtnIndex];
		listItemPanel.SetNowTouchButtonFromOutside(listItemPanel.selectBtnIndex);
	}

	private void SetCursorIndex(int setIdx) {
		cursorIndex = setIdx;
	}

	private int GetCursorIndex() {
		return cursorIndex;
	}

	public VirtualPadWindow.VirtualPadSize GetVirtualPadSize() {
		return padSizeTBL[cursorIndex];
	}
}
