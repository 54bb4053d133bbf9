/// <summary>
/// Plain value pair that holds an x and a z float coordinate.
/// </summary>
public struct MOVE_ICON_DATA
{
	public float x;
	public float z;
}
