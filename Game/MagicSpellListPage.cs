/*
 * Fills one page of a spell list. SetListDataOne turns each source entry, an ACTION_LIST_E, into a
 * ListDataOne, and SetUIRadioButtonFromListDataOne writes its name and selectable state into the
 * row. Once SetPlayerMagicList names a party member, a spell whose MP cost exceeds that member's
 * current MP is shown but disabled.
 */
using UnityEngine;

/// <summary>
/// 呪文リストの1ページ：各行は呪文1つ（ACTION_LIST_E）で、名前を出す。
/// SetPlayerMagicList で使う仲間を決めると、払えない呪文は選べない行になる。
/// </summary>
public class MagicSpellListPage : AbstractGetSetListPage
{
	// 空欄もタッチできるか
	protected bool canTouchEmptyToolItem = true;

	// 呪文を使う仲間（並び順）。-1 なら MP を見ない
	protected int playerOrder = -1;

	/// <summary>
	/// 使う仲間を決める。magicList は並びの確認用（null なら仲間の覚えている呪文のまま）
	/// </summary>
	public void SetPlayerMagicList(int order, ACTION_LIST_E[] magicList)
	{
		playerOrder = order;
	}

	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		object src = getDat(getDatIndex);
		// Any other source type leaves the entry untouched and reports failure.
		if (!(src is ACTION_LIST_E))
		{
			return false;
		}
		orginalDat.Init();
		orginalDat.item_no = (int)(ACTION_LIST_E)src;
		orginalDat.optValue = (int)(ACTION_LIST_E)src;
		orginalDat.optIndex = currentIndex;
		return true;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		if (listItemTag == null)
		{
			return false;
		}
		UILabel label = listItemTag.textList[0];
		ListDataOne src = (dat != null) ? dat.GetData(dataIndex) : null;
		// An item_no of 0 or less counts as an empty row, which is left blank and made touchable
		// or not by canTouchEmptyToolItem.
		if (src != null && src.item_no > 0)
		{
			ACTION_LIST_E actionId = (ACTION_LIST_E)src.optValue;
			setArea.listItemsOpt[dataIndex] = src.optValue;
			setArea.listItemsIndex[dataIndex] = src.optIndex;
			label.text = GetName(actionId);
			setArea.ListItemEnable(dataIndex, CanPay(actionId));
		}
		else
		{
			label.text = string.Empty;
			setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
		}
		return true;
	}

	protected virtual string GetName(ACTION_LIST_E actionId)
	{
		return MsgUtility.GetMagicName(actionId);
	}

	// 仲間の今の MP で払えるか
	protected bool CanPay(ACTION_LIST_E actionId)
	{
		if (playerOrder < 0)
		{
			return true;
		}
		int unitId = GUIUtility.GetUnitIDByOrder(playerOrder);
		int now = 0;
		int max = 0;
		GUIUtility.GetMpInfo(unitId, ref now, ref max);
		// The base cost from the action data goes through GetUseMp for the member's reductions and
		// must not exceed the current MP, so a cost of 8 with 8 MP left is payable.
		return MagicSpellUtility.GetUseMp(unitId, btl_act.bactGetActionData(actionId).usedMP) <= now;
	}
}
