/// <summary>
/// 共通定数
/// </summary>
public static class DqConst
{
	/// <summary> 袋の1種類あたりの最大個数 </summary>
	public const int ITEM_MAXCOUNT = 99;
	/// <summary> パラメータの上限 </summary>
	public const int PARAM_MAX = 999;
}
