/// <summary>
/// Answer of the god-bird landing window, in the order of ShinchoLandingMsgWindow.InputResult.
/// </summary>
public enum SHINCHO_LANDING_MSG_CURSOR
{
	NONE = 0,
	YES,
	NO,
}
