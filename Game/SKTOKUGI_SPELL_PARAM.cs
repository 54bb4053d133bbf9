/// <summary>
/// Kinds of special parameter entries in a skill's list.
/// </summary>
public enum SKTOKUGI_SPELL_PARAM
{
	CHECK_MMOTO = 0,
	CHECK_SYUJU,
}
