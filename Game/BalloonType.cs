/// <summary>
/// Kind of talk balloon.
/// </summary>
public enum BalloonType
{
	Talk,
	Other,
}
