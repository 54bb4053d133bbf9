/// <summary>
/// Camera control mode of the scene; event scripts pass it as a number (_SET_CAMERA_CTRL_MODE).
/// </summary>
public enum CAM_MODE
{
	NORMAL = 0,
	SHAKE,
}
