/*
 * Ability list entry adding a usable flag and an MP adjustment, both cleared by Init after the
 * base reset. DebugDump reads item_no as an ACTION_LIST_E ability, and Create returns an
 * initialized instance.
 */
using UnityEngine;

public class ListAbilityOne : ListDataOne {

	public bool useable;

	public int adjustUsedMP;

	public ListAbilityOne() : base() {}

	public override void Init()
	{
		base.Init();
		
		useable = false;

		adjustUsedMP = 0;
	}
	
	public override void DebugDump()
	{
		UIDebug.Log("ListMagicSpellOne:"
					+ MsgUtility.GetAbilityName((ACTION_LIST_E)item_no) + "(" + item_no + "):" 
					+ itemType + ":"
					+ adjustUsedMP + ":"
		            + useable);
	} // public void DebugDump()
	
	
	public static ListAbilityOne Create(){
		ListAbilityOne temp = new ListAbilityOne();
		temp.Init();
		
		return temp;
	}
}
