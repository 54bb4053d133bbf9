using UnityEngine;

/// <summary>
/// The field menu's flow controller.
/// </summary>
public class FieldGUIMenu : StateMenu
{
	// メニュー終了済み
	public static bool IsEndMenu = false;

	// BackStateFlowに渡す、戻り先で消す階層
	public static class FloorControl
	{
		public static class Type
		{
			public const int DeleteFloor8 = 8;
			public const int DeleteFloor13 = 13;
		}
	}

	// 最後に送られたメニューコマンド
	public FieldMenuCommand.Main GetMenuCommand()
	{
		return (FieldMenuCommand.Get() != null) ? FieldMenuCommand.Get().GetLastMainCommand() : FieldMenuCommand.Main.None;
	}

	/// <summary>
	/// A spell closes the whole menu: every registered flow is quit.
	/// </summary>
	public void StartCloseByMagic()
	{
		CloseMenuFlowWindows();
		IsEndMenu = true;
		TouchGameUtility.fieldMenuOpened = false;
	}

	// 閉じるボタンと同じ処理
	public void EventCloseDelegate()
	{
		PressClose();
	}
}
