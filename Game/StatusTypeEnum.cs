/// <summary>
/// Status bits of BTL_AI_PARAM.status_flag: bit 1 &lt;&lt; n for ACTION_STATUS_E n
/// (dq_monster_ai.action_status_name). The callers mix it freely with the long the flags are kept
/// in (GetState() &amp; CONFUSE, (StatusTypeEnum)524288L), so it converts to and from long.
/// </summary>
public readonly struct StatusTypeEnum
{
	public static readonly StatusTypeEnum NONE = new StatusTypeEnum(0L);
	public static readonly StatusTypeEnum CONFUSE = new StatusTypeEnum(1L << (int)ACTION_STATUS_E.CONFUSE);

	readonly long bits;

	StatusTypeEnum(long bits)
	{
		this.bits = bits;
	}

	public static implicit operator long(StatusTypeEnum s)
	{
		return s.bits;
	}

	public static implicit operator StatusTypeEnum(long bits)
	{
		return new StatusTypeEnum(bits);
	}
}
