/// <summary>
/// The camera's reading of a polygon's atari number (CollisionAttrData.camAtari).
/// </summary>
public enum COLATR_CAMERA_ATARI
{
	NONE = 0,
	DoorPass,	// the camera may pass through (doorways)
	Pillar,		// thin obstacles the camera ignores
}
