/// <summary>
/// A page of the tactics list: each row is one tactic (its PLAYER_AI_TYPE in listItemsOpt) shown
/// by its name; the member's current tactic is marked by itemType 1.
/// </summary>
public class BattleTacticsListPage : AbstractGetSetListPage
{
	// 空欄もタッチできるか
	protected bool canTouchEmptyToolItem = true;

	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		object src = getDat(getDatIndex);
		if (!(src is PLAYER_AI_TYPE))
		{
			return false;
		}
		orginalDat.Init();
		orginalDat.item_no = (int)(PLAYER_AI_TYPE)src + 1;
		orginalDat.optValue = (int)(PLAYER_AI_TYPE)src;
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
		if (src != null && src.item_no > 0)
		{
			setArea.listItemsOpt[dataIndex] = src.optValue;
			setArea.listItemsIndex[dataIndex] = src.optIndex;
			label.text = MsgUtility.GetBattleTacticsString((PLAYER_AI_TYPE)src.optValue);
			setArea.ListItemEnable(dataIndex, true);
		}
		else
		{
			label.text = string.Empty;
			setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
		}
		return true;
	}
}
