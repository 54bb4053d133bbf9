using UnityEngine;

/// <summary>
/// A list item that is decided by tapping it again: it finds the item panel above it, which
/// tells a first tap (choose) from a second one (decide).
/// </summary>
public class UITwiceTap : MonoBehaviour
{
	protected UIAreaItemPanelRadioButton twiceTapManager;

	// 上の階層のリストパネルを探す
	protected void GetTwiceTapManager()
	{
		Transform trs = transform.parent;
		while (trs != null && twiceTapManager == null)
		{
			twiceTapManager = trs.GetComponent<UIAreaItemPanelRadioButton>();
			trs = trs.parent;
		}
	}
}
