/// <summary>
/// 戦闘終了後に使用するメッセージウインドウ
/// </summary>
public class AfterBattleMessageWindow
{
	/// <summary>
	/// ウインドウを開く
	/// </summary>
	/// <param name="msgBuf">開くメッセージを入れたバッファ</param>
	/// <param name="bPageCursor">ウインドウのカーソル有無を指定</param>
	/// <param name="bAutoClose">指定したメッセージを表示後、自動でメッセージをクローズするか指定する</param>
	public void PrepareMessageWindow(MessageBuffer msgBuf, bool bPageCursor = false, bool bAutoClose = true)
	{
		// Passes the buffer's current count, so every queued message is shown.
		PrepareMessageWindow(msgBuf, msgBuf.GetMessageNum(), bPageCursor, bAutoClose);
	}
	
	/// <summary>
	/// ウインドウを開く
	/// </summary>
	/// <param name="msgBuf">開くメッセージを入れたバッファ</param>
	/// <param name="msgNum">表示するメッセージ数</param>
	/// <param name="bPageCursor">ウインドウのカーソル有無を指定</param>
	/// <param name="bAutoClose">指定したメッセージを表示後、自動でメッセージをクローズするか指定する</param>
	public void PrepareMessageWindow(MessageBuffer msgBuf, int msgNum, bool bPageCursor = false, bool bAutoClose = true)
	{
		// Nothing opens when the buffer is empty or msgNum is zero or less.
		if(msgBuf.GetMessageNum() > 0 && msgNum > 0)
		{
			// The first message opens the window and later ones are appended. ReceiveMessage
			// removes from the buffer, so the loop rechecks the count and stops early if the
			// buffer runs out before msgNum.
			MessageWindowUtility.Open(msgBuf.ReceiveMessage(), MessageWindow.Style.MessageClick, MessageWindow.Position.MiddleLower, bPageCursor, bAutoClose);
			for(int i=1; i<msgNum && msgBuf.GetMessageNum() >= 1 ;++i)
			{
				AddMessage(msgBuf.ReceiveMessage());
			}
			// The close sound plays only when there is no page cursor.
			MessageWindowUtility.SetPlayCloseSe(!bPageCursor);
		}
	}
	
	/// <summary>
	/// 指定したメッセージのウインドウを開く
	/// </summary>
	/// <param name="msg">開くメッセージ</param>
	/// <param name="bPageCursor">ウインドウのカーソル有無を指定</param>
	/// <param name="bAutoClose">指定したメッセージを表示後、自動でメッセージをクローズするか指定する</param>
	public void PrepareMessageWindow(string msg, MessageWindow.Style style, bool bPageCursor = false, bool bAutoClose = true)
	{
		MessageWindowUtility.Open(msg, style, MessageWindow.Position.MiddleLower, bPageCursor, bAutoClose);
		// As in the buffer overloads, the close sound plays only without a page cursor.
		MessageWindowUtility.SetPlayCloseSe(!bPageCursor);
	}
	
	/// <summary>
	/// 表示されているメッセージウインドウにメッセージを追加
	/// </summary>
	/// <param name="msg">追加するメッセージ</param>
	public void AddMessage(string msg)
	{
		MessageWindowUtility.AddMessage(msg, false);
	}
	
	/// <summary>
	/// 描画終了してるか
	/// </summary>
	/// <returns>描画が終了していたらtrue</returns>
	public bool IsDrawFinished()
	{
		return MessageWindowUtility.IsDrawFinished();
	}
	
	/// <summary>
	/// ウインドウの操作の入力状態を受け取る
	/// </summary>
	/// <returns>ウインドウの操作の入力状態</returns>
	public MessageWindowUtility.InputResult GetInputResult()
	{
		return MessageWindowUtility.GetInputResult();
	}
	
	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	/// <param name="playCloseSe">閉じるときのSEを鳴らすか</param>
	public void Close(bool playCloseSe = true)
	{
		MessageWindowUtility.Close(playCloseSe);
	}
	
	public void Restart()
	{
		MessageWindowUtility.Restart();
	}
}
