// 戦闘エフェクト シーケンス処理
//----------------------------------------------------------------

// フラッシュセット情報
public class FLUSH_SEQSET_INFO : CppClass
{
	public CHRFLUSH_ANIME	animetype;		// 使用フラッシュタイプ
	public int		max_time;		// １サイクル時間
	public int		loop_num   ;	// ループ数
	public int		cancel     ;	// キャンセル
	/// <summary>
	/// Only three entries are allocated despite the name, so the array holds an RGB flash value.
	/// </summary>
	public int[]		rgba = new int[3];	// フラッシュ値 
}
