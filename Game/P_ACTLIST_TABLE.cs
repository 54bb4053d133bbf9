// =============================================================================
//
// バトル中のプレーヤー別の呪文ボタン/とくぎボタン/通常ボタン対応のアクションIDテーブルのクラス
//
// =============================================================================

public class P_ACTLIST_TABLE {
	public const int ACTLIST_MAGICTABLE_NUM		=	32;
	public const int ACTLIST_TOKUGITABLE_NUM		=	24;
	public const int ACTLIST_NORMALTABLE_NUM		=	16;
    public short[] btl_magic_act = new short[ACTLIST_MAGICTABLE_NUM];
    public short[] btl_tokugi_act = new short[ACTLIST_TOKUGITABLE_NUM];
    public short[] nml_act = new short[ACTLIST_NORMALTABLE_NUM];

    public P_ACTLIST_TABLE() {
    }
    /// <summary>
    /// Reads 32, 24 and 16 int16 values, 144 bytes in all, in the order magic, tokugi, normal; that
    /// order must match the file.
    /// </summary>
    public void Load(ref BytePtr p) {
        p.GetInt16Array(btl_magic_act);
        p.GetInt16Array(btl_tokugi_act);
        p.GetInt16Array(nml_act);
    }
};

public class ACTION_DISPLAY_LISTTABLE {
	/// <summary>
	/// One table per character id 0..3, the range CUserBaseParam.GetActListInfo checks; Load reads
	/// the four back to back, 576 bytes in all.
	/// </summary>
	public P_ACTLIST_TABLE[] table = new P_ACTLIST_TABLE[4];

    public ACTION_DISPLAY_LISTTABLE() {
        for (int i = 0; i < table.Length; ++i) {
            table[i] = new P_ACTLIST_TABLE();
        }
    }
    public void Load(ref BytePtr p) {
        for (int i = 0; i < table.Length; ++i) {
            table[i].Load(ref p);
        }
    }
};
