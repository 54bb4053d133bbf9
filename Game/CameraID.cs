/// <summary>
/// The scene's cameras (scripts name them by number).
/// </summary>
public enum CameraID
{
	None = -1,
	MAIN = 0,
	EVENT,
	PARTY,
	EFFECT,
}
