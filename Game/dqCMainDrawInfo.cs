/// <summary>
/// Named switches of the main draw info (MAIN_DRAW_INFO): KILL_MAP_OBJECT set stops drawing the
/// map's other characters and enemies, DRAW_MAP_OBJECT set draws them again.
/// </summary>
public static class dqCMainDrawInfo
{
	public enum DRAW_INFO_SET
	{
		KILL_MAP_OBJECT,
		DRAW_MAP_OBJECT,
	}

	/// <summary>
	/// Applies a switch through the off bits; returns the updated mask.
	/// </summary>
	public static int SetBit(this MAIN_DRAW_INFO info, DRAW_INFO_SET set, bool flag)
	{
		switch (set)
		{
			case DRAW_INFO_SET.KILL_MAP_OBJECT:
				return info.SetBit(MAIN_DRAW_INFO.MAIN_NPCDRAWOFF, flag);
			case DRAW_INFO_SET.DRAW_MAP_OBJECT:
				return info.SetBit(MAIN_DRAW_INFO.MAIN_NPCDRAWOFF, !flag);
		}
		return info.MainOffBit;
	}
}
