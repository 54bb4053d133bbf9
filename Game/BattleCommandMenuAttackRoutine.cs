/// <summary>
/// BattleCommandMenu(デフォルトコマンドメニューの表示をする処理)から共通処理を
/// BattleCommandMenu_V2では「たたかう」と「ぼうぎょ」が共通
/// </summary>
public class BattleCommandMenuAttackRoutine
{
	/// <summary>
	/// 攻撃アクションを設定中のウィンドウ移動
	/// </summary>
	public void AttackActionMoveWindow(bool sw)
	{
		// With sw true the monster select window moves and, once its move finishes, sends
		// "WhenFinishMonsterSelect" to the command menu's game object, and the command menu is
		// dimmed. With sw false both windows swap back and the brightness is reset.
		if ( sw )
		{
			GetCommandMenu().GetMonsterSelectWindow().MoveWindowAndFinished(true, GetCommandMenu().gameObject, "WhenFinishMonsterSelect");
            GetCommandMenuWindow().SetCommandMenuBrightness( ColorChangerSettings.DEFAULT_DARKNESS_RATE );
		}
		else
		{
			GetCommandMenuWindow().MoveWindow(true);
			GetCommandMenu().GetMonsterSelectWindow().MoveWindow(false);
			GetTitleScreen().EnableBattleCommandLabel(sw);
			GetCommandMenuWindow().ResetCommandMenuBrightness();

			// キャンセルボタンは非表示(パーティーが複数人いる場合、非表示にしないとずっと表示されてしまう)
			GetCommandMenu().SetCancelAreaActive( true );
		}

		// Sits outside both branches, so the title shows the Attack command string whether
		// selection is starting or being cancelled.
		GetTitleScreen().SetScreenTitleText(BattleUtility.GetCommandString(BattleCommand.Attack));
	}

	/// <summary>
	/// 攻撃アクションの入力の決定
	/// </summary>
	public void WhenAttackDecide()
    {
		// Unlike WhenAttackDecideLastPlayer, this also moves the command menu window out through
		// MoveWindowFTL.
		GetCommandMenuWindow().MoveWindowFTL(false);
		GetCommandMenu().GetMonsterSelectWindow().MoveWindow(false);
		GetTitleScreen().EnableBattleCommandLabel(false);

		// キャンセルボタンは非表示(パーティーが複数人いる場合、非表示にしないとずっと表示されてしまう)
		GetCommandMenu().SetCancelAreaActive( true );
    }

	/// <summary>
	/// 攻撃アクションの入力の決定(パーティーの最後のキャラ)
	/// </summary>
	public void WhenAttackDecideLastPlayer()
	{ 
		// Leaves the command menu window in place and resets its brightness. The cancel area gets
		// false here, where WhenAttackDecide passes true.
		GetCommandMenu().GetMonsterSelectWindow().MoveWindow(false);
		GetTitleScreen().EnableBattleCommandLabel(false);
		GetCommandMenuWindow().ResetCommandMenuBrightness();

		// キャンセルボタンは表示(パーティーが複数人いる場合、非表示にしないとずっと表示されてしまう)
		GetCommandMenu().SetCancelAreaActive( false );
	}

	/// <summary>
	/// BattleCommandMenu_V2取得
	/// </summary>
	/// <returns>BattleCommandMenu_V2</returns>
	private BattleCommandMenu_V2 GetCommandMenu()
	{
		// Each helper looks the menu up again through the static Get, so this class caches
		// nothing.
		return BattleCommandMenu_V2.Get();
	}
	
	/// <summary>
	/// BattleCommandMenu_V2_Windowを取得
	/// </summary>
	/// <returns>BattleCommandMenu_V2_Window</returns>
	private BattleCommandMenu_V2_Window GetCommandMenuWindow()
	{
		return GetCommandMenu().windowControl;
	}
	
	/// <summary>
	/// 戦闘画面で使われるタイトル画面を取得
	/// </summary>
	/// <returns>タイトル画面</returns>
	private CommonTitleScreen GetTitleScreen()
	{
		return GetCommandMenu().GetTitleScreen();
	}
	
}
