/// <summary>
/// The window of the battle menu where a monster group is chosen as target: one line per group
/// (its name and how many stand), the range of the chosen action, and the command it is for.
/// </summary>
public class MonsterSelectWindow : GUIDelayWindow
{
	public const int GROUP_NUM = 4;

	public string[] targetName = new string[GROUP_NUM];
	public int[] targetNum = new int[GROUP_NUM];
	public TARGET_RANGE targetRange = TARGET_RANGE.ONE;
	public BattleCommand selectCommand = BattleCommand.None;
	public ACTION_LIST_E selectAction = ACTION_LIST_E.NULL;
	public int selectOrder = -1;
	public GROUP_ID selectGroupId = GROUP_ID.NONE;
	public short selectGroupListId = -1;

	public void ClearTargetSelectWindow()
	{
		for (int i = 0; i < GROUP_NUM; i++) {
			targetName[i] = string.Empty;
			targetNum[i] = 0;
		}
	}

	public void SetTargetName(int index, string name, int num)
	{
		if (index < 0 || index >= GROUP_NUM) {
			return;
		}
		targetName[index] = name;
		targetNum[index] = num;
	}

	/// <summary>Back to no target chosen.</summary>
	public void ResetTarget()
	{
		selectGroupId = GROUP_ID.NONE;
		selectGroupListId = -1;
	}

	public void SetTargetRange(TARGET_RANGE range)
	{
		targetRange = range;
	}

	public void SetSelectCommand(BattleCommand command, ACTION_LIST_E action)
	{
		selectCommand = command;
		selectAction = action;
	}

	/// <summary>Starts choosing for the member at order, from the given monster, over the range.</summary>
	public void StartMonsterSelect(int order, GROUP_ID group_id, short group_list_id, TARGET_RANGE range)
	{
		selectOrder = order;
		selectGroupId = group_id;
		selectGroupListId = group_list_id;
		targetRange = range;
	}
}
