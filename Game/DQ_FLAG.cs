/// <summary>
/// Numbered game flags of the save data under names: bit flags (BF) and short flags (SF).
/// </summary>
public static class DQ_FLAG
{
	public enum BF
	{
		_06 = 6,	// 神鳥の魂を使った
	}

	public enum SF
	{
		_87 = 87,	// 神鳥の着地点
	}
}
