/// <summary>
/// The field screen's UI panels by index; flows switch the panels they list on and off.
/// </summary>
public class FieldUIPanelManager : UIPanelManager<FieldUIPanelManager>
{
	// パネルの番号 (フローの設定で指定する)
	public enum FieldPanelIndex
	{
	}

	public void EnableFieldPanel(FieldPanelIndex index, bool sw)
	{
		EnablePanel((int)index, sw);
	}
}
