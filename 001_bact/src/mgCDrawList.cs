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
	public mgCDrawList next;

    public void copy(mgCDrawList l) {
        // This only reassigns the local parameter; the caller's object is not changed.
        l = this;
    }
	
	/////////////////////////////////////////////////////////////////////////
	//
	//	描画Listの初期化
	//
	/////////////////////////////////////////////////////////////////////////
	public void InitDrawList()
	{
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
