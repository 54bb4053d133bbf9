/// <summary>
/// 戦闘基本サウンド (dq_battle.btlMainInfo.BasicSndID) の番号: 28 is the one the DEAD damage
/// reaction plays (btl_playseqfunc).
/// </summary>
public enum eBtlBasicSND
{
	ID_DEAD = 28,
}
