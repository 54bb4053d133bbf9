/// <summary>
/// CMsgString
/// </summary>
public class CMsgString
{
	public int num;
	public string str;

	public CMsgString() : this(0, string.Empty) { }
	public CMsgString(CMsgString src) : this(src.num, src.str) { }

	public CMsgString(int num, string str)
	{
		this.num = num;
		this.str = str;
	}

	/// <summary>
	/// Searches in order and returns the text of the first entry whose num equals msgNo, so with
	/// duplicates the earlier entry wins. No match gives null.
	/// </summary>
	public static string GetStr(CMsgString[] msgs, int msgNo)
	{
		foreach (CMsgString msg in msgs)
		{
			if (msg.num == msgNo)
			{
				return msg.str;
			}
		}

		return null;
	}
}
