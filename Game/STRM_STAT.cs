/// <summary>
/// State of a sound stream as CSndStream.GetStreamStatus reports it. IDEL is the old spelling of
/// IDLE.
/// </summary>
public enum STRM_STAT
{
	ERR = -1,
	IDLE = 0,
	BUSY,
	PLAY,
	STOP,
	SEEK,
	DEL,
	IDEL = IDLE,
}
