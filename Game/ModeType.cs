/// <summary>
/// CaptureScreen's capture modes (its inspector keeps the number): 0 keeps every frame in its own
/// texture, 1 makes a new texture each frame, 2 and 3 write each frame out while capturing.
/// </summary>
public enum ModeType
{
	FAST,
	GENERATE_AT_ONCE,
	SAVE_AT_ONCE_ONE_TEXTURE,
	CHEAP,
}
