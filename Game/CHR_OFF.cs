/// <summary>
/// Its only member, BTL, has the value 0 and is the default.
/// </summary>
public enum CHR_OFF
{
	BTL,
}
