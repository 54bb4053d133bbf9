using System;


// 技覚えデータ用のデータ情報
[System.SerializableAttribute]
public class LEARN_SKILL_INFO {
    /// <summary>
    /// Loaded as a fixed 8-byte record: six sbytes plus one Int16, read in this exact order.
    /// Reordering the reads shifts every later record in the skill file.
    /// </summary>
    public sbyte type;				// どの技の系統か( = SKILL_INDEX_ID )
                                    // 必ず 1 以上の値を入れること！
                                    // [ 0 ]である場合、技系統の終了とみなす
    public sbyte chara_id;			// どのキャラが使う技か( 0=ヤンガス, 1=ゼシカ, 2=トロデ, 3=主人公 ) 他キャラ用の技の場合
                                    //						 64=ヤンガス, 65=ゼシカ 66=トロデー56 67=主人公用 人間の技の場合
    public sbyte mess_offset;		// get_commmon_msg() での、技の種類に依存しない技の名称メッセージの加算分
    /// <summary>
    /// Compared against the character's accumulated skill points; an entry is learnable once its
    /// point is less than or equal to the points held.
    /// </summary>
    public sbyte point;				// 技を覚えるために必要な技ポイント
    public short action_id;			// 技の ACTION_DISPLAY_LISTDATA の action_id
    public sbyte para_type;			// 技取得時の特別な条件か( 0 = 技取得条件なし, 1 = 伝説の勇者, 2 = ソルテの紋章, 3 = 義賊の印, 4 = 水晶の雫, 5 = ピメの救済発動！ )
    public sbyte para_val;			// 技取得時の特別な条件時の値
    public LEARN_SKILL_INFO() {
    }
    /// <summary>
    /// Reads straight from the stream with no bounds or value checks; the caller owns the position,
    /// which ends exactly one record further on.
    /// </summary>
    public void Load(ref BytePtr p) {
        type = p.GetSByte();
	    chara_id = p.GetSByte();
	    mess_offset = p.GetSByte();
	    point = p.GetSByte();
	    action_id = p.GetInt16();
	    para_type = p.GetSByte();
	    para_val = p.GetSByte();
    }
};
	
/// <summary>
/// Each replace record is 4 bytes: destination action id first, then source action id.
/// </summary>
public class LEARN_SKILL_REPLACE {
    public short dst_skill_id;		// 上書き覚えする技の ACTION_DISPLAY_LISTDATA の action_id
    public short src_skill_id;		// 上書きされる技の ACTION_DISPLAY_LISTDATA の action_id(削除扱いにしてくれる)
    public LEARN_SKILL_REPLACE() {
    }
    public void Load(ref BytePtr p) {
        dst_skill_id = p.GetInt16();
        src_skill_id = p.GetInt16();        
    }
};

// 技覚えデータ
public class LEARN_SKILL_INFO_HEADER {
	public const int LEARNING_SKILL_MAX =			256;
	public const int LEARNING_REPLACE_SKILL_MAX =	64;
    public int num;			// element_num
	public int replace_num;	// 置き換え情報データ数
	public LEARN_SKILL_INFO[] data;
    public LEARN_SKILL_REPLACE[] replace;	// 上書き情報コマンド
	public sbyte[] replace_chara;	// 技の上書き情報のどのキャラ用かを見る( 0=ヤンガス, 1=ゼシカ, 2=トロデー56, 3=主人公(兵士から) )

    public LEARN_SKILL_INFO_HEADER() {
        // Filled with empty records, so a table whose file was never loaded reads as no skills.
        data = mg_memory.NEW_TABLE<LEARN_SKILL_INFO>(null, LEARNING_SKILL_MAX);
        replace = mg_memory.NEW_TABLE<LEARN_SKILL_REPLACE>(null, LEARNING_REPLACE_SKILL_MAX);
	    replace_chara = new sbyte[LEARNING_REPLACE_SKILL_MAX];	
    }
    /// <summary>
    /// Two Int32 counts and 8 skipped bytes, then always all 256 skill records and 64 replace
    /// records regardless of num and replace_num, then 64 chara bytes. Only the counts limit which
    /// entries are searched later.
    /// </summary>
    public void Load(ref BytePtr p) {
        num = p.GetInt32();
        replace_num = p.GetInt32();
        // Skips 8 header bytes that no field keeps.
        p += 8;

        for (int i = 0; i < data.Length; ++i) {
            if (data[i] == null) data[i] = new LEARN_SKILL_INFO();
             data[i].Load(ref p);
        }

        for (int i = 0; i < replace.Length; ++i) {
            if (replace[i] == null) replace[i] = new LEARN_SKILL_REPLACE();
            replace[i].Load(ref p);
        }
        // replace_chara[i] pairs with replace[i] by index, so both arrays must stay the same
        // length.
        p.GetSByteArray(replace_chara);
    }
};
