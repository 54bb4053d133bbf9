using UnityEngine;

public static class ResourceUnloader
{
	static AsyncOperation sAsyncOp = null;
	static bool sRequest = false;
	static float sCallTimer = 0;

	/// <summary>
	/// リソース開放実行
	/// </summary>
	public static bool CallDirect()
	{
		// 実行中じゃない場合のみ
		if(sAsyncOp == null) {
			// Only one unload runs at a time; a call while one is running is dropped and returns
			// false.
			sAsyncOp = Resources.UnloadUnusedAssets();
			sCallTimer = 0f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// リソース開放実行要求
	/// </summary>
	public static void CallRequest()
	{
		sRequest = true;
	}

	/// <summary>
	/// 単体リソース開放
	/// </summary>
	/// <param name="obj"></param>
	public static void Call(Object obj)
	{
		Resources.UnloadAsset(obj);
	}

	/// <summary>
	/// リソース開放実行
	/// </summary>
	public static void Exec()
	{
		// Requests are merged, so several requests in one frame start at most one unload.
		if(sRequest == true) {
			sRequest = false;
			CallDirect();
		}
		
		// 終わってたら破棄
		if(sAsyncOp == null) return;

		if(sAsyncOp.isDone == true) {
			sAsyncOp = null;
		}
	}

	/// <summary>
	/// アクティブ状態か
	/// </summary>
	public static bool IsActive()
	{
		if(sAsyncOp == null) return false;
		return true;
	}

	/// <summary>
	/// タイマー更新
	/// </summary>
	public static void UpdateTimer()
	{
		sCallTimer += GameDeltaFrame.GetDeltaTime();
		// After 60 time units the request is raised each call until an unload starts and resets
		// the timer.
		if(sCallTimer >= 60f)
		{
			CallRequest();
		}
	}
}
