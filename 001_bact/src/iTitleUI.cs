using UnityEngine;

/// <summary>
/// The title screen's flow: shows "tap to start", and on the tap hands the choice to
/// TitleGUIManager.ReturnCord (continue when a save exists, else a new game) and destroys itself;
/// dq_title waits for Get() to turn null.
/// </summary>
public class iTitleUI : StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>
{
	public UIButtonInvoke tapToStartButton;		// 画面全体のボタン

	private eTitlePressBtn mPressBtn;

	private void Awake()
	{
		base.InitInstance(this);
		UIDebug.Log("@@@ iTitleUI Awake()");
	}

	private void Start()
	{
		UIButtonInvoke.SetInvokeParameter(tapToStartButton, this, "PressTaptoStart");
		base.currentStatus = eTitleUIStatus.InitTitle;
		base.updateStatus = true;
	}

	protected override void UpdateStatus()
	{
		switch (base.currentStatus)
		{
		case eTitleUIStatus.InitTitle:
			mPressBtn = eTitlePressBtn.None;
			tapToStartButton.gameObject.SetActive(true);
			base.SetNextStatus(eTitleUIStatus.UpdateTitle);
			break;
		case eTitleUIStatus.UpdateTitle:
			if (mPressBtn == eTitlePressBtn.TaptoStart) {
				base.SetNextStatus(eTitleUIStatus.TermTitle);
			}
			break;
		case eTitleUIStatus.TermTitle:
			tapToStartButton.gameObject.SetActive(false);
			// The slots the communication menu also looks at.
			bool saved = SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01) ||
				SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot02) ||
				SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot03);
			TitleGUIManager.Instance.ReturnCord = saved ? eTitleUIReturnCord.LOAD : eTitleUIReturnCord.NEW;
			UIDebug.Log("@@@ iTitleUI ReturnCord=" + TitleGUIManager.Instance.ReturnCord);
			base.SetNextStatus(eTitleUIStatus.Destroy);
			break;
		case eTitleUIStatus.Destroy:
			base.updateStatus = false;
			Object.Destroy(base.gameObject);
			break;
		}
		base.ChangeNextStatus();
	}

	public void PressTaptoStart()
	{
		mPressBtn = eTitlePressBtn.TaptoStart;
	}
}
