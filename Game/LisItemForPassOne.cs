/// <summary>
/// リスト１データ分クラス
/// </summary>
public class LisItemForPassOne : ListItemOne
{
	/// <summary>
	/// 数
	/// </summary>
	public int			num;

	public LisItemForPassOne() : base() {}
	
	public override void Init()
	{
		base.Init();
		
		num = 0;
	}
	
	public override void DebugDump()
	{
		UIDebug.Log("LisItemForPassOne:"
							+ MsgUtility.GetNameStringForItem(item_no) + "(" + item_no + "):" 
							+ itemType);
	} // public void DebugDump()
	
	
	/// <summary>
	/// Calls Init so num starts at 0, item_no at 0 and optIndex at -1.
	/// </summary>
	public static LisItemForPassOne Create(){
		LisItemForPassOne temp = new LisItemForPassOne();
		temp.Init();
		
		return temp;
	}
	
	
} // public class LisItemForPassOne
