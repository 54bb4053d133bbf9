/// <summary>
/// Time-of-day bands in their daily order; (band + 1) % NUM is the next band.
/// </summary>
public enum TIME
{
	MORNING = 0,
	NOON,
	EVENING,
	NIGHT,
	NUM,
}
