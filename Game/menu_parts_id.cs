/// <summary>
/// Holds fixed four-byte colour values for menu and equipment icons, and the fourth byte is 128 in
/// every one of them.
/// </summary>
public static class menu_parts_id
{
	public static readonly byte[] DEF_COLOR_CMDICON = new byte[]
	{
		66,
		45,
		25,
		128
	};

	public static readonly byte[] DEF_COLOR_WHITE_CMDICON = new byte[]
	{
		217,
		216,
		214,
		128
	};

	public static readonly byte[] DEF_COLOR_BLUE_CMDICON = new byte[]
	{
		113,
		113,
		183,
		128
	};

	public static readonly byte[] DEF_COLOR_YELLOW_CMDICON = new byte[]
	{
		217,
		216,
		100,
		128
	};

	public static readonly byte[] DEF_COLOR_EQ_GREEN_ICON = new byte[]
	{
		46,
		105,
		25,
		128
	};

	public static readonly byte[] DEF_COLOR_EQ_RED_ICON = new byte[]
	{
		136,
		35,
		25,
		128
	};

	/// <summary>
	/// Refers to the same array object as DEF_COLOR_WHITE_CMDICON, so changing an element through
	/// either name changes both.
	/// </summary>
	public static readonly byte[] DEF_COLOR_EQUIPMENT = menu_parts_id.DEF_COLOR_WHITE_CMDICON;

	public static readonly byte[] DEF_COLOR_WHITE_CMDICON_2 = new byte[]
	{
		247,
		246,
		244,
		128
	};

	public static readonly byte[] DEF_COLOR_EQ_GREEN_ICON_2 = new byte[]
	{
		26,
		185,
		15,
		128
	};

	public static readonly byte[] DEF_COLOR_EQ_RED_ICON_2 = new byte[]
	{
		176,
		65,
		15,
		128
	};

	public static readonly byte[] DEF_COLOR_SHADOW_ICON = new byte[]
	{
		10,
		10,
		10,
		128
	};
}
