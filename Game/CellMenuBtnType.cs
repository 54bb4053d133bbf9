/// <summary>
/// Pad buttons the touch menu checks itself: LPUSH is the L button pressed this frame.
/// </summary>
public enum CellMenuBtnType
{
	LPUSH = CPadControl.BTN_TRG + 4,
}
