/// <summary>
/// The battle screen's UI panels by index; flows switch the panels they list on and off.
/// </summary>
public class BattleUIPanelManager : UIPanelManager<BattleUIPanelManager>
{
	// パネルの番号 (フローの設定で指定する)
	public enum BattlePanelIndex
	{
	}

	public void EnableBattlePanel(BattlePanelIndex index, bool sw)
	{
		EnablePanel((int)index, sw);
	}
}
