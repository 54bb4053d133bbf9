/// <summary>
/// Sizes of the party's item storage: the bag (fukuro) is list HUKURO_ID after the party members,
/// each member carries PLIST_LENGE items.
/// </summary>
public static class GameConst
{
	public const int CHARA_PARTY_NUM	= ConstDef.DQ_PARTY_NUM;			// パーティ人数
	public const int PLIST_LENGE		= ConstDef.ITEM_HAVELIST_MAX;		// 個人の所持数
	public const int HUKURO_ID			= ConstDef.ITEM_HUKURO_ID;			// ふくろのリスト番号
	public const int POSE_LENGE			= ConstDef.ITEM_HUKURO_MAX;			// ふくろの使える数
	public const int HUKURO_MAX			= ConstDef.ITEM_HUKURO_MAX_BUFF;	// ふくろのバッファ数
}
