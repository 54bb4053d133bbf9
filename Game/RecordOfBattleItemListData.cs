/// <summary>
/// Item list entry with no fields of its own. Create builds one and runs the base Init before
/// returning it.
/// </summary>
public class RecordOfBattleItemListData : ListDataOne
{
	public override void Init()
	{
		base.Init();
	}

	public override void DebugDump()
	{
	}

	public static RecordOfBattleItemListData Create()
	{
		RecordOfBattleItemListData recordOfBattleItemListData = new RecordOfBattleItemListData();
		recordOfBattleItemListData.Init();
		return recordOfBattleItemListData;
	}
}
