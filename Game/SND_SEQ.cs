/// <summary>
/// State of a port's sequencer.
/// </summary>
public enum SND_SEQ
{
	STOP = 0,
	PLAY,
	SQ_PAUSE,
}
