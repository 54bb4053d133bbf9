/// <summary>
/// Groups two view angle floats, two eye distance floats and three sceVu0FVECTOR position or offset
/// vectors.
/// </summary>
public struct OWNVIEW_INFO
{
	public float viewAngleH;

	public float viewAngleV;

	public float EyeDistance;

	public float EyeDistance_Hokan;

	public sceVu0FVECTOR ViewMode_Pos;

	public sceVu0FVECTOR EyeCamPos;

	public sceVu0FVECTOR EyeCamRef_Offset;
}
