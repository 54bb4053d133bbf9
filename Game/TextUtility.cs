/*
 * Measures UILabel text and fits strings to the label's line width. Width and height are the
 * font's printed size multiplied by the label's local scale on that axis. GetRelativeDispPos
 * strips full lines through the fitting helper to find where the last line ends.
 */
using UnityEngine;

public static class TextUtility
{
	public static float GetTextWidth( UILabel label )
	{
		return GetTextWidth( label, label.text );
	}

	public static float GetTextWidth( UILabel label, char c )
	{
		return GetTextWidth( label, c.ToString() );
	}

	public static float GetTextWidth( UILabel label, string str )
	{
		float scale_x = label.transform.localScale.x;

		float width = label.font.CalculatePrintedSize( str, label.supportEncoding, label.symbolStyle ).x;

		return width * scale_x;
	}

	public static float GetTextHeight( UILabel label )
	{
		return GetTextHeight( label, label.text );
	}

	public static float GetTextHeight( UILabel label, char c )
	{
		return GetTextHeight( label, c.ToString() );
	}

	public static float GetTextHeight( UILabel label, string str )
	{
		float scale_y = label.transform.localScale.y;

		float height = label.font.CalculatePrintedSize( str, label.supportEncoding, label.symbolStyle ).y;

		return height * scale_y;
	}

	public static string GetStringFitsInLineWidth( UILabel label, string str )
	{
		float before_width = 0;

		// Sums the widths of single characters, so spacing between characters is not counted. It
		// returns the prefix before the character that reaches lineWidth: with widths of 10 and a
		// lineWidth of 25, the third character brings the sum to 30, and the first two characters
		// are returned.
		for( int i = 0; i < str.Length; i++ )
		{
			before_width += TextUtility.GetTextWidth( label, str[i] );

			if( label.lineWidth <= before_width )
			{
				return str.Substring( 0, i );
			}
		}

		return str;
	}

	public static Vector2 GetRelativeDispPos( UILabel label, string str )
	{
		// 現在の全長を算出し、行数を割り出しておく
		float width = GetTextWidth( label, str );
		// This is a truncating division: a width of 250 over a lineWidth of 100 gives 2 full lines
		// to strip.
		int numLine = (int)( width / label.lineWidth );

		// 1行の文字数を求め、描画したい文字数で置き換える
		for( int i = 0; i < numLine; i++ )
		{
			// Replace removes every occurrence of the fitted prefix, not only the leading one.
			str = str.Replace( GetStringFitsInLineWidth( label, str ), string.Empty );
		}

		// Returns the width of the remaining partial line and a height of the stripped line count
		// times that remainder's height.
		return new Vector2( GetTextWidth( label, str ), numLine * GetTextHeight( label, str ) );
	}
}
