/// <summary>
/// Builds the page data of the list windows (the shop's lists derive from it).
/// </summary>
public class ListUtility
{
	// 呪文リストの種類
	public enum MagicListType
	{
		Battle = 0,
		Field,
	}

	// 特技リストの種類
	public enum SkillListType
	{
		Battle = 0,
		Field,
	}

	public ListUtility()
	{
	}
}
