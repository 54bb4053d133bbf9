/*
 * Steps a three-or-more-choice selection dialog through a per-frame state machine. The path is
 * Init, Load and Create, then select, an optional confirm, and finally Close, Destroy and Term.
 * Each tick runs the handler for currentStatus and then applies any status set with SetNextStatus.
 * SetSelectMode and SetSelectText must be called before the Create state runs, because that state
 * passes both values to the window's Init. The chosen index and entry number go into static
 * fields, so they stay readable after Term destroys this object.
 */
using UnityEngine;

public class iSelect3overUI : StateFieldFlowBase<iSelect3overUI, eSelect3overUIStatus> {
	public iSelect3overWindow mSelect3overWindow;
	/// <summary>
	/// A static field is used so the choice survives after NGUITools.Destroy removes this
	/// component.
	/// </summary>
	public static int mnSelectIndex = 0;
	public static int mnSelectRyujinListNo = 0;

	/// <summary>
	/// Holds the state to enter after TermConfirm: Close when the player confirms, InitSelect when
	/// the player declines.
	/// </summary>
	private eSelect3overUIStatus nxtSelect3overStatus;
	private iSelect3overWindow.eSelectMode meSelectMode;
	private string[] mSelectText;
	
	void Awake()
	{
		InitInstance(this);
	}
	
	// Use this for initialization
	void Start () {
		base.currentStatus = eSelect3overUIStatus.Init;
		updateStatus = true;
	}
	public void SetSelectMode(iSelect3overWindow.eSelectMode select_mode)
	{
		meSelectMode = select_mode;
	}
	public void SetSelectText(string[] select_txt)
	{
		mSelectText = select_txt;
	}
	
	protected override void UpdateStatus(){
		switch( currentStatus )
		{
		case eSelect3overUIStatus.Init:
			Select3overUIStatusInit();
			break;
		case eSelect3overUIStatus.Load:
			Select3overUIStatusLoad();
			break;
		case eSelect3overUIStatus.Create:
			Select3overUIStatusCreate();
			break;
		case eSelect3overUIStatus.InitSelect:
			Select3overUIStatusInitSelect();
			break;
		case eSelect3overUIStatus.UpdateSelect:
			Select3overUIStatusUpdateSelect();
			break;
		case eSelect3overUIStatus.TermSelect:
			Select3overUIStatusTermSelect();
			break;
		case eSelect3overUIStatus.InitConfirm:
			Select3overUIStatusInitConfirm();
			break;
		case eSelect3overUIStatus.UpdateConfirm:
			Select3overUIStatusUpdateConfirm();
			break;
		case eSelect3overUIStatus.TermConfirm:
			Select3overUIStatusTermConfirm();
			break;
		case eSelect3overUIStatus.Close:
			Select3overUIStatusClose();
			break;
		case eSelect3overUIStatus.Destroy:
			Select3overUIStatusDestroy();
			break;
		case eSelect3overUIStatus.Term:
			Select3overUIStatusTerm();
			break;
		}
		ChangeNextStatus();
	}
	
	#region STATE_METHOD
	private void Select3overUIStatusInit()
	{
		Begin();
		// Field input stays locked from here until the window has been created in the Create
		// state.
		LockInputFieldFlow();
		SetNextStatus(eSelect3overUIStatus.Load);
	}
	private void Select3overUIStatusLoad()
	{
		mSelect3overWindow.Load();
		SetNextStatus(eSelect3overUIStatus.Create);
	}
	private void Select3overUIStatusCreate()
	{
		// This state repeats every frame until loading finishes.
		if (mSelect3overWindow.IsLoaded == false)
			return;
		
		mSelect3overWindow.CreateStart();
		
		while(!mSelect3overWindow.IsCreateWindow);
		
		// Every field GUI element is hidden while the dialog is up; Term restores them.
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

		mSelect3overWindow.Init(meSelectMode, mSelectText);
		
		UnlockInputFieldFlow();
		
		SetNextStatus(eSelect3overUIStatus.InitSelect);
	}
		
