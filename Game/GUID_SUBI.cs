public enum GUID_SUBI
{
	/// <summary>
	/// Zero means no value is set.
	/// </summary>
	GUID_SUBI_NONE = 0,				// 指定無し.
	GUID_SUBI_HIKARI_KOURO,			// 英雄、グランバニア
	GUID_SUBI_ANKOKU_TAIJYU,		// 魔王
}
