using UnityEngine;

/// <summary>
/// The title screen's flow: "tap to start", then the top menu (resume the suspended game when the
/// suspend slot holds one, the adventure logs, the communication screen), then the adventure logs
/// (one button per used slot 1-3, and a new adventure). A chosen log or the suspend slot is loaded
/// into dq_main.SaveData before the flow hands TitleGUIManager.ReturnCord over (LOAD, else NEW) and
/// destroys itself; dq_title waits for Get() to turn null. The communication screen (campaign codes,
/// cloud backup) is CtrlCommunication's; it hands back to the top menu.
/// </summary>
public class iTitleUI : StateFlowBaseTemplate<iTitleUI, eTitleUIStatus>
{
	public UIButtonInvoke tapToStartButton;		// 画面全体のボタン

	public GameObject topMenu;					// 冒険はじめるする（中断から／冒険の書／通信する）
	public UIButtonInvoke beginInterruptButton;	// 中断から再開
	public GameObject adventureMenu;			// 冒険の書の選択
	public UIButtonInvoke[] slotButtons;		// 冒険の書1-3 (eAdventurePressBtn.Button01-03)

	public CommunicationWindow communicationWindow;	// 通信する
	public iBackBtnWindow backBtnWindow;
	public AlphabetInputWindow alphabetInputWindow;		// コード入力のキーボード

	private eTitlePressBtn mPressBtn;
	private eAdventurePressBtn mAdventureBtn = eAdventurePressBtn.None;
	private CtrlCommunication mCtrlCommunication;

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
			base.SetNextStatus(eTitleUIStatus.InitTopMenu);
			break;

		case eTitleUIStatus.InitTopMenu:
			mPressBtn = eTitlePressBtn.None;
			topMenu.SetActive(true);
			beginInterruptButton.gameObject.SetActive(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));
			base.SetNextStatus(eTitleUIStatus.UpdateTopMenu);
			break;
		case eTitleUIStatus.UpdateTopMenu:
			if (mPressBtn != eTitlePressBtn.None) {
				base.SetNextStatus(eTitleUIStatus.TermTopMenu);
			}
			break;
		case eTitleUIStatus.TermTopMenu:
			topMenu.SetActive(false);
			switch (mPressBtn)
			{
			case eTitlePressBtn.BeginInterrupt:
				// 中断した冒険の再開
				Return(dq_main.SaveData.Load(eSaveCommonProcess.SuspendSlot, null));
				break;
			case eTitlePressBtn.Communication:
				base.SetNextStatus(eTitleUIStatus.InitCommunication);
				break;
			default:
				base.SetNextStatus(eTitleUIStatus.InitAdventure);
				break;
			}
			break;

		case eTitleUIStatus.InitAdventure:
			mAdventureBtn = eAdventurePressBtn.None;
			adventureMenu.SetActive(true);
			for (int i = 0; i < slotButtons.Length; i++) {
				slotButtons[i].gameObject.SetActive(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01 + i));
			}
			base.SetNextStatus(eTitleUIStatus.UpdateAdventure);
			break;
		case eTitleUIStatus.UpdateAdventure:
			if (mAdventureBtn != eAdventurePressBtn.None) {
				base.SetNextStatus(eTitleUIStatus.TermAdventure);
			}
			break;
		case eTitleUIStatus.TermAdventure:
			adventureMenu.SetActive(false);
			if (mAdventureBtn == eAdventurePressBtn.Create) {
				Return(false);
			} else {
				// 選んだ冒険の書を読み込む
				Return(dq_main.SaveData.Load(eSaveCommonProcess.Slot01 + (int)mAdventureBtn, null));
			}
			break;

		case eTitleUIStatus.InitCommunication:
			// The back button's window is made first (once).
			if (!backBtnWindow.IsCreateWindow) {
				backBtnWindow.Load();
				if (backBtnWindow.IsLoaded) {
					backBtnWindow.CreateStart();
				}
				break;
			}
			mCtrlCommunication = new CtrlCommunication(communicationWindow, backBtnWindow);
			mCtrlCommunication.SetAlphabetInputWindow(alphabetInputWindow);
			mCtrlCommunication.Init();
			base.SetNextStatus(eTitleUIStatus.UpdateCommunication);
			break;
		case eTitleUIStatus.UpdateCommunication:
			if (mCtrlCommunication.Update() != eTitleUIStatus.None) {
				base.SetNextStatus(eTitleUIStatus.TermCommunication);
			}
			break;
		case eTitleUIStatus.TermCommunication:
			mCtrlCommunication.Term();
			base.SetNextStatus(eTitleUIStatus.InitTopMenu);
			break;

		case eTitleUIStatus.Destroy:
			base.updateStatus = false;
			Object.Destroy(base.gameObject);
			break;
		}
		base.ChangeNextStatus();
	}

	// Continue with what was loaded, else a new game.
	private void Return(bool loaded)
	{
		TitleGUIManager.Instance.ReturnCord = loaded ? eTitleUIReturnCord.LOAD : eTitleUIReturnCord.NEW;
		UIDebug.Log("@@@ iTitleUI ReturnCord=" + TitleGUIManager.Instance.ReturnCord);
		base.SetNextStatus(eTitleUIStatus.Destroy);
	}

	public void PressTaptoStart()
	{
		mPressBtn = eTitlePressBtn.TaptoStart;
	}

	public void PressBeginInterrupt()
	{
		mPressBtn = eTitlePressBtn.BeginInterrupt;
	}

	public void PressAdventureContinue()
	{
		mPressBtn = eTitlePressBtn.AdventureContinue;
	}

	public void PressCommunication()
	{
		mPressBtn = eTitlePressBtn.Communication;
	}

	public void PressSlot1() { mAdventureBtn = eAdventurePressBtn.Button01; }
	public void PressSlot2() { mAdventureBtn = eAdventurePressBtn.Button02; }
	public void PressSlot3() { mAdventureBtn = eAdventurePressBtn.Button03; }
	public void PressCreate() { mAdventureBtn = eAdventurePressBtn.Create; }
}
