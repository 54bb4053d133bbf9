using UnityEngine;

/// <summary>
/// Travel-spell destination entry: item_no is the destination's map number.
/// </summary>
public class ListRulaDestinationOne : ListDataOne {

	public ListRulaDestinationOne() : base() {}

	public override void DebugDump()
	{
		UIDebug.Log("ListRulaDestinationOne:"
					+ MagicSpellUtility.GetRulaMapTitle(item_no) + "(" + item_no + "):"
					+ optIndex);
	}

	public static ListRulaDestinationOne Create(){
		ListRulaDestinationOne temp = new ListRulaDestinationOne();
		temp.Init();

		return temp;
	}
}
