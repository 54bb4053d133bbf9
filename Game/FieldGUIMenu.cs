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

	private void Awake()
	{
		InitFlowParam();
	}

	/// <summary>
	/// The field command menu opened: the touch menu starts anew on its top screen, the field's controls locked under it
	/// until it closes (their buttons would answer taps on its own; the pad stays, its centre paging the menu's messages).
	/// </summary>
	public override void Open()
	{
		FieldGUIManager.Controller.SetInputLock(true);
		ResetFlowParam();
		IsEndMenu = true;		// no screen holds the close (the record of battle and the pot clear it while they are up)
		StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().StartMenu();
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
		FieldGUIManager.Controller.SetInputLock(false);
		TouchGameUtility.fieldMenuOpened = false;
	}

	/// <summary>
	/// The close button closes the whole menu as a spell does, and every flow ends. A screen that runs its own close
	/// (IsEndMenu cleared while it is up) closes the menu through EventCloseDelegate once it is done.
	/// </summary>
	protected override void StartCloseButtonDelegate()
	{
		if (!IsEndMenu) return;
		StartCloseByMagic();
		EndMenuFlow();
	}

	// 閉じるボタンと同じ処理
	public void EventCloseDelegate()
	{
		PressClose();
	}
}
