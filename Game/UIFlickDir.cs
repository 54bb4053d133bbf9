/// <summary>
/// Flick direction as the 45-degree sector FlickArea.Judge computes, clockwise from straight up
/// (sector 0, which counts as no horizontal direction). Sector 4 (straight down) has no name.
/// </summary>
public enum UIFlickDir
{
	None = 0,
	UpRight = 1,
	Right = 2,
	DownRight = 3,
	DownLeft = 5,
	Left = 6,
	UpLeft = 7,
}
