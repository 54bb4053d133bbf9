// What one step of the action-list play did.
public enum DQ_BTSTEP
{
	DQ_BTSTEP_LOOP,
	DQ_BTSTEP_LOOP_END,
	DQ_BTSTEP_LOOP_BATTLE_END,
}
