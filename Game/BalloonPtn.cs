/// <summary>
/// Look pattern of a balloon.
/// </summary>
public enum BalloonPtn
{
	A,
	B,
}
