/// <summary>
/// Pages of the monster team details: main team, second team.
/// </summary>
public enum TeamIndex
{
	Main = 0,
	Second,
}
