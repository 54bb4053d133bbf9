using UnityEngine;

/// <summary>
/// Flow with a status machine: the subclass sets the next status with SetNextStatus while it runs
/// and applies it with ChangeNextStatus. Get() returns the one live instance of TClass.
/// </summary>
/// <typeparam name="TClass">the flow class itself</typeparam>
/// <typeparam name="TStatus">its status enum</typeparam>
public class StateFlowBaseTemplate<TClass, TStatus> : StateFlowBase
{
	private static TClass instance;

	protected TStatus currentStatus;
	protected TStatus nextStatus;
	protected TStatus oldStatus;
	private bool isSetNextStatus = false;

	public static TClass Get()
	{
		return instance;
	}

	protected void InitInstance(TClass inst)
	{
		instance = inst;
	}

	protected void SetNextStatus(TStatus status)
	{
		nextStatus = status;
		isSetNextStatus = true;
	}

	/// <summary>
	/// Applies the status requested since the last call, keeping the one before in oldStatus;
	/// nextStatus then reads as the enum's zero value until the next request.
	/// </summary>
	protected void ChangeNextStatus()
	{
		if (isSetNextStatus)
		{
			oldStatus = currentStatus;
			currentStatus = nextStatus;
			nextStatus = default(TStatus);
			isSetNextStatus = false;
		}
	}

	// 準備完了とする状態
	protected virtual TStatus GetStatusReadyToUse()
	{
		return default(TStatus);
	}

	private void OnDestroy()
	{
		OnDestroyInner();
		if ((object)instance == this)
		{
			instance = default(TClass);
		}
	}

	protected virtual void OnDestroyInner()
	{
	}
}
