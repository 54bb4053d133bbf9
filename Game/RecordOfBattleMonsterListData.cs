/// <summary>
/// Entry type for the monster record list, with no fields of its own; Create builds one and calls
/// Init before returning it.
/// </summary>
public class RecordOfBattleMonsterListData :
	ListDataOne
{
	public RecordOfBattleMonsterListData()
	{
	}

	public override void Init()
	{
		base.Init();
	}

	public override void DebugDump()
	{
	}

	public static RecordOfBattleMonsterListData Create()
	{
		RecordOfBattleMonsterListData tmpData = new RecordOfBattleMonsterListData();
		tmpData.Init();
		return tmpData;
	}
}
