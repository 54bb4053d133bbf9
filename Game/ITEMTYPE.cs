/// <summary>
/// Item type codes; ITEMTYPE_NUM is 8 because NONE at zero is counted.
/// </summary>
public enum ITEMTYPE {
	ITEMTYPE_NONE = 0,

	ITEMTYPE_WEP,
	ITEMTYPE_DRESS,
	ITEMTYPE_SHIELD,
	ITEMTYPE_HEAD,
	ITEMTYPE_ACCES,

	ITEMTYPE_ITEM,
	ITEMTYPE_IMPORTANT,

	ITEMTYPE_NUM,
};
