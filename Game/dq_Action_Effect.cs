/// <summary>The compiled scripts of one action effect: whether it hits (judgment), what it does on success and on failure, and its effect on the actor.</summary>
public class dq_Action_Effect
{
	public BytePtr bin_judgment;
	public BytePtr bin_success;
	public BytePtr bin_failure;
	public BytePtr bin_actor_effect;
}
