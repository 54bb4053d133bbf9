/// <summary>A joint action of several units (team technique): the action, who takes part and how many times it runs.</summary>
public class VIS_TECH_INFO : CppClass
{
	public const int ACT_MAX = 4;

	public ACTION_LIST_E action_id;
	public int act_num;
	public int exec_num;
	public int[] act_scene_id = new int[ACT_MAX];
}
