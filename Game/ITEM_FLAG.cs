/// <summary>
/// Item flag bits (itemdata.ITEMBIT_*).
/// </summary>
public enum ITEM_FLAG
{
	CURSE = itemdata.ITEMBIT_CURSE,
}
