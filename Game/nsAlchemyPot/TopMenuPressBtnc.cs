namespace nsAlchemyPot
{
public enum TopMenuPressBtnc
{
	/// <summary>
	/// None is 0, so a field that has not been assigned reads as None.
	/// </summary>
	None,					//選択無し。起こり得ない。

	Recipe,					//レシピ錬金
	Free,					//フリー錬金
}
}
