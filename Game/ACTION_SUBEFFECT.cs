/// <summary>A sub-effect: which effect it belongs to, the sub-status it gives and on whom (subeffect_type bit 1: the hero only, bit 2: all but the hero).</summary>
public class ACTION_SUBEFFECT : CppClass
{
	public ACTION_SUBEFFECT_E action_subeffect_id;
	public ACTION_EFFECT_E action_effect_id;
	public ACTION_SUBSTATUS_E action_substatus_id;
	public int subeffect_type;

	public void Load(ref BytePtr p)
	{
		action_subeffect_id = (ACTION_SUBEFFECT_E)p.GetInt16();
		action_effect_id = (ACTION_EFFECT_E)p.GetInt16();
		action_substatus_id = (ACTION_SUBSTATUS_E)p.GetInt16();
		subeffect_type = p.GetInt16();
	}
}
