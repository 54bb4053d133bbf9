using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads typed values off a script tag's argument stack. A number is read as int or float either
/// way; a bare word or quoted string is parsed when a number is asked for; a missing slot gives 0
/// (or null for a string).
/// </summary>
public static class strinput
{
	public static int spiGetStackInt(SPI_STACK st)
	{
		if (!st.IsValid)
		{
			return 0;
		}
		SPI_STACK.ITEM it = st.Item;
		switch (it.type)
		{
		case SPI_STACK.TYPE.INT:
			return it.ival;
		case SPI_STACK.TYPE.FLOAT:
			return (int)it.fval;
		default:
			{
				int iv;
				float fv;
				if (CScriptInterpreter.ParseInt(it.sval, out iv))
				{
					return iv;
				}
				if (CScriptInterpreter.ParseFloat(it.sval, out fv))
				{
					return (int)fv;
				}
				return 0;
			}
		}
	}

	public static float spiGetStackFloat(SPI_STACK st)
	{
		if (!st.IsValid)
		{
			return 0f;
		}
		SPI_STACK.ITEM it = st.Item;
		switch (it.type)
		{
		case SPI_STACK.TYPE.INT:
			return it.ival;
		case SPI_STACK.TYPE.FLOAT:
			return it.fval;
		default:
			{
				int iv;
				float fv;
				if (CScriptInterpreter.ParseInt(it.sval, out iv))
				{
					return iv;
				}
				if (CScriptInterpreter.ParseFloat(it.sval, out fv))
				{
					return fv;
				}
				return 0f;
			}
		}
	}

	public static string spiGetStackString(SPI_STACK st)
	{
		if (!st.IsValid)
		{
			return null;
		}
		return st.Item.sval;
	}

	/// <summary>
	/// A nonzero number, or the words TRUE / ON (any case), is true.
	/// </summary>
	public static bool spiGetStackBool(SPI_STACK st)
	{
		if (!st.IsValid)
		{
			return false;
		}
		SPI_STACK.ITEM it = st.Item;
		if (it.type == SPI_STACK.TYPE.STRING)
		{
			string s = it.sval.ToUpperInvariant();
			if (s == "TRUE" || s == "ON")
			{
				return true;
			}
		}
		return spiGetStackFloat(st) != 0f;
	}

	/// <summary>
	/// Three slots x, y, z.
	/// </summary>
	public static Vector3 spiGetStackVector(SPI_STACK st)
	{
		return new Vector3(spiGetStackFloat(st), spiGetStackFloat(st + 1), spiGetStackFloat(st + 2));
	}

	/// <summary>
	/// Three slots r, g, b taken as they are (alpha 1).
	/// </summary>
	public static Color spiGetStackRGB(SPI_STACK st)
	{
		return new Color(spiGetStackFloat(st), spiGetStackFloat(st + 1), spiGetStackFloat(st + 2));
	}
}
