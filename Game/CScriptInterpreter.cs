using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reader of the tag scripts (.cfg / .lst / .txt): runs the handler of every tag it finds, in
/// file order, with that tag's arguments.
///
/// A tag is a name at the start of a statement, followed by its arguments:
///   NAME arg, arg, ...          (the statement ends at the end of the line)
///   NAME( arg, arg, ... );      (may run over several lines)
/// Arguments are separated by commas and/or blanks. "quoted" is a string ("" is an empty one),
/// 12 / -3 / 0x1F an int, 1.5 / -2e3 / 0.5f a float, any other bare word a string.
/// Comments: // to the end of the line, and /* ... */. Text is UTF-8, or Shift JIS when it is not
/// valid UTF-8. Tags not in the table are skipped.
/// </summary>
public partial class CScriptInterpreter
{
	private SPI_TAG_PARAM[] tag_table;
	private byte[] script;
	private int script_top;
	private int script_size;

	// SetTag(SPI_TAG_PARAM2[], object): see CScriptInterpreter.TagsWithParam.cs
	private System.Func<string, SPI_STACK, int, bool> call_ext;

	private int pos;
	private int end;
	private bool utf8;

	public CScriptInterpreter()
	{
	}

	public void SetTag(SPI_TAG_PARAM[] tag)
	{
		tag_table = tag;
		call_ext = null;
	}

	public void SetScript(BytePtr buff, int size)
	{
		script = buff.bytes;
		script_top = buff.pos;
		script_size = size;
	}

	public void SetScript(byte[] buff, int size)
	{
		script = buff;
		script_top = 0;
		script_size = size;
	}

	/// <summary>
	/// Reads a script and runs its tags in one call.
	/// </summary>
	public static void Analysis(BytePtr buff, int size, SPI_TAG_PARAM[] tag)
	{
		CScriptInterpreter sip = new CScriptInterpreter();
		sip.SetTag(tag);
		sip.SetScript(buff, size);
		sip.Run();
	}

	/// <summary>
	/// Runs the script from its top; returns the number of tags whose handler took them.
	/// </summary>
	public int Run()
	{
		if (script == null)
		{
			return 0;
		}
		pos = script_top;
		end = System.Math.Min(script.Length, script_top + System.Math.Max(0, script_size));
		utf8 = IsUtf8(script, pos, end - pos);

		int taken = 0;
		List<SPI_STACK.ITEM> args = new List<SPI_STACK.ITEM>();
		while (true)
		{
			SkipBlank(true);
			if (pos >= end)
			{
				break;
			}
			byte c = script[pos];
			if (!IsNameChar(c))
			{
				// Not a tag: skip the rest of the line.
				SkipLine();
				continue;
			}
			int top = pos;
			while (pos < end && IsNameChar(script[pos]))
			{
				pos++;
			}
			string name = Decode(top, pos - top);

			args = new List<SPI_STACK.ITEM>();
			SkipBlank(false);
			if (pos < end && script[pos] == (byte)'(')
			{
				pos++;
				ReadArgs(args, true);
			}
			else
			{
				ReadArgs(args, false);
			}

			if (CallTag(name, new SPI_STACK(args, 0), args.Count))
			{
				taken++;
			}
		}
		return taken;
	}

