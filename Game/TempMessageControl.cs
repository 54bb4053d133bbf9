using UnityEngine;

/// <summary>
/// メッセージコントロール
/// </summary>
public class TempMessageControl : IMessageControl 
{
    /// <summary>
    /// テキストコンテンツ
    /// </summary>
    public string[] Text { get; set; }

    /// <summary>
	/// 構築子
	/// </summary>
	public TempMessageControl()
    {
    }

    #region IMessageControl実装
    /// <summary>
    /// 現在開いているページ番号
    /// </summary>
    public int NowPage { get; set; }

    /// <summary>
    /// 描画文字数
    /// </summary>
    public int DrawCount { get; set; }

    /// <summary>
    /// 所属有限状態機械
    /// </summary>
    public CMessage Owner { get; set; }

    /// <summary>
    /// 開いているかどうか
    /// </summary>
    public bool IsOpened()
    {
        // Always reports closed; this control drives no window, so callers that wait for an open
        // state never see one here.
        return false;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
    }

    /// <summary>
    /// リセット処理
    /// </summary>
    public void Reset()
    {
    }

    /// <summary>
    /// 表示タイプ
    /// </summary>
    public void SetDrawType(MessageControlDefs.DrawType type)
    {
    }

    /// <summary>
    /// メッセージボードのオフセット座標を設定
    /// </summary>
    public void SetPos(Vector3 pos)
    {
    }

    /// <summary>
    /// メッセージボードのスケール値を設定
    /// </summary>
    public void SetScale(Vector3 scale)
    {
    }

    /// <summary>
    /// メッセージボードのサイズ取得
    /// </summary>
    public Vector3 GetSize()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// テキスト表示位置のオフセットを設定
    /// </summary>
    public void SetLabelPosOfs(Vector2 ofs)
    {
    }

    /// <summary>
    /// メッセージボードの背景枠の表示非表示設定
    /// </summary>
    public void SetDispFrame(bool disp)
    {
    }

    /// <summary>
    /// メッセージボードの背景枠の表示非表示状態
    /// </summary>
    public bool IsDispFrame()
    {
        return false;
    }

    /// <summary>
    /// 指定されたテキストを描画した時の全体の幅を取得
    /// </summary>
    public float GetTextWidth(string text)
    {
        return 0f;
    }

    /// <summary>
    /// メッセージコンテンツの追加
    /// </summary>
    public bool AddPage(string msg)
    {
        // Always rejects new pages, and Text is left untouched by every member.
        return false;
    }

    /// <summary>
    /// 次ページへ
    /// </summary>
    public void GoNextPage()
    {
    }

    /// <summary>
    /// 最大ページ数を取得
    /// </summary>
    public int GetPageNum()
    {
        // With zero pages, a page loop that ends at the page count finishes at once.
        return 0;
    }

    /// <summary>
    /// テキスト描画が終了しているかどうか
    /// </summary>
    public bool IsDrawFinished()
    {
        // Drawing always counts as finished, so waiting on text drawing returns straight away.
        return true;
    }

    /// <summary>
    /// テキスト取得
    /// </summary>
    public string GetText()
    {
        return string.Empty;
    }

    /// <summary>
    /// 文字列置換タグ使用
    /// </summary>
    public bool UseReplaceTag()
    {
        // Unlike the selector, this control reports both replace tags and branch tags as in use,
        // so text routed through it gets tag processing.
        return true;
    }

    /// <summary>
    /// 文章分岐タグ使用
    /// </summary>
    public bool UseBranchTag()
    {
        return true;
    }

    /// <summary>
    /// 名前タブの使用
    /// </summary>
    public bool HasNameTab()
    {
        return false;
    }

	/// <summary>
	/// ラベルセンタリングの指定
	/// </summary>
	public void SetCenteringLabel(bool sw2)
	{
	}

	/// <summary>
	/// ラベルのセンタリング指定状態
	/// </summary>
	public bool IsCenteringLabel()
	{
		return false;
	}
    #endregion
}
