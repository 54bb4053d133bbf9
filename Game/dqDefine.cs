/// <summary>
/// Game-wide definitions the event script reads.
/// </summary>
public static class dqDefine
{
	/// <summary>
	/// Event camera control modes (scripts set them by number through _EVCMR_CTRL_MODE), in the
	/// order EventScript's camera step handles them; AUTO, the default, is 0.
	/// </summary>
	public enum CMR_CTRL
	{
		AUTO = 0,
		AIM,
		FREE_OVER,
		MAIN,
		MAIN_OVER,
		OVER,
		MESWINDOW,
		CAMERA_SEQ_EVENT,
	}
}
