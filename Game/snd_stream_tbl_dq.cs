/// <summary>
/// Streamed jingle numbers for dq_sound.OpenStreamingMe (wav/bgm/BG_nnn.mwv). Each member carries
/// its number in its name: SND_STREAM_TBL_DQ_ME66 is 66.
/// </summary>
public enum snd_stream_tbl_dq
{
	SND_STREAM_TBL_DQ_ME66 = 66,
	SND_STREAM_TBL_DQ_ME67 = 67,
	SND_STREAM_TBL_DQ_ME68 = 68,
}
