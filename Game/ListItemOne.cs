/*
 * Item list entry adding an equipped flag. Init runs the base reset, zeroes item number and type
 * and clears equip, and Create returns an initialized instance usable as a CreateNewData factory.
 */
using UnityEngine;

public class ListItemOne : ListDataOne {

	/// <summary>
	/// 装備中フラグ
	/// </summary>
	public bool equip;
	
	public ListItemOne() : base() {}
	
	public override void Init()
	{
		base.Init();
		
		item_no = 0;
		itemType = 0;
		
		equip = false;
	}
	
	public override void DebugDump()
	{
		UIDebug.Log("ListItemOne:"
							+ item_no + ":" 
							+ itemType + ":"
							+ optValue + ":"
							+ optIndex);
	} // public void DebugDump()
	
	public static ListItemOne Create(){
		ListItemOne temp = new ListItemOne();
		temp.Init();
		
		return temp;
	}
	
}
