/// <summary>
/// Streamed jingle numbers (dq_sound.OpenStreamingMe): STRM_SCN1_0052 is the alchemy-complete
/// jingle (56, as the recipe flow opens at the same step).
/// </summary>
public enum STRM_FILE_ID
{
	STRM_SCN1_0052 = 56,
}
