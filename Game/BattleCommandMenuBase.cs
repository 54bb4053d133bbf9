/// <summary>
/// 戦闘時コマンド共通モジュール
/// </summary>
/// <typeparam name="TClass">継承するクラス名</typeparam>
/// <typeparam name="TStatus">継承して使われているタイプの要素</typeparam>
public class BattleCommandMenuBase<TClass, TStatus> : StateBattleFlowBase<TClass, TStatus> 
{

	/// <summary>
	/// リスト閉じる（コマンド入力直前に戻る）
	/// </summary>
	protected void CloseList()
	{
		ListAndCharaSelectWindow window = GetListWindow();
		window.MoveWindow(false);

		// 下のエッジ部分は味方選択してなくても消す(消さないと表示残っちゃう)
		window.MovePartySelecterWindow(false);
		MoveDescriptionWindow(false);
		
		// コマンドのラベル関係はここで消す（状態が切り替わる時に必ず閉じる）
		GetCommandMenu().GetTitleScreen().EnableBattleCommandLabel(false);
	}

	/// <summary>
	/// パーティ選択型に変更
	/// </summary>
	/// <param name="on">true：切り替える</param>
	protected void ChangePartySelectMode(bool on)
	{
		ListAndCharaSelectWindow window = GetListWindow();
		window.MovePartySelecterWindow(on);
		MoveDescriptionWindow(!on);

		// 表示状態に合わせて結果も切り替え
		window.ResetResult();
	}

	/// <summary>
	/// 説明ウィンドウ
	/// </summary>
	/// <param name="on">true：表示する</param>
	protected void MoveDescriptionWindow(bool on)
	{
		ListAndCharaSelectWindow window = GetListWindow();
		window.ShowDescriptionWindow(on);
	}

	/// <summary>
	/// 前の状態に戻る
	/// </summary>
	protected void CancelToBack()
	{
		CloseList();
		// Argument 0 is a back; DecideToBack passes 1 for a decision.
		BattleGUIMenu.Get().BackStateFlow(0, false);
	}

	/// <summary>
	/// 次の状態に遷移
	/// </summary>
	protected void DecideToBack()
	{
		CloseList();
		BattleGUIMenu.Get().BackStateFlow(1, false);
	}

	/// <summary>
	/// 自分の画面を閉じる
	/// </summary>
	protected void Exit()
	{ 
		UIDebug.Log("BattleCommandMenuBase.Exit()");

		// 味方選択の後始末(扱うデリゲートを変更するので通らなかったら潰れる)
		GetProcess().GetCurrentProcess().SetProcessMoveWindowDelegate(null);
		
		// tweenのfinishdelegateを消去(SetNextStatus(BattleCommandMenuMagicStatus.WaitCommand)になる前に
		// WindowDescriptionBaseのcommonwindow.SetResetScrollday(day, finished);が走るのでgameobjectを得ようとすると潰れる)
		BattleCommandMenu_V2.Get().windowControl.SetPrefabTagTweenWhinished( 0, null, string.Empty );

		CloseList();
		BattleGUIMenu.Get().BackStateFlow();
		// The process ends only after the state flow has been popped.
		GetProcess().EndProcess();
	}

	/// <summary>
	/// 戦闘時プロセスを取得
	/// </summary>
	/// <returns>戦闘時プロセス</returns>
	protected BattleMenuProcess GetProcess()
	{
		return BattleGUIMenu.Get().Process;
	}

	/// <summary>
	/// リスト選択窓を取得
	/// </summary>
	/// <returns>リスト選択窓</returns>
	protected ListAndCharaSelectWindow GetListWindow()
	{
		return GetCommandMenu().listAndCharWindow;
	}

	/// <summary>
	/// BattleCommandMenu_V2取得
	/// </summary>
	/// <returns>BattleCommandMenu_V2</returns>
	protected BattleCommandMenu_V2 GetCommandMenu()
	{
		return BattleCommandMenu_V2.Get();
	}
}
