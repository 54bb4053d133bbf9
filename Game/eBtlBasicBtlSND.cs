/// <summary>
/// 戦闘用基本サウンド (dq_battle.btlMainInfo.BasicBtlSndID) の番号.
/// </summary>
public enum eBtlBasicBtlSND
{
	ID_MAGIC,
}
