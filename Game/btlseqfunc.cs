/// <summary>
/// Battle state bits as btl_ext_func tests them against a character's status word: each bit is
/// 1 shifted by the ACTION_STATUS_E number (paralysis 0x8, sleep 0x10, confusion 0x40000, the
/// same masks CDQStatusEffectManager tests).
/// </summary>
public static class btlseqfunc
{
	public const long BTLSTAT_PARALYSIS		= 1L << (int)ACTION_STATUS_E.PARALYSIS;
	public const long BTLSTAT_SLEEP			= 1L << (int)ACTION_STATUS_E.SLEEP;
	/// <summary>Illusion (attacks miss): the blind pose.</summary>
	public const long BTLSTAT_BLIND			= 1L << (int)ACTION_STATUS_E.MANUSA;
	public const long BTLSTAT_GUARDON		= 1L << (int)ACTION_STATUS_E.GUARD;
	/// <summary>Spells sealed: the caster has forgotten its spells.</summary>
	public const long BTLSTAT_FORGET		= 1L << (int)ACTION_STATUS_E.MAHOTON;
	public const long BTLSTAT_CONFUSION		= 1L << (int)ACTION_STATUS_E.CONFUSE;
	public const long BTLSTAT_POISON_HIGH	= 1L << (int)ACTION_STATUS_E.POISON_HIGH;
	public const long BTLSTAT_POISON		= 1L << (int)ACTION_STATUS_E.POISON;
	/// <summary>Curse: the weakened face, as the cursed sub status takes the weakened pose.</summary>
	public const long BTLSTAT_WEAK			= 1L << (int)ACTION_STATUS_E.CURSE;
}
