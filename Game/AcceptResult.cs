/// <summary>
/// The value a boot task of an AcceptFlag type carries (main_val).
/// </summary>
public enum AcceptResult
{
	ARE_NONE = 0,
	ARE_FIRST_BATTLE_MAIN_CHECK,
}
