/// <summary>
/// Indices into a team member mini panel's lists (each names a slot of a different list).
/// </summary>
public enum TeamEditButtonIndex
{
	Button = 0,
	FaceSprite = 0,
	FrameSprite = 1,
	NameLabel = 0,
	FaceTween = 0,
}
