public enum StatusCode
{
	SLEEP,
}
