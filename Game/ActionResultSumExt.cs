/// <summary>
/// The unsigned form of ActionResultSum.CreateVISObj that btl_viscom.WizSkillAndTensionCommands calls with (uint) slot
/// counts. It forwards to the int version.
/// </summary>
public static class ActionResultSumExt
{
	public static VIS_COMMAND_OBJ CreateVISObj(this ActionResultSum sum, brsCAction result, uint target_num, uint self_num, bool add_list = true)
	{
		return sum.CreateVISObj(result, (int)target_num, (int)self_num, add_list);
	}
}
