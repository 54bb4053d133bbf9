using System.Text;

/// <summary>
/// Shift JIS (code page 932) bytes to a string.
/// </summary>
public static class Sjis2Utf8
{
	private static Encoding sjis;

	public static string Conv(byte[] bytes, int pos, int length)
	{
		if (sjis == null)
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			sjis = Encoding.GetEncoding(932);
		}
		return sjis.GetString(bytes, pos, length);
	}
}
