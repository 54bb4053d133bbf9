/*  Task drawing construct   */
//	描画リストクラスの１アイテム
public class mgCDrawList : CppClass
{
	public int texb_idx;
    public int vu_prog;
	public int head_num;
	public object head_pkt;
	public int mpg_num;
	public object mpg_pkt;
	public object mat_pkt;
	public object data_pkt;
	/// <summary>
	/// Points at the following item. InitDrawList sets it to null, which cuts this item off from
	/// any chain.
	/// </summary>
	public mgCDrawList next;

    public void copy(mgCDrawList l) {
        // Copies this item's fields into the given object.
        l.texb_idx = texb_idx;
        // Besides the integers, the packet fields and next are references, so l ends up sharing
        // this item's packet objects and pointing at the same following item, with nothing
        // duplicated.
        l.vu_prog = vu_prog;
        l.head_num = head_num;
        l.head_pkt = head_pkt;
        l.mpg_num = mpg_num;
        l.mpg_pkt = mpg_pkt;
        l.mat_pkt = mat_pkt;
        l.data_pkt = data_pkt;
        l.next = next;
    }
	
	/////////////////////////////////////////////////////////////////////////
	//
	//	描画Listの初期化
	//
	/////////////////////////////////////////////////////////////////////////
	public void InitDrawList()
	{
		// Every field returns to zero or null, including next, so a reused item keeps no packets
		// or link from its earlier use.
		texb_idx = 0;
        vu_prog = 0;
		head_num = 0;
		head_pkt = null;
		mpg_num = 0;
		mpg_pkt = null;
		mat_pkt = null;
		data_pkt = null;
		next = null;
	}
}
