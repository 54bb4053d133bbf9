// Small working replacement for the NGUI library: UIFont, a bitmap font. It measures printed text from its glyph advances; a replacement font takes over all its work.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	/// <summary>How symbols (emoticons) in the text are drawn.</summary>
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	/// <summary>When set, this font draws and measures with the replacement instead.</summary>
	public UIFont replacement;
	/// <summary>Drawn in place of a character the font has no glyph for.</summary>
	public char substitution = '\0';
	/// <summary>Line height in pixels; a full-width character is this wide, a half-width one half of it.</summary>
	public int size = 32;
	public int spacingX = 0;
	public int spacingY = 0;
	/// <summary>Advance in pixels of the glyphs the font holds; empty means every character is measured by its width class.</summary>
	public Dictionary<int, int> glyphAdvance = new Dictionary<int, int>();

	/// <summary>Width and height of the text as printed, in units of the font size (a label's local scale is its size in pixels, so
	/// scale times this gives pixels). Lines split at '\n'; with encoding, [RRGGBB] and [-] colour codes take no room.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (replacement != null && replacement != this) return replacement.CalculatePrintedSize(text, encoding, symbolStyle);

		Vector2 result = Vector2.zero;
		if (string.IsNullOrEmpty(text)) return result;

		float lineWidth = 0f;
		float maxWidth = 0f;
		int lines = 1;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n')
			{
				if (lineWidth > maxWidth) maxWidth = lineWidth;
				lineWidth = 0f;
				lines++;
				continue;
			}
			if (c < ' ') continue;
			if (encoding && c == '[')
			{
				int skip = ColorCodeLength(text, i);
				if (skip > 0)
				{
					i += skip - 1;
					continue;
				}
			}
			lineWidth += Advance(c) + spacingX;
		}
		if (lineWidth > maxWidth) maxWidth = lineWidth;
		float unit = (size > 0) ? size : 1;
		result.x = maxWidth / unit;
		result.y = (lines * size + (lines - 1) * spacingY) / unit;
		return result;
	}

	private int Advance(char c)
	{
		int adv;
		if (glyphAdvance.Count > 0)
		{
			if (glyphAdvance.TryGetValue(c, out adv)) return adv;
			if (substitution != '\0' && glyphAdvance.TryGetValue(substitution, out adv)) return adv;
		}
		return IsFullWidth(c) ? size : size / 2;
	}

	private static bool IsFullWidth(char c)
	{
		return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
			|| (c >= 0xFFE0 && c <= 0xFFE6) || (c >= 0x25A0 && c <= 0x25FF);
	}

	/// <summary>Length of the colour code starting at i ("[-]" or "[RRGGBB]"), or 0.</summary>
	private static int ColorCodeLength(string text, int i)
	{
		if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') return 3;
		if (i + 7 < text.Length && text[i + 7] == ']')
		{
			for (int k = 1; k <= 6; k++)
			{
				if (!System.Uri.IsHexDigit(text[i + k])) return 0;
			}
			return 8;
		}
		return 0;
	}
}
