/// <summary>
/// Per-frame bits of CMenuPartsCtrlIF (SetFrmBit / CheckFrmBit): 2 is set when the active key
/// switches (handlers wait a frame), 1 when a handler's END has called an event.
/// </summary>
public static class _frm_bit
{
	public const int CLOSE_CALL_EVENT = (1 << 0);
	public const int CLOSE_INIT = (1 << 1);
	public const int CLOSE_ALL = CLOSE_CALL_EVENT | CLOSE_INIT;
}
