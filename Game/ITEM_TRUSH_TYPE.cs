/// <summary>
/// Item discard setting: enabled at zero, then disabled, then SUTEGATAI.
/// </summary>
public enum ITEM_TRUSH_TYPE {
	ITEM_TRUSH_ENABLE	= 0,
	ITEM_TRUSH_DISABLE,
	ITEM_TRUSH_SUTEGATAI,
};
