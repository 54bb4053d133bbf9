/*
 * Pairs a sound-stream message queue, created with size 24, with a status value; Init empties the
 * queue and resets the status to NOT_READY.
 */
using System.Runtime.CompilerServices;

public class SeMessageCommand
{
	public SeMessageCommand() { messageQueue = new file_strm.StaticQueue<CSndStream.MESSAGE>(24);
	}

	public file_strm.StaticQueue<CSndStream.MESSAGE> messageQueue;

	public CSndStream.STATUS status { get; set; }

	public void Init()
	{
		this.messageQueue.Reset();
		this.status = CSndStream.STATUS.NOT_READY;
	}

	public void PushSeMessage(CSndStream.MESSAGE mes)
	{
		this.messageQueue.Push(mes);
	}

	public void SetStatus(CSndStream.STATUS status)
	{
		this.status = status;
	}
}
