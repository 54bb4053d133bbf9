/// <summary>
/// What the ground under the control character does to it each step.
/// </summary>
public enum DQMAP_TRAP
{
	DQMAP_TRAP_NONE = 0,
	DQMAP_TRAP_POISON,		// 毒の沼
}
