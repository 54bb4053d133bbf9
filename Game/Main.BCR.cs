/// <summary>
/// Button command requests the field menu sends outside a command (party talk closed: the pad's
/// party-talk close button).
/// </summary>
public static class Main
{
	public const int BCR_TALK_CLOSE = pad_def.BTN_PTALK_CANCEL;
}
