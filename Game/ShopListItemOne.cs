/*
 * A shop list row that adds an item count, an equip byte and an enable flag to the base list data.
 * Create returns an initialised row.
 */
using UnityEngine;

public class ShopListItemOne : ListDataOne
{
	public int			num;
	public byte			equip;
	public bool			enable;

	public ShopListItemOne():base()
	{
	}
	
	public override void Init() {
		base.Init();
		this.num = 0;
		// 255 is the default equip value here and in Set; the sell list page shows the item's own
		// icon only for rows with 255.
		this.equip = 255;
		this.enable = true;
	}
	
	public void Set(int id, int num = 1, byte equip = 255)
	{
		this.item_no = id;
		this.num = num;
		this.equip = equip;
	}

	public override void DebugDump()
	{
		string pName;
		pName = MsgUtility.GetNameStringForItem(this.item_no);
		UIDebug.Log("ShopListItemOne:" + pName + "(" + this.item_no + "):" + this.itemType);
	}
	
	public static new ShopListItemOne Create() {
		ShopListItemOne one = new ShopListItemOne();
		one.Init();
		return one;
	}
	
	/// <summary>
	/// Unlike Create, these entries are not passed through Init.
	/// </summary>
	public static new ShopListItemOne[] DimCreate(int length) {
		ShopListItemOne[] dim = new ShopListItemOne[length];
		for(int i = 0; i < length; i++) {
			dim[i] = new ShopListItemOne();
		}
		return dim;
	}
}