	private void Select3overUIStatusInitSelect()
	{
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
		mSelect3overWindow.ClearPressBtn();
		mSelect3overWindow.Open();

		mSelect3overWindow.SetEnable(true);
		
		SetNextStatus(eSelect3overUIStatus.UpdateSelect);
	}
	private void Select3overUIStatusUpdateSelect()
	{
		// PressBtn stays latched until it is cleared, so it is cleared right after the selection
		// is read, which stops a second confirm from the same press.
		if (mSelect3overWindow.PressBtn == eSelect3overPressBtn.DesideBtn)
		{
			mnSelectIndex = mSelect3overWindow.GetSelectIndex();
			mnSelectRyujinListNo = mSelect3overWindow.GetSelectRyujinListNo();
			MessageWindowManager.Instance.Controller.UpdateLastSelectButton();
			mSelect3overWindow.ClearPressBtn();
			UIDebug.Log("mnSelectIndex="+mnSelectIndex+" mnSelectRyujinListNo="+mnSelectRyujinListNo);
			SetNextStatus(eSelect3overUIStatus.TermSelect);
		}
	}
	private void Select3overUIStatusTermSelect()
	{
		// Only RyujinohPresent mode asks for a confirmation; every other mode closes right away.
		if( meSelectMode == iSelect3overWindow.eSelectMode.RyujinohPresent )
		{
			SetNextStatus(eSelect3overUIStatus.InitConfirm);
		}
		else
		{
			SetNextStatus(eSelect3overUIStatus.Close);
		}
	}
	private void Select3overUIStatusInitConfirm()
	{
		MessageWindowControl.SetEnableInput(true);
		// The list is disabled while the yes/no message box owns the input.
		mSelect3overWindow.SetEnable(false);
		SetNextStatus(eSelect3overUIStatus.UpdateConfirm);
	}
	private void Select3overUIStatusUpdateConfirm()
	{
		// MessageBox returns true only once the box has an answer, so this state polls it every
		// frame until then.
		if (MessageWindowUtility.MessageBox(9501, false, MessageWindow.Style.MessageWithSelect2
													, MessageWindow.Style.None, MessageWindow.Position.MiddleLower
													, false, false, true))
		{
			MessageWindowUtility.ReloadMsgBuff();
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				nxtSelect3overStatus = eSelect3overUIStatus.Close;
				SetNextStatus(eSelect3overUIStatus.TermConfirm);				
			}
			else
			{
				MessageWindowUtility.AddMessage(9502,false);
				MessageWindowUtility.SetStyle(MessageWindow.Style.Message);
				MessageWindowUtility.SetOutScreenPopupWindow();
				// Declining clears the list's touch state and goes back to InitSelect, which
				// reopens the window and re-enables it for another pick.
				mSelect3overWindow.TwichInfoClear();
				nxtSelect3overStatus = eSelect3overUIStatus.InitSelect;
				SetNextStatus(eSelect3overUIStatus.TermConfirm);
			}
		}
	}
	private void Select3overUIStatusTermConfirm()
	{
		SetNextStatus(nxtSelect3overStatus);
	}
	private void Select3overUIStatusClose()
	{
		mSelect3overWindow.Close();
		TalkMsgManager.Exit();
		SetNextStatus(eSelect3overUIStatus.Destroy);
	}
	private void Select3overUIStatusDestroy()
	{
		// Destroy waits until the window's close movement has finished.
		if (mSelect3overWindow.IsMove)
			return;
		mSelect3overWindow.Destroy();
			
		while(mSelect3overWindow.IsCreateWindow);
		
		SetNextStatus(eSelect3overUIStatus.Term);
	}
	private void Select3overUIStatusTerm()
	{
		// Ends the hide request made in Create, then removes this object and ends the flow.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		NGUITools.Destroy(gameObject);
		End();
	}
	#endregion
}
