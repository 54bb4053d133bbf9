namespace nsAlchemyPot
{
public enum ColorChangeType
{
	/// <summary>
	/// None is 0, so a field left at its default means no colour change.
	/// </summary>
	None,			//色を変えない
	Widget,			//UIWidgetを対象に変更
	Renderer,		//Rendererを対象に変更
}
}
