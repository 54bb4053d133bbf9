/// <summary>
/// Devices files are read from: the storage card, and its secure area.
/// </summary>
public enum DEV
{
	DEV_SD = 0,
	DEV_SD_SEC,
}
