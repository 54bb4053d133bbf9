/*
 * Declares two UI contracts, both extending IUIPartyBag. The shop contract covers loading, opening
 * and closing with a move number, and checking whether the window is moving or open. It also gives
 * indexed and whole-list access to prefab children, tweens, area panels, other objects, invokes
 * and labels, plus toggles for objects, list lines and cursor blinking. The alchemy pot contract
 * exposes a window utility, a smaller set of those toggles and control of the list's flick area.
 */
using UnityEngine;

internal interface IUIPartyBagShop : IUIPartyBag
{
	// ロード.
	bool Load(bool syn);

	// 開く&閉じる.
	bool Open(int move_no = 0);
	bool Close(int move_no = 0);

	// 動作中かどうか.
	bool GetMove();
	/// <summary>
	/// IsMove and IsOpen are property forms beside GetMove and GetOpen; the interface does not tie
	/// the pairs together, so each implementer keeps them consistent.
	/// </summary>
	bool IsMove { get; }

	// 開いているかどうか.
	bool GetOpen();
	bool IsOpen { get; }

	// アンロード.
	void Destroy();
	
	PrefabChildTag GetPrefabChild(int lno);
	PrefabChildTag [] GetPrefabChildList();

	UITweener GetTween(int lno);
	UITweener [] GetTweenList();

	// < GUI用
	UIAreaItemPanelRadioButton GetAreaPanel(int lno);
	UIAreaItemPanelRadioButton [] GetAreaPanelList();
	DescriptionTag GetDescriptionTag(int lno = 0 );

	GameObject GetOtherGameObject(int lno);
	GameObject [] GetOtherGameObjectList();

	UIButtonInvoke GetInvoke(int lno);
	UIButtonInvoke [] GetInvokeList();

	UILabel GetText(int lno);
	UILabel [] GetTextList();
	
	

	// 表示非表示.
	void EnableObjectColor(GameObject go, bool enb);
	void EnableObjectCollider(GameObject go, bool enb);
	void EnableObjectTweenColor(GameObject go, bool enb);
	void EnableObject(GameObject go, bool enb);
	void SetEnable(bool enb);

	// リストの１行分のオブジェクト
	void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv);

	// リストの点滅をリスタートさせる.
	bool RestartCursorBlinkAll();
}

internal interface IUIPartyBagAlchemyPotFree : IUIPartyBag {

	AlchemyPotWindowUtility WindowUtility {
		get;
	}

	void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv);
	bool RestartCursorBlinkAll();

	void EnableObject(GameObject go, bool enb);
	void SetEnable(bool enb);

	void SetListFlickAreaEnable(bool enb);

}
