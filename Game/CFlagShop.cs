using System.Collections.Generic;

/// <summary>
/// Which goods the shops offer follows the story: a flag set is a chapter (flag no) and a
/// progress step (flag set) that the shop tables are keyed by. The flag set file lists, one line
/// each, "flag_no flag_set" pairs that change the shops ("//" starts a comment); setting a pair
/// makes it the shops' current one.
/// </summary>
public static class CFlagShop
{
	private static List<int[]> s_Sets = new List<int[]>();
	private static int s_FlagNo = -1;
	private static int s_FlagSet = -1;

	public static void LoadFlagSet(FileBytePtr buff, mgCStack stack)
	{
		s_Sets.Clear();
		if (!buff)
		{
			return;
		}
		Parse(Conversion.EncodingUTF8.GetString(buff.bytes, buff.pos, buff.bytes.Length - buff.pos));
	}

	/// <summary>
	/// Loads the flag set file and makes (flag_no, flag_set) current when the file lists it.
	/// </summary>
	public static void LoadFlagShop(BytePtr buff, int size, int flag_no, int flag_set)
	{
		s_Sets.Clear();
		if ((bool)buff && size > 0)
		{
			Parse(Conversion.BufferText(buff, size));
		}
		foreach (int[] s in s_Sets)
		{
			if (s[0] == flag_no && s[1] == flag_set)
			{
				SetFlagSet(flag_no, flag_set);
				return;
			}
		}
	}

	public static void SetFlagSet(int flag_no, int flag_set)
	{
		s_FlagNo = flag_no;
		s_FlagSet = flag_set;
	}

	private static void Parse(string text)
	{
		foreach (string[] f in Conversion.TableFields(text))
		{
			int no, set;
			if (f.Length >= 2 && int.TryParse(f[0], out no) && int.TryParse(f[1], out set))
			{
				s_Sets.Add(new int[] { no, set });
			}
		}
	}
}
