using System;

/// <summary>
/// 袋のアイテム: item number (0 or less is an empty slot) and how many.
/// </summary>
[Serializable]
public class USER_ITEM_DATA
{
	public short item_no;
	public short num;

	public USER_ITEM_DATA()
	{
		Init();
	}

	public void Init()
	{
		item_no = 0;
		num = 0;
	}

	public void CopyTo(USER_ITEM_DATA other)
	{
		other.item_no = item_no;
		other.num = num;
	}
}
