/// <summary>
/// The shop's top menu: buy, sell or close.
/// </summary>
public class CtrlTopMenu
{
	private iTopMenuWindow pTopMenu;
	private iCloseBtnWindow pCloseBtn;

	// 選ばれた次のステータス
	private eShopUIStatus selectStatus = eShopUIStatus.None;

	public CtrlTopMenu(iTopMenuWindow topMenu, iCloseBtnWindow closeBtn)
	{
		pTopMenu = topMenu;
		pCloseBtn = closeBtn;
	}

	public void InitCommand()
	{
		selectStatus = eShopUIStatus.None;
	}

	/// <summary>
	/// None until a button is pressed; then where the shop goes next. Close wins over the menu.
	/// </summary>
	public eShopUIStatus UpdateCommand()
	{
		if (selectStatus != eShopUIStatus.None)
		{
			return selectStatus;
		}
		if (pCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			selectStatus = eShopUIStatus.InitFin;
		}
		else if (pTopMenu.PressBtn == TopMenuPressBtn.Buy)
		{
			selectStatus = eShopUIStatus.LoadBuy;
		}
		else if (pTopMenu.PressBtn == TopMenuPressBtn.Sell)
		{
			selectStatus = eShopUIStatus.LoadSell;
		}
		return selectStatus;
	}

	public void TermCommand()
	{
		selectStatus = eShopUIStatus.None;
	}
}
