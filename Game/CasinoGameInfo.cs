/// <summary>
/// Settings a casino game starts with (from the menu call's values): slot machine and bingo kind.
/// </summary>
public struct CasinoGameInfo
{
	public int m_slot_type;
	public int m_bingo_type;
}
