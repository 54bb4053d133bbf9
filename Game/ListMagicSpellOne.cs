/*
 * Magic spell list entry adding a usable flag and an MP adjustment, both cleared by Init after the
 * base reset. DebugDump reads item_no as an ACTION_LIST_E spell, and Create returns an initialized
 * instance.
 */
using UnityEngine;

public class ListMagicSpellOne : ListDataOne {

	public bool useable;

	public int adjustUsedMP;

	public ListMagicSpellOne() : base() {}

	public override void Init()
	{
		base.Init();
		
		useable = false;

		adjustUsedMP = 0;
	}
	
	public override void DebugDump()
	{
		UIDebug.Log("ListMagicSpellOne:"
					+ MsgUtility.GetMagicName((ACTION_LIST_E)item_no) + "(" + item_no + "):" 
					+ itemType + ":"
					+ adjustUsedMP + ":"
					+ useable);
	} // public void DebugDump()
	
	
	public static ListMagicSpellOne Create(){
		ListMagicSpellOne temp = new ListMagicSpellOne();
		temp.Init();
		
		return temp;
	}
}
