/// <summary>
/// 特技リストの1ページ：各行は特技1つ（ACTION_LIST_E）で、名前を出す。
/// </summary>
public class AbilityListPage : MagicSpellListPage
{
	/// <summary>
	/// Each row's label is the ability name looked up for its action id.
	/// </summary>
	protected override string GetName(ACTION_LIST_E actionId)
	{
		return MsgUtility.GetAbilityName(actionId);
	}
}
