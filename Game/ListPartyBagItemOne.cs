/*
 * Party-bag list entry adding a count and a hukuroIndex. Init resets the ListItemOne fields and
 * then zeroes both, DebugDump logs the item name and hukuroIndex, and Create returns an
 * initialized instance.
 */
using UnityEngine;

public class ListPartyBagItemOne : ListItemOne {

	public int num;

	public int hukuroIndex;
	
	public ListPartyBagItemOne() : base() {}

	// override
	public override void Init()
	{
		base.Init();
		
		num = 0;
		
		hukuroIndex = 0;
	}
	
	// override
	public override void DebugDump()
	{
		UIDebug.Log("ListPartyBagItemOne:" + MsgUtility.GetNameStringForItem(item_no) + "(" + item_no + "):" + itemType + ":hukuro[" + hukuroIndex + "]");

	} // public void DebugDump()

	/// <summary>
	/// 実行者
	/// </summary>
	/// <returns>このクラス</returns>
	public static ListPartyBagItemOne Create(){
		ListPartyBagItemOne temp = new ListPartyBagItemOne();
		temp.Init();
		
		return temp;
	}
	
}
