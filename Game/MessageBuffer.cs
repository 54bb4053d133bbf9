/*
 * First-in, first-out string queue: AddMessage appends and ReceiveMessage removes the oldest,
 * which throws when empty, so check GetMessageNum first.
 */
using System.Collections.Generic;

//メッセージバッファ
public class MessageBuffer {
	private List<string> messageBuffer = new List<string>(8);

	public MessageBuffer() { }

	//メッセージバッファ：追加
	public void AddMessage(string msg) { messageBuffer.Add(msg); }
	//メッセージバッファ：受信
	public string ReceiveMessage() { var msg = messageBuffer[0]; messageBuffer.RemoveAt(0); return msg; }
	//メッセージバッファ：数量取得
	public int GetMessageNum() { return messageBuffer.Count; }
	//メッセージバッファ：クリア
	public void Clear() { messageBuffer.Clear(); }
}
