/// <summary>
/// Two item modes: ITEM_MD_NRL at zero and ITEM_MD_BTL at one.
/// </summary>
public enum ITEM_MD {
	ITEM_MD_NRL =0,
	ITEM_MD_BTL,
};
