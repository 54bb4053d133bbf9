/// <summary>
/// Which common button (back / close) a screen's flow saw pressed.
/// </summary>
public enum PressCommonButton
{
	None = 0,
	Back,
	Close,
}
