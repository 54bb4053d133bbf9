/// <summary>
/// Grammatical number as the word functions take it: below 2 is singular (see
/// lang_func.GetSystemWordItem).
/// </summary>
public enum eNUMERUS
{
	NUMERUS_SINGULAR = 1,
}
