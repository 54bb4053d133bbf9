/*
 * Runs a team-name entry screen as a state machine that advances once per update. UpdateStatus
 * dispatches on currentStatus, each handler queues the next status with SetNextStatus, and
 * ChangeNextStatus is called after every dispatch. The flow loads and builds a close button and a
 * name input window, then lets the player type a name. A name failing the prohibited-word check
 * shows a message and returns to input; an accepted name is set. Closing writes FieldGUIManager
 * ReturnCord 0 and an accepted name writes 1 before the windows are closed and destroyed.
 */
using UnityEngine;

public class iBattleLoadNameRegiUI : StateFlowBaseTemplate<iBattleLoadNameRegiUI, eBLNRUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	public enum eMES_NO
	{
		NAME_INPUT = 30,
		NAME_UNUSABLE
	}

	private enum eStep
	{
		Init,
		Update,
		Term
	}

	public iCloseBtnWindow mCloseBtn;

	public iNameInputWindow mNameInputWindow;

	/// <summary>
	/// Destination held while a Term step runs; TermInput and TermProhibitWord forward to it, so it
	/// must be set before either is entered.
	/// </summary>
	private eBLNRUIStatus mNextStatus;

	/// <summary>
	/// Sub-step of the rejection message: Init prepares it once per rejection, Update waits for the
	/// click.
	/// </summary>
	private iBattleLoadNameRegiUI.eStep meStep;

	private int mMsgNo;

	/// <summary>
	/// Name read from the input window on Decide; reused as tag string 0 in the rejection message.
	/// </summary>
	private string mStrName;

	private void Awake()
	{
		base.InitInstance(this);
	}

	/// <summary>
	/// Starts the flow at Init and sets the talk place, which BLNRUIStatusTerm exits again.
	/// </summary>
	private new void Start()
	{
		this.currentStatus = eBLNRUIStatus.Init;
		this.updateStatus = true;
		this.meStep = iBattleLoadNameRegiUI.eStep.Init;
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
	}

	protected override void UpdateStatus()
	{
		switch (this.currentStatus)
		{
		case eBLNRUIStatus.Init:
			this.BLNRUIStatusInit();
			break;
		case eBLNRUIStatus.Load:
			this.BLNRUIStatusLoad();
			break;
		case eBLNRUIStatus.Create:
			this.BLNRUIStatusCreate();
			break;
		case eBLNRUIStatus.InitInput:
			this.BLNRUIStatusInitInput();
			break;
		case eBLNRUIStatus.UpdateInput:
			this.BLNRUIStatusUpdateInput();
			break;
		case eBLNRUIStatus.TermInput:
			this.BLNRUIStatusTermInput();
			break;
		case eBLNRUIStatus.InitProhibitWord:
			this.BLNRUIStatusInitProhibitWord();
			break;
		case eBLNRUIStatus.UpdateProhibitWord:
			this.BLNRUIStatusUpdateProhibitWord();
			break;
		case eBLNRUIStatus.TermProhibitWord:
			this.BLNRUIStatusTermProhibitWord();
			break;
		case eBLNRUIStatus.Close:
			this.BLNRUIStatusClose();
			break;
		case eBLNRUIStatus.Destroy:
			this.BLNRUIStatusDestroy();
			break;
		case eBLNRUIStatus.Term:
			this.BLNRUIStatusTerm();
			break;
		}
		// Runs after the handler, so a status chosen during this update takes effect through it.
		this.ChangeNextStatus();
	}

	private void BLNRUIStatusInit()
	{
		// Pushes this object as the physical-button interface; BLNRUIStatusTerm pops it.
		this.InitPhysicalButtonManager();
		this.SetNextStatus(eBLNRUIStatus.Load);
	}

	private void BLNRUIStatusLoad()
	{
		this.mCloseBtn.Load();
		this.mNameInputWindow.Load();
		this.SetNextStatus(eBLNRUIStatus.Create);
	}

	private void BLNRUIStatusCreate()
	{
		// Returns without changing status until both windows report loaded, so this handler
		// repeats on later updates.
		if (!this.mCloseBtn.IsLoaded)
		{
			return;
		}
		if (!this.mNameInputWindow.IsLoaded)
		{
			return;
		}
		this.mCloseBtn.CreateStart();
		this.mNameInputWindow.CreateStart();
		// Spins in place until each window reports its window created; nothing else runs
		// meanwhile.
		while (!this.mCloseBtn.IsCreateWindow)
		{
		}
		while (!this.mNameInputWindow.IsCreateWindow)
		{
		}
		// The window is set to MonsterTeam mode only after both windows exist.
		this.mNameInputWindow.Init(iNameInputWindow.eMode.MonsterTeam);
		this.SetNextStatus(eBLNRUIStatus.InitInput);
	}

	private bool BLNRUIStatusInitInput()
	{
		this.mNameInputWindow.Open();
		this.mCloseBtn.Open(0);
		this.mNameInputWindow.SetEnable(true);
		this.mNameInputWindow.SetButtonState();
		this.SetNextStatus(eBLNRUIStatus.UpdateInput);
		return false;
	}

	private bool BLNRUIStatusUpdateInput()
	{
		// Close is checked first, so it wins over Decide when both are pressed in one update.
		if (this.mCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			FieldGUIManager.Get().ReturnCord = 0;
			this.mNextStatus = eBLNRUIStatus.Close;
			this.SetNextStatus(eBLNRUIStatus.TermInput);
		}
		else if (this.mNameInputWindow.PressBtn == eNameInputPressBtn.DesideBtn)
		{
			this.mNameInputWindow.GetName(ref this.mStrName);
			// A name caught by the KINSHI check goes to the rejection message instead of being
			// set, and ReturnCord is not written on that path.
			if (this.mNameInputWindow.IsCheckProhibitWord(iNameInputWindow.eWordCheckType.KINSHI))
			{
				this.mNextStatus = eBLNRUIStatus.InitProhibitWord;
				this.SetNextStatus(eBLNRUIStatus.TermInput);
			}
			else
			{
				this.mNameInputWindow.SetDesideName();
				FieldGUIManager.Get().ReturnCord = 1;
				this.mNextStatus = eBLNRUIStatus.Close;
				this.SetNextStatus(eBLNRUIStatus.TermInput);
			}
		}
		return false;
	}

	private bool BLNRUIStatusTermInput()
	{
		this.SetNextStatus(this.mNextStatus);
		return false;
	}

	private bool BLNRUIStatusInitProhibitWord()
	{
		// Disables input and hides the close button while the message shows; InitInput reopens
		// both.
		this.mNameInputWindow.SetEnable(false);
		this.mCloseBtn.Close(0);
		this.SetNextStatus(eBLNRUIStatus.UpdateProhibitWord);
		return false;
	}

	private bool BLNRUIStatusUpdateProhibitWord()
	{
		bool result = false;
		switch (this.meStep)
		{
		// Sets message 331 with the name as tag 0, moves to Update, and returns true for this step
		// only.
		case iBattleLoadNameRegiUI.eStep.Init:
			this.mMsgNo = 331;
			MessageWindowUtility.SetTagString(0, this.mStrName);
			this.meStep = iBattleLoadNameRegiUI.eStep.Update;
			result = true;
			break;
		case iBattleLoadNameRegiUI.eStep.Update:
			// MessageBox is polled every update until it returns true; meStep then goes back to
			// Init so a later rejection prepares its message again.
			if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
			{
				this.mNextStatus = eBLNRUIStatus.InitInput;
				this.SetNextStatus(eBLNRUIStatus.TermProhibitWord);
				this.meStep = iBattleLoadNameRegiUI.eStep.Init;
			}
			break;
		case iBattleLoadNameRegiUI.eStep.Term:
			break;
		}
		return result;
	}

	private bool BLNRUIStatusTermProhibitWord()
	{
		this.SetNextStatus(this.mNextStatus);
		return false;
	}

	private void BLNRUIStatusClose()
	{
		this.mCloseBtn.Close(0);
		this.mNameInputWindow.Close();
		MessageWindowUtility.Close(true);
		this.SetNextStatus(eBLNRUIStatus.Destroy);
	}

	private void BLNRUIStatusDestroy()
	{
		// Waits until neither window is moving before destroying them, then spins until each
		// reports its window gone.
		if (this.mCloseBtn.IsMove)
		{
			return;
		}
		if (this.mNameInputWindow.IsMove)
		{
			return;
		}
		this.mCloseBtn.Destroy();
		this.mNameInputWindow.Destroy();
		while (this.mCloseBtn.IsCreateWindow)
		{
		}
		while (this.mNameInputWindow.IsCreateWindow)
		{
		}
		this.SetNextStatus(eBLNRUIStatus.Term);
	}

	private void BLNRUIStatusTerm()
	{
		// Destroys this object, leaves the talk place set in Start and pops the interface pushed
		// in Init.
		NGUITools.Destroy(base.gameObject);
		TalkMsgManager.Exit();
		this.TermPhysicalButtonManager();
	}

	protected override void OnDestroyInner()
	{
		// References are cleared only while memory-leak measuring is on.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.mCloseBtn = null;
			this.mNameInputWindow = null;
			this.mStrName = null;
		}
		base.OnDestroyInner();
	}

	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}

	public bool CanOpenQuitDialog()
	{
		bool result = true;
		// Refuses while the close button is open or moving, or once the status is Close or later
		// by enum order.
		if (this.mCloseBtn.IsOpen || this.mCloseBtn.IsMove)
		{
			return false;
		}
		if (this.currentStatus >= eBLNRUIStatus.Close)
		{
			return false;
		}
		return result;
	}

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}
}
