/*
 * Holds shared UI colors and HP-rate thresholds, and maps an HP fraction to a display color.
 * ConvertUnityColor unpacks a packed 32-bit value into a Color, doubling each channel through
 * MultipleByte and clamping at 255. Three of the state colors are built this way during static
 * initialization. GetFontColorByHpRate tests a rate against the thresholds from the lowest band
 * upward, so the first band that matches wins.
 */
using UnityEngine;

public static class NGUIGlobalSetting
{
	public static readonly Color TOUCH_COLOR_WHITE = new Color( 1.0f, 1.0f, 1.0f );
	public static readonly Color TOUCH_COLOR_RED = new Color( 1.0f, 0.0f, 0.0f );
	public static readonly Color TOUCH_COLOR_PINK = new Color( 1.0f, 0.4862745f, 0.5019608f );
	public static readonly Color TOUCH_COLOR_YELLOW = new Color( 1.0f, 1.0f, 0.0f );
	public static readonly Color TOUCH_COLOR_GREY = new Color( 0.49803922f, 0.49803922f, 0.49803922f );
	public static readonly Color TOUCH_COLOR_GREEN = new Color( 0.0f, 1.0f, 0.0f );
	public static readonly Color TOUCH_COLOR_ORANGE = new Color( 1.0f, 0.7529412f, 0.0f );
	public static readonly Color TOUCH_COLOR_LIGHTBLUE = new Color( 0.2f, 0.8f, 1.0f );

	/// <summary>
	/// Static readonly fields initialize in textual order, so ConvertUnityColor runs here during
	/// type initialization, and TOUCH_COLOR_WHITE is already set when the default and use colors
	/// below copy it.
	/// </summary>
	public static readonly Color COLOR_DEAD = ConvertUnityColor( 0x80333366 );
	public static readonly Color COLOR_DANGER = ConvertUnityColor( 0x80324B73 );
	public static readonly Color COLOR_WARNING = ConvertUnityColor( 0x80326480 );
	// デフォルトは白（拡張性を考慮して一応作る）
	public static readonly Color COLOR_DEFAULT = TOUCH_COLOR_WHITE;

	/// <summary>
	/// These are inclusive upper bounds that GetFontColorByHpRate checks in ascending order; it
	/// does not read HP_RATE_DEFAULT.
	/// </summary>
	public static readonly float HP_RATE_DEAD = 0.0f;
	public static readonly float HP_RATE_DANGER = 0.08f;
	public static readonly float HP_RATE_WARNING = 0.25f;
	public static readonly float HP_RATE_DEFAULT = 1.0f;

	// 使えるときの色（白）
	public static readonly Color COLOR_VALID_USE = TOUCH_COLOR_WHITE;
	// 使えないときの色（グレー）
	public static readonly Color COLOR_INVALID_USE = TOUCH_COLOR_GREY;

	// 対象になったときの色（青水色）
	public static readonly Color COLOR_EQUIPMENT_TARGET = TOUCH_COLOR_LIGHTBLUE;
	// 通常の色（白）
	public static readonly Color COLOR_EQUIPMENT_DEFAULT = TOUCH_COLOR_WHITE;


	/// <summary>
	/// The multiply happens in a uint so the product can pass 255 before it is clamped: 200 × 2 =
	/// 400 becomes 255, while 100 × 2 = 200 is returned as is.
	/// </summary>
	private static byte MultipleByte( byte num, uint mul )
	{
		uint buf = num;

		buf *= mul;

		if( buf > 255 )
		{
			buf = 255;
		}

		return (byte)buf;
	}

	// HDに登録されてるRGBAを振り分ける
	public static Color ConvertUnityColor( uint color )
	{
		RGBAQ_TYPE getcolor = new RGBAQ_TYPE();

		// Channels are read from the low byte up: bits 0–7 are red, 8–15 green, 16–23 blue and
		// 24–31 alpha.
		getcolor.r = (byte)( ( color & 0x000000FF ) ); 
		getcolor.g = (byte)( ( color & 0x0000FF00 ) >> 8 );
		getcolor.b = (byte)( ( color & 0x00FF0000 ) >> 16 );
		getcolor.a = (byte)( ( color & 0xFF000000 ) >> 24 );

		// Each channel is doubled with clamping, so any stored byte of 128 or more saturates to
		// 255. For example, a red byte of 64 becomes 128, which is about 0.502 after the division
		// below.
		getcolor.r = MultipleByte( getcolor.r, 2 );
		getcolor.g = MultipleByte( getcolor.g, 2 );
		getcolor.b = MultipleByte( getcolor.b, 2 );
		getcolor.a = MultipleByte( getcolor.a, 2 );

		return new Color( getcolor.r / 255.0f, getcolor.g / 255.0f, getcolor.b / 255.0f, getcolor.a / 255.0f );
	}

	// HPバーの色を割合により返す
	public static Color GetFontColorByHpRate( float rate )
	{
		// Bands are inclusive at the top. A rate of 0 or below gives COLOR_DEAD, up to 0.08 gives
		// COLOR_DANGER, up to 0.25 gives COLOR_WARNING, and anything higher (including above 1, or
		// NaN, which fails every comparison) gives COLOR_DEFAULT. For example, 0.1 fails the first
		// two checks and returns COLOR_WARNING.
		if( rate <= HP_RATE_DEAD )
		{
			return COLOR_DEAD;
		}
		if( rate <= HP_RATE_DANGER )
		{
			return COLOR_DANGER;
		}
		if( rate <= HP_RATE_WARNING )
		{
			return COLOR_WARNING;
		}

		return COLOR_DEFAULT;
	}
}
