/// <summary>
/// Stores one picked-up item record; the constructor runs Init, which sets item_no to 0 (no item)
/// and list_pos to -1, and CopyTo copies all four fields into an existing instance.
/// </summary>
public class PICKUP_ITEMINFO{
	public short item_no;	/* アイテムNo.　ゼロはパラメータ無しを意味する */
	public short list_pos;	/* アイテムしてしている所					  */
	public short equip;
	public short num;
	public PICKUP_ITEMINFO(){
		Init();
	}

	public static PICKUP_ITEMINFO Zero = new PICKUP_ITEMINFO();
	public void Init(){
		item_no=0;
		list_pos=-1;
		equip=0;
		num=0;
	}
	public void CopyTo( PICKUP_ITEMINFO dst ){
		dst.item_no = item_no;
		dst.list_pos = list_pos;
		dst.equip = equip;
		dst.num = num;
	}
}
