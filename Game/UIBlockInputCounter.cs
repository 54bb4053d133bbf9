/// <summary>
/// Nesting count of input blocks: each Block(true) must be matched by a Block(false).
/// </summary>
public struct UIBlockInputCounter
{
	private int count;

	public void Block(bool block)
	{
		if (block)
		{
			count++;
		}
		else if (count > 0)
		{
			count--;
		}
	}

	public bool IsBlock
	{
		get { return count > 0; }
	}
}
