/// <summary>
/// The effect scripts of actions, weapons and armour as read from bin_ext (actinfo, wepinfo,
/// arminfo): kept as the text of each file until the action analysis compiles what it runs.
/// </summary>
public static class dq_action_effect
{
	public static string action_effect_text;
	public static string weapon_effect_text;
	public static string armor_effect_text;

	public static void g_InitBtlActionEffect()
	{
		action_effect_text = null;
		weapon_effect_text = null;
		armor_effect_text = null;
	}

	static string Text(BytePtr data, int size)
	{
		return System.Text.Encoding.UTF8.GetString(data.bytes, data.pos, size);
	}

	public static void g_LoadBtlActionEffectFile(BytePtr data, int size, mgCStack stack)
	{
		action_effect_text = Text(data, size);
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
