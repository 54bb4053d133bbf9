/// <summary>How the battle message for one target is made: which effect to tell, whether it worked, which lines to hide.</summary>
public class TARGET_MSG_INFO : CppClass
{
	public brsCAction result;
	public bool is_success;
	public bool could_action;
	public ACTION_EFFECT_E default_effect;
	public ACTION_SUBEFFECT_E default_sub_effect;
	public bool is_use_only_default_effect;
	public bool is_use_action_id_target;
	public ACTION_LIST_E action_id_target;
	public bool is_effect_zero;
	public bool is_state_already;
	public bool is_state_overwrite;
	public bool is_mikawashi;
	public bool is_jibaku;
	public bool is_tame_reset;
	public bool hide_msg;
	public bool hide_standard_msg;
	public bool hide_extended_msg;
	public bool hide_dead_msg;
	public bool show_blank_msg;
}
