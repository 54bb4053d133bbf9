/// <summary>
/// Which collision set a check runs against; move.UnityGetLayerMask turns it into physics layers.
/// </summary>
public enum COL_SELECT
{
	NONE = 0,
	CHARA,
	CAMERA,
	TILE,
}
