/*
 * Pairs setup and teardown for entering and leaving the game screen, guarded by the static
 * onGameMainFlag so that a repeated call only logs a warning. Startup creates the cursor record
 * buffer and initialises the battery API. Shutdown destroys and disposes that buffer, then
 * terminates the battery API.
 */
using UnityEngine;

/**
 * NGUIの起動処理とその終了処理
 */
public class StartupNGUI {

	#region public method

	/**
	 * ゲーム画面に入ったときの起動処理
	 */
	public static void StartupOnGameMain()
	{
		if(onGameMainFlag) {
			Debug.LogWarning("StartupOnGameMain()が終了せずに呼ばれています。ShutdownOnGameMain()を実行しているか確認してください。");
			return;
		}
		onGameMainFlag = true;

		UIDebug.Log("StartupOnGameMain()");

		residentCursorRecBuf = new FieldMenuResidentCursorRecordBuffer();
		residentCursorRecBuf.CreateBuffer();

		BatteryAPI.InitBatteryAPI();
	}

	/**
	 * ゲーム画面から別の画面に出たときの終了処理
	 */
	public static void ShutdownOnGameMain()
	{
		if(!onGameMainFlag) {
			Debug.LogWarning("ShutdownOnGameMain()が多重に呼ばれています。");
			return;
		}
		onGameMainFlag = false;

		UIDebug.Log("ShutdownOnGameMain()");

		// The buffer is destroyed, then disposed, then set to null, so the next startup creates a
		// new one.
		residentCursorRecBuf.DestroyBuffer();
		residentCursorRecBuf.Dispose();
		residentCursorRecBuf = null;

		BatteryAPI.TermBatteryAPI();
	}

	#endregion	// public method

	// ゲーム画面に入っているかどうか
	static private bool onGameMainFlag = false;

	// カーソル管理
	static private FieldMenuResidentCursorRecordBuffer residentCursorRecBuf = null;
}
