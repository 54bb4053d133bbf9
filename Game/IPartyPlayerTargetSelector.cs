/*
 * Two contracts for choosing a party target, each holding a settable selector object with create
 * and destroy methods. The bag variant also sets up the selection area from a panel, a call
 * target, select, decide and hold delegates, and cursor record data. It then handles activation
 * and double taps, builds the pass list, returns the target index, and resets or positions the
 * selection area.
 */
using UnityEngine;

public interface IPartyPlayerTargetSelector
{
	PartyPlayerTargetSelector partyPlayerTargetSelector {
		get;
		set;
	}

	void CreatePartyPlayerTargetSelector();
	void DestroyPartyPlayerTargetSelector();
	void ShowCharacterWindow(bool show);
}

public interface IPartyPlayerWithBagTargetSelector
{
	PartyPlayerWithBagTargetSelector partyPlayerWithBagTargetSelector {
		get;
		set;
	}

	void CreatePartyPlayerWithBagTargetSelector();
	void DestroyPartyPlayerWithBagTargetSelector();
	void InitPartySelectAreaItem(UIAreaItemPanelRadioButton areaitempanel, MonoBehaviour callTarget, SelectCharacterSelector selectDlg, DecideCharacterSelector decideDlg, OnHoldDelegate holdDlg, CursorRecordData crdat);
	void ActiveItemChar();
	void TwiceTapChar();
	void InitSettingPassList();
	int GetToCharIndex();
	void ResetPartySelectArea(bool nowTouchButtonInfoClearFlag);
	void SetPartySelectAreaIndex(int index);
	void EnablePartySelectHoldDelegate(bool sw);
}
