namespace bg
{
	/// <summary>
	/// Background file transfer; mloop names it (as tf) but calls nothing on it.
	/// </summary>
	public class transfile
	{
	}
}
