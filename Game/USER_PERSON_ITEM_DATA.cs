using System;

/// <summary>
/// 個人のアイテム: one item per slot, 0 or less for an empty slot.
/// </summary>
[Serializable]
public class USER_PERSON_ITEM_DATA
{
	public short item_no;

	public USER_PERSON_ITEM_DATA()
	{
		Init();
	}

	public void Init()
	{
		item_no = 0;
	}

	public void CopyTo(USER_PERSON_ITEM_DATA other)
	{
		other.item_no = item_no;
	}
}
