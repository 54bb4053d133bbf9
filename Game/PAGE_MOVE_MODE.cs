/// <summary>
/// Four page transitions, bringing in or dismissing, each either forward or back.
/// </summary>
public enum PAGE_MOVE_MODE
{
	BringInForward,
	BringInBack,
	DismissForward,
	DismissBack
}
