/// <summary>
/// Battle status bits as the damage calculation tests them against dq_monster_ai._g_getCurrentStatus:
/// each is the bit of its ACTION_STATUS_E (dq_monster_ai.action_status_name: BIKILT 512, FUBAHA 1024).
/// </summary>
public static class dq_sts
{
	/// <summary>Attack doubled (バイキルト).</summary>
	public const long BTL_SICK_BIKILTO		= 1L << (int)ACTION_STATUS_E.BIKILT;
	/// <summary>Breath damage halved (フバーハ).</summary>
	public const long BTL_SICK_FUBAXA		= 1L << (int)ACTION_STATUS_E.FUBAHA;
	/// <summary>Spell resistance lowered one rank (the defender's resistance type moves down).</summary>
	public const long BTL_SICK_ETC_DIGITAL	= 1L << (int)ACTION_STATUS_E.DIVINE_SPELL;
}
