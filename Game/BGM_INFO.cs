using System.Collections.Generic;

/// <summary>
/// A scene's BGM state: the BGM playing now, its fade volume, the lowest volume it may fade to,
/// and the stack of BGMs to come back to.
/// </summary>
public class BGM_INFO
{
	public int NowBgmNo = -1;
	public float NowFadeBgmVol = 1.0f;
	public float BgmVolLimmitMin;
	public Stack<int> BgmStack = new Stack<int>();
}
