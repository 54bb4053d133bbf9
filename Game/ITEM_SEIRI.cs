/// <summary>
/// Three item sort orders, starting with AIUEO order at zero.
/// </summary>
public enum ITEM_SEIRI {
	ITEM_SEIRI_AIUEO = 0,
	ITEM_SEIRI_TYPE,
	ITEM_SEIRI_COLLECT_ID
};
