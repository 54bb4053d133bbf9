/// <summary>
/// The effect scripts of actions, weapons and armour as read from bin_ext (actinfo, wepinfo,
/// arminfo). An action's scripts are compiled at the load (btl_actspt's compiler) into its
/// dq_Action_Effect, which the action analysis hands to btl_actspt.bactSptCompile and runs. actinfo
/// holds a script a line: the action (ACTION_LIST_E number), its part (judgment, success, failure,
/// actor), then its source, separated by tabs; lines starting with // are comments.
/// </summary>
public static class dq_action_effect
{
	const int SCRIPT_MAX = 4096;

	static dq_Action_Effect[] action_effect = new dq_Action_Effect[(int)ACTION_LIST_E.NUM];

	public static string weapon_effect_text;
	public static string armor_effect_text;

	public static void g_InitBtlActionEffect()
	{
		action_effect = new dq_Action_Effect[(int)ACTION_LIST_E.NUM];
		weapon_effect_text = null;
		armor_effect_text = null;
		btl_actspt.bactSetExtCallInfoTable();
	}

	/// <summary>The compiled scripts of the action (null when it has none).</summary>
	public static dq_Action_Effect GetActionEffect(ACTION_LIST_E action_id)
	{
		if ((int)action_id < 0 || (int)action_id >= action_effect.Length) {
			return null;
		}
		return action_effect[(int)action_id];
	}

	static string Text(BytePtr data, int size)
	{
		return System.Text.Encoding.UTF8.GetString(data.bytes, data.pos, size);
	}

	public static void g_LoadBtlActionEffectFile(BytePtr data, int size, mgCStack stack)
	{
		btl_actspt.bactSptCompileStart();
		foreach (string line in Text(data, size).Split('\n')) {
			string[] f = line.TrimEnd('\r').Split('\t');
			int id;
			if (f.Length < 3 || f[0].StartsWith("//") || !int.TryParse(f[0], out id) || id < 0 || id >= action_effect.Length) {
				continue;
			}
			BytePtr bin = new BytePtr(new byte[SCRIPT_MAX]);
			btl_actspt.bactSptCompile(f[2], ref bin, SCRIPT_MAX);
			dq_Action_Effect eff = action_effect[id] ?? (action_effect[id] = new dq_Action_Effect());
			switch (f[1]) {
			case "judgment": eff.bin_judgment = bin; break;
			case "success": eff.bin_success = bin; break;
			case "failure": eff.bin_failure = bin; break;
			case "actor": eff.bin_actor_effect = bin; break;
			}
		}
		btl_actspt.bactSptCompileEnd();
	}

	public static void g_LoadBtlWeaponEffectFile(BytePtr data, int size, mgCStack stack)
	{
		weapon_effect_text = Text(data, size);
	}

	public static void g_LoadBtlArmorEffectFile(BytePtr data, int size, mgCStack stack)
	{
		armor_effect_text = Text(data, size);
	}
}
