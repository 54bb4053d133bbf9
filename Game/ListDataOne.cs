using UnityEngine;

public class ListDataOne {

	// リストページだけで使用するのに代わりになるクラスがない場合は、
	// それを明示的に継承して表す


	/// <summary>
	/// アイテム番号等保存（Iconの変更に使用）
	/// </summary>
	public int item_no;

	/// <summary>
	/// アイテムタイプ等保存（Itemアイコンの変更に使用）
	/// </summary>
	public int itemType;

	/// <summary>
	/// 選択した場合の戻り値
	/// </summary>
	public int optValue;

	public int optIndex;


	public ListDataOne() {}

	public virtual  void Init()
	{
		// 0 marks an empty entry; the pass lists use -1 for unselectable empties.
		item_no = 0; // NullItemは入らないようにする
		itemType = 0;

		optValue = 0;
		// -1 means the entry points at no position in a source array.
		optIndex = -1;
	}

	public virtual void DebugDump()
	{

		UIDebug.Log("ListDataOne:"
		            + item_no + ":" 
		            + itemType + ":"
		            + optValue + ":"
		            + optIndex);
	} // public void DebugDump()


	public static ListDataOne Create(){
		ListDataOne temp = new ListDataOne();
		temp.Init();
		
		return temp;
	}

} // public class ListDataOne
