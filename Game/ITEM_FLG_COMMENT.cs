// アイテムの装備フラグ用コメント構造体.
public struct ITEM_FLG_COMMENT_DATA {
	public string str;
	public int flag;
};

// アイテムフラグコメント.
public struct ITEM_FLG_COMMENT {
	public int item_no;	// アイテム.
	public int data_num;// フラグ数.

	/// <summary>
	/// data is a single struct value, so copying an ITEM_FLG_COMMENT copies it along with its str
	/// reference.
	/// </summary>
	public ITEM_FLG_COMMENT_DATA data;

	public int dmy;	//4byte分.
};