	private bool CallTag(string name, SPI_STACK st, int n)
	{
		if (call_ext != null)
		{
			return call_ext(name, st, n);
		}
		if (tag_table == null)
		{
			return false;
		}
		for (int i = 0; i < tag_table.Length; i++)
		{
			SPI_TAG_PARAM t = tag_table[i];
			if (t != null && t.func != null && t.name == name)
			{
				return t.func(st, n) != 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads arguments up to the end of the line (or, in the bracket form, up to the ')'), and
	/// the ';' that may close the statement.
	/// </summary>
	private void ReadArgs(List<SPI_STACK.ITEM> args, bool bracket)
	{
		while (true)
		{
			SkipBlank(bracket);
			if (pos >= end)
			{
				return;
			}
			byte c = script[pos];
			if (c == (byte)'\n' || c == (byte)'\r')
			{
				return;
			}
			if (c == (byte)';')
			{
				pos++;
				if (!bracket)
				{
					return;
				}
				continue;
			}
			if (c == (byte)')' && bracket)
			{
				pos++;
				SkipBlank(false);
				if (pos < end && script[pos] == (byte)';')
				{
					pos++;
				}
				return;
			}
			if (c == (byte)',')
			{
				pos++;
				continue;
			}
			if (c == (byte)'"')
			{
				pos++;
				int top = pos;
				while (pos < end && script[pos] != (byte)'"' && script[pos] != (byte)'\n')
				{
					pos++;
				}
				SPI_STACK.ITEM s = new SPI_STACK.ITEM();
				s.type = SPI_STACK.TYPE.STRING;
				s.sval = Decode(top, pos - top);
				args.Add(s);
				if (pos < end && script[pos] == (byte)'"')
				{
					pos++;
				}
				continue;
			}
			int wtop = pos;
			while (pos < end && !IsDelimiter(script[pos], bracket) && !IsCommentStart())
			{
				pos++;
			}
			args.Add(MakeItem(Decode(wtop, pos - wtop)));
		}
	}

	private static SPI_STACK.ITEM MakeItem(string word)
	{
		SPI_STACK.ITEM it = new SPI_STACK.ITEM();
		it.sval = word;
		int iv;
		float fv;
		if (ParseInt(word, out iv))
		{
			it.type = SPI_STACK.TYPE.INT;
			it.ival = iv;
			it.fval = iv;
		}
		else if (ParseFloat(word, out fv))
		{
			it.type = SPI_STACK.TYPE.FLOAT;
			it.fval = fv;
			it.ival = (int)fv;
		}
		else
		{
			it.type = SPI_STACK.TYPE.STRING;
		}
		return it;
	}

	/// <summary>
	/// Decimal (optional sign) or 0x hexadecimal.
	/// </summary>
	public static bool ParseInt(string s, out int value)
	{
		value = 0;
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		bool neg = false;
		string t = s;
		if (t[0] == '-' || t[0] == '+')
		{
			neg = t[0] == '-';
			t = t.Substring(1);
		}
		bool ok;
		if (t.Length > 2 && t[0] == '0' && (t[1] == 'x' || t[1] == 'X'))
		{
			uint u;
			ok = uint.TryParse(t.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out u);
			value = unchecked((int)u);
		}
		else
		{
			ok = t.Length > 0 && char.IsDigit(t[0]) && int.TryParse(t, NumberStyles.None, CultureInfo.InvariantCulture, out value);
		}
		if (ok && neg)
		{
			value = -value;
		}
		return ok;
	}

	/// <summary>
	/// A decimal number with a point and/or exponent; a trailing f is allowed.
	/// </summary>
	public static bool ParseFloat(string s, out float value)
	{
		value = 0f;
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		string t = s;
		if (t.Length > 1 && (t[t.Length - 1] == 'f' || t[t.Length - 1] == 'F'))
		{
			t = t.Substring(0, t.Length - 1);
		}
		int digit = 0;
		for (int i = 0; i < t.Length; i++)
		{
			if (char.IsDigit(t[i]))
			{
				digit++;
			}
		}
		if (digit == 0)
		{
			return false;
		}
		return float.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	private static bool IsNameChar(byte c)
	{
		return (c >= (byte)'A' && c <= (byte)'Z') || (c >= (byte)'a' && c <= (byte)'z')
			|| (c >= (byte)'0' && c <= (byte)'9') || c == (byte)'_';
	}

	private static bool IsDelimiter(byte c, bool bracket)
	{
		return c == (byte)' ' || c == (byte)'\t' || c == (byte)',' || c == (byte)';'
			|| c == (byte)'\n' || c == (byte)'\r' || c == (byte)'"' || c == 0
			|| (bracket && c == (byte)')');
	}

	private bool IsCommentStart()
	{
		return script[pos] == (byte)'/' && pos + 1 < end
			&& (script[pos + 1] == (byte)'/' || script[pos + 1] == (byte)'*');
	}

	/// <summary>
	/// Skips blanks and comments; line ends too when lines is set.
	/// </summary>
	private void SkipBlank(bool lines)
	{
		while (pos < end)
		{
			byte c = script[pos];
			if (c == (byte)' ' || c == (byte)'\t' || c == 0 || (lines && (c == (byte)'\n' || c == (byte)'\r')))
			{
				pos++;
			}
			else if (pos == script_top && end - pos >= 3 && c == 0xEF && script[pos + 1] == 0xBB && script[pos + 2] == 0xBF)
			{
				pos += 3;	// UTF-8 BOM
			}
			else if (c == (byte)'/' && pos + 1 < end && script[pos + 1] == (byte)'/')
			{
				while (pos < end && script[pos] != (byte)'\n')
				{
					pos++;
				}
			}
			else if (c == (byte)'/' && pos + 1 < end && script[pos + 1] == (byte)'*')
			{
				pos += 2;
				while (pos < end && !(script[pos] == (byte)'*' && pos + 1 < end && script[pos + 1] == (byte)'/'))
				{
					pos++;
				}
				pos = System.Math.Min(end, pos + 2);
			}
			else
			{
				return;
			}
		}
	}

	private void SkipLine()
	{
		while (pos < end && script[pos] != (byte)'\n')
		{
			pos++;
		}
	}

	private string Decode(int top, int len)
	{
		if (utf8)
		{
			return System.Text.Encoding.UTF8.GetString(script, top, len);
		}
		return Sjis2Utf8.Conv(script, top, len);
	}

	private static bool IsUtf8(byte[] b, int top, int len)
	{
		try
		{
			new System.Text.UTF8Encoding(false, true).GetString(b, top, len);
			return true;
		}
		catch (System.ArgumentException)
		{
			return false;
		}
	}
}
