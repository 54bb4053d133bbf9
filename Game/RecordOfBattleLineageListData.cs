/// <summary>
/// Lineage list entry with no fields of its own. Create returns a new instance already initialized
/// by the base Init.
/// </summary>
public class RecordOfBattleLineageListData : ListDataOne
{
	public override void Init()
	{
		base.Init();
	}

	public override void DebugDump()
	{
	}

	public static RecordOfBattleLineageListData Create()
	{
		RecordOfBattleLineageListData recordOfBattleLineageListData = new RecordOfBattleLineageListData();
		recordOfBattleLineageListData.Init();
		return recordOfBattleLineageListData;
	}
}
