using UnityEngine;

public class ChurchMoneyWindow : iMoneyWindow
{
	public ChurchMoneyWindow()
	{
		// Automatic mode is switched off for the church screen.
		SetAutoFlg( false );		// AUTO FLAG FALSE
	}
}
