/// <summary>
/// Flow that holds the common title bar window: it loads and creates the window on Begin, and
/// screens reach the bar through GetBar().
/// </summary>
public class CommonTitleBar : StateFieldFlowBase<CommonTitleBar, CommonTitleBarStatus>
{
	public CommonTitleScreen titleWindow;

	private void Awake()
	{
		InitInstance(this);
	}

	public IUICommonSpecification01 GetBar()
	{
		return titleWindow;
	}

	public override void Begin()
	{
		base.Begin();
		titleWindow.Load();
		oldStatus = CommonTitleBarStatus.Idling;
		currentStatus = CommonTitleBarStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case CommonTitleBarStatus.Init:
			// Waits for the load; the window is made once.
			if (!titleWindow.IsLoaded)
			{
				return;
			}
			if (!titleWindow.IsCreateWindow)
			{
				titleWindow.CreateStart();
			}
			SetNextStatus(CommonTitleBarStatus.Begin);
			break;
		case CommonTitleBarStatus.Begin:
			if (titleWindow.IsCreateWindow)
			{
				SetNextStatus(CommonTitleBarStatus.WaitCommand);
			}
			break;
		case CommonTitleBarStatus.Exit:
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	protected override void Quit()
	{
		titleWindow.DestroyImmediateWindow();
	}

	protected override CommonTitleBarStatus GetStatusReadyToUse()
	{
		return CommonTitleBarStatus.WaitCommand;
	}
}
