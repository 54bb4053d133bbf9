/// <summary>
/// Item-list owners the alchemy pot takes materials from and puts results into: INVENTORY is the
/// party's bag (GameConst.HUKURO_ID, after the party members' lists).
/// </summary>
public enum eCharaNameID
{
	INVENTORY = GameConst.HUKURO_ID,
}
