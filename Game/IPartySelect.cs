/*
 * Contract for a party selection window. Init receives prefab tags, a battle list result and index
 * data. Callers then set the decide callback, move the window, toggle icons, set actions and write
 * label text, tags and values.
 */
using UnityEngine;

public interface IPartySelect
{
	void Init(PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PartySelect.PartySelectIndexData indexData);
	void SetDecidePartyMemberMethod(DecideTargetPartyCharacter d);
	void MoveWindow(bool forward);
	void SetCharSelWindowIconEnabled(int order, bool enable);
	void SetAction(BattleCommand cmd, ACTION_LIST_E actionId, int optIndex);
	void ActiveItemCharcter();
	void TwiceTapCharcter();
	void SetLabelTextPartySelect(UILabel label, int msgNo);
	void SetTagStringPartySelect(UILabel label, int no, string str, bool reCreate = false);
	void SetTagValuePartySelect(UILabel label, int no, int val, bool reCreate = false);
}
