/// <summary>An action effect and the status it puts on (ACTION_STATUS_E.NULL for none).</summary>
public class ACTION_EFFECT : CppClass
{
	public ACTION_EFFECT_E action_effect_id;
	public ACTION_STATUS_E action_status_id;

	public void Load(ref BytePtr p)
	{
		action_effect_id = (ACTION_EFFECT_E)p.GetInt16();
		action_status_id = (ACTION_STATUS_E)p.GetInt16();
	}
}
