/// <summary>
/// Eight sequence tracks, plus MIDI status bytes whose high nibble gives the event type, such as
/// 0x90 for note-on.
/// </summary>
public static class se_seq{
    public const int SND_TRACK_VOICE_NUM = 1;

    /* 演奏命令 */
    public const int SND_TRACK_NUM = 8;
    public const int NOTE_ON = 0x90;
    public const int NOTE_OFF = 0x80;
    public const int CTRL_CHG = 0xB0;
    public const int PROG_CHG = 0xC0;
    public const int PITCH_BEND = 0xE0;
    public const int META_EVENT = 0xFF;
}
