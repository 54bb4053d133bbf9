/*
 * Runs a title-screen menu, polled once per frame, for three jobs: redeeming a campaign code into
 * a save slot, fetching distributed codes from a campaign server, and backing saves up to or
 * restoring them from the cloud. The owner calls Init, then Update every frame until it returns
 * something other than None, then Term. Each status handler shows or polls a window through
 * CommunicationWindow, the back button window or the alphabet input window. Most flows use an
 * Init, Update, Term triple whose Term step moves windows out and jumps to the status parked in
 * m_nextStatus. Asynchronous work in CCampaignWrapper, CloudWrapper and CCampaignItem is started
 * in one status and polled in the next, and outcomes are reported through a shared result dialog
 * that returns to the top menu.
 */
using System;
using UnityEngine;
public class CtrlCommunication
{
	/// <summary>
	/// Outcome of a flow, stored in m_resultType and turned into a dialog message by
	/// StatusResultInit.
	/// </summary>
	public enum eResultType
	{
		None,
		SuccessAddItem,
		NotFoundSaveData,
		NotFoundSDCard,
		NotFoundEnableCode,
		CantAccessNetWork,
		CantInputCode,
		UsedCode,
		UsedCampaign,
		FailCommunication,
		FailAttestation,
		FailGetCode,
		FailAddItem,
		ServerMaintenance,
		SuccessCloudSave,
		SuccessCloudLoad,
		FailCloudSave,
		FailCloudSaveICloud,
		FailCloudLoad,
		FailCloudLoadVersion,
		FailCloudLoadICloud,
		CantAccessICloud
	}
	/// <summary>
	/// Reason for offering a retry, read by StatusRetryInit to pick both the message and the status
	/// a "yes" answer leads to.
	/// </summary>
	public enum eRetryType
	{
		None,
		CodeIsWrong
	}
	/// <summary>
	/// Every state of the menu; Update dispatches on it. The Wait groups poll asynchronous work,
	/// and the Init, Update and Term groups open a window, react to presses and close it again.
	/// </summary>
	public enum eStatus
	{
		None,
		Init,
		Term,
		TopWaitInit,
		TopWaitGetCampaign,
		TopWaitTerm,
		TopInit,
		TopUpdate,
		TopTerm,
		GetCodeWaitInit,
		GetCodeWaitGetCodeStart,
		GetCodeWaitGetCode,
		GetCodeWaitTerm,
		GetCodeDispInit,
		GetCodeDispUpdate,
		GetCodeDispTerm,
		InputCodeInit,
		InputCodeUpdate,
		InputCodeTerm,
		AttestationWaitInit,
		AttestationWaitCheckSaveData,
		AttestationWaitSendCode,
		AttestationWaitGetResult,
		AttestationWaitTerm,
		SelectDataInit,
		SelectDataUpdate,
		SelectDataTerm,
		SelectDataCheckInit,
		SelectDataCheckUpdate,
		SelectDataCheckTerm,
		WriteDataWaitInit,
		WriteDataWaitUpdate,
		WriteDataWaitTerm,
		CloudMenuInit,
		CloudMenuUpdate,
		CloudMenuTerm,
		CloudSaveCheckInit,
		CloudSaveCheckUpdate,
		CloudSaveCheckTerm,
		CloudSaveWaitInit,
		CloudSaveWaitSignIn,
		CloudSaveWaitUpdate,
		CloudSaveWaitTerm,
		CloudLoadCheckInit,
		CloudLoadCheckUpdate,
		CloudLoadCheckTerm,
		CloudLoadWaitInit,
		CloudLoadWaitSignIn,
		CloudLoadWaitUpdate,
		CloudLoadWaitTerm,
		RetryInit,
		RetryUpdate,
		RetryTerm,
		ResultInit,
		ResultUpdate,
		ResultTerm
	}
	/// <summary>
	/// The two status fields form a pair: a handler that wants to leave sets m_currentStatus to its
	/// own Term step and parks the destination in m_nextStatus, and that Term step copies it across
	/// and resets m_nextStatus to None.
	/// </summary>
	private CommunicationWindow m_communicationWindow;
	private iBackBtnWindow m_backBtnWindow;
	private CtrlCommunication.eStatus m_currentStatus;
	private CtrlCommunication.eStatus m_nextStatus;
	/// <summary>
	/// Outcome and retry reason are set by whichever flow fails or finishes, and read later by the
	/// Result or Retry states.
	/// </summary>
	private CtrlCommunication.eResultType m_resultType;
	private CtrlCommunication.eRetryType m_retryType;
	private CodeInput m_codeInput;
	private CCampaignItem m_campaignItem;
	private CCampaignWrapper m_campaignWrapper;
	/// <summary>
	/// Filled only when the campaign fetch at the top succeeds; its num field is zeroed before each
	/// fetch, so after a failed fetch the get-code loop sees no entries.
	/// </summary>
	private CCampaignWrapper.CampaignInfo m_campaignInfo;
	/// <summary>
	/// Cursor into m_campaignInfo.info while codes are being fetched one campaign at a time.
	/// </summary>
	private int m_currentInfoIndex;
	/// <summary>
	/// Item text for the current code, either returned by the server or recovered from local
	/// records, later parsed by GetItemByJson and written by AddItemAndSave.
	/// </summary>
	private string m_itemInfo;
	/// <summary>
	/// Set when a campaign's code request fails with an error that does not abort the whole fetch,
	/// so an empty result can be reported as a failure rather than as "no codes".
	/// </summary>
	private bool m_bErrorGetCode;
	/// <summary>
	/// Whether the campaign server answered at the top; it decides which top buttons are enabled
	/// and how the top and cloud windows are set up.
	/// </summary>
	private bool m_bCanConnectServer;
	private CloudWrapper m_cloudWrapper;
	private AlphabetInputWindow m_alphabetInputWindow;
	/// <summary>
	/// Guards the one-time binding of the code input to the alphabet window and the registration of
	/// its submit delegate.
	/// </summary>
	private bool m_bInitAlphabetInput;
	/// <summary>
	/// The constructor leaves the status at None, so Update does nothing and returns None until
	/// Init has been called.
	/// </summary>
	public CtrlCommunication(CommunicationWindow communicationWindow, iBackBtnWindow backBtnWindow)
	{
		this.m_communicationWindow = communicationWindow;
		this.m_backBtnWindow = backBtnWindow;
		this.m_campaignItem = new CCampaignItem();
		this.m_campaignWrapper = new CCampaignWrapper();
		this.m_codeInput = new CodeInput();
	}
	/// <summary>
	/// Must be supplied before the player can pick code input: the top states check it for null,
	/// but the input states use it directly.
	/// </summary>
	public void SetAlphabetInputWindow(AlphabetInputWindow alphabetInputWindow)
	{
		this.m_alphabetInputWindow = alphabetInputWindow;
	}
	/// <summary>
	/// Prepares the window, creates the cloud component and starts the campaign library, then
	/// points the machine at its first status. The library version and break session are logged
	/// only when they are not null.
	/// </summary>
	public void Init()
	{
		this.m_communicationWindow.Init();
		// The cloud backup's client lives as long as this screen (Term destroys it).
		this.m_cloudWrapper = this.m_communicationWindow.gameObject.AddComponent<CloudWrapper>();
		this.m_campaignWrapper.Init();
		string libVersion = this.m_campaignWrapper.GetLibVersion();
		if (libVersion != null)
		{
			UIDebug.@Log("LibVersion=" + libVersion);
		}
		string breakSession = this.m_campaignWrapper.GetBreakSession();
		if (breakSession != null)
		{
			UIDebug.@Log("BreakSession=" + breakSession);
		}
		this.m_currentStatus = CtrlCommunication.eStatus.Init;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
	}
	/// <summary>
	/// Runs status handlers in a loop within a single frame while they return true, so a handler
	/// can hand over to the next status and let it run at once. A handler returns false when it
	/// must wait for a later frame. The result stays None except when the Term status is reached,
	/// which yields InitTopMenu for the caller.
	/// </summary>
	public eTitleUIStatus Update()
	{
		eTitleUIStatus result = eTitleUIStatus.None;
		bool keepRunning = true;
		while (keepRunning)
		{
			switch (this.m_currentStatus)
			{
			case CtrlCommunication.eStatus.Init:
				keepRunning = this.StatusInit();
				break;
			case CtrlCommunication.eStatus.TopWaitInit:
				keepRunning = this.StatusTopWaitInit();
				break;
			case CtrlCommunication.eStatus.TopWaitGetCampaign:
				keepRunning = this.StatusTopWaitGetCampaign();
				break;
			case CtrlCommunication.eStatus.TopWaitTerm:
				keepRunning = this.StatusTopWaitTerm();
				break;
			case CtrlCommunication.eStatus.TopInit:
				keepRunning = this.StatusTopInit();
				break;
			case CtrlCommunication.eStatus.TopUpdate:
				keepRunning = this.StatusTopUpdate();
				break;
			case CtrlCommunication.eStatus.TopTerm:
				keepRunning = this.StatusTopTerm();
				break;
			case CtrlCommunication.eStatus.GetCodeWaitInit:
				keepRunning = this.StatusGetCodeWaitInit();
				break;
			case CtrlCommunication.eStatus.GetCodeWaitGetCodeStart:
				keepRunning = this.StatusGetCodeWaitGetCodeStart();
				break;
			case CtrlCommunication.eStatus.GetCodeWaitGetCode:
				keepRunning = this.StatusGetCodeWaitGetCode();
				break;
			case CtrlCommunication.eStatus.GetCodeWaitTerm:
				keepRunning = this.StatusGetCodeWaitTerm();
				break;
			case CtrlCommunication.eStatus.GetCodeDispInit:
				keepRunning = this.StatusGetCodeDispInit();
				break;
			case CtrlCommunication.eStatus.GetCodeDispUpdate:
				keepRunning = this.StatusGetCodeDispUpdate();
				break;
			case CtrlCommunication.eStatus.GetCodeDispTerm:
				keepRunning = this.StatusGetCodeDispTerm();
				break;
			case CtrlCommunication.eStatus.InputCodeInit:
				keepRunning = this.StatusInputCodeInit();
				break;
			case CtrlCommunication.eStatus.InputCodeUpdate:
				keepRunning = this.StatusInputCodeUpdate();
				break;
			case CtrlCommunication.eStatus.InputCodeTerm:
				keepRunning = this.StatusInputCodeTerm();
				break;
			case CtrlCommunication.eStatus.AttestationWaitInit:
				keepRunning = this.StatusAttestationWaitInit();
				break;
			case CtrlCommunication.eStatus.AttestationWaitCheckSaveData:
				keepRunning = this.StatusAttestationWaitCheckSaveData();
				break;
			case CtrlCommunication.eStatus.AttestationWaitSendCode:
				keepRunning = this.StatusAttestationWaitSendCode();
				break;
			case CtrlCommunication.eStatus.AttestationWaitGetResult:
				keepRunning = this.StatusAttestationWaitGetResult();
				break;
			case CtrlCommunication.eStatus.AttestationWaitTerm:
				keepRunning = this.StatusAttestationWaitTerm();
				break;
			case CtrlCommunication.eStatus.SelectDataInit:
				keepRunning = this.StatusSelectDataInit();
				break;
			case CtrlCommunication.eStatus.SelectDataUpdate:
				keepRunning = this.StatusSelectDataUpdate();
				break;
			case CtrlCommunication.eStatus.SelectDataTerm:
				keepRunning = this.StatusSelectDataTerm();
				break;
			case CtrlCommunication.eStatus.SelectDataCheckInit:
				keepRunning = this.StatusSelectDataCheckInit();
				break;
			case CtrlCommunication.eStatus.SelectDataCheckUpdate:
				keepRunning = this.StatusSelectDataCheckUpdate();
				break;
			case CtrlCommunication.eStatus.SelectDataCheckTerm:
				keepRunning = this.StatusSelectDataCheckTerm();
				break;
			case CtrlCommunication.eStatus.WriteDataWaitInit:
				keepRunning = this.StatusWriteDataWaitInit();
				break;
			case CtrlCommunication.eStatus.WriteDataWaitUpdate:
				keepRunning = this.StatusWriteDataWaitUpdate();
				break;
			case CtrlCommunication.eStatus.WriteDataWaitTerm:
				keepRunning = this.StatusWriteDataWaitTerm();
				break;
			case CtrlCommunication.eStatus.CloudMenuInit:
				keepRunning = this.StatusCloudMenuInit();
				break;
			case CtrlCommunication.eStatus.CloudMenuUpdate:
				keepRunning = this.StatusCloudMenuUpdate();
				break;
			case CtrlCommunication.eStatus.CloudMenuTerm:
				keepRunning = this.StatusCloudMenuTerm();
				break;
			case CtrlCommunication.eStatus.CloudSaveCheckInit:
				keepRunning = this.StatusCloudSaveCheckInit();
				break;
			case CtrlCommunication.eStatus.CloudSaveCheckUpdate:
				keepRunning = this.StatusCloudSaveCheckUpdate();
				break;
			case CtrlCommunication.eStatus.CloudSaveCheckTerm:
				keepRunning = this.StatusCloudSaveCheckTerm();
				break;
			case CtrlCommunication.eStatus.CloudSaveWaitInit:
				keepRunning = this.StatusCloudSaveWaitInit();
				break;
			case CtrlCommunication.eStatus.CloudSaveWaitSignIn:
				keepRunning = this.StatusCloudSaveWaitSignIn();
				break;
			case CtrlCommunication.eStatus.CloudSaveWaitUpdate:
				keepRunning = this.StatusCloudSaveWaitUpdate();
				break;
			case CtrlCommunication.eStatus.CloudSaveWaitTerm:
				keepRunning = this.StatusCloudSaveWaitTerm();
				break;
			case CtrlCommunication.eStatus.CloudLoadCheckInit:
				keepRunning = this.StatusCloudLoadCheckInit();
				break;
			case CtrlCommunication.eStatus.CloudLoadCheckUpdate:
				keepRunning = this.StatusCloudLoadCheckUpdate();
				break;
			case CtrlCommunication.eStatus.CloudLoadCheckTerm:
				keepRunning = this.StatusCloudLoadCheckTerm();
				break;
			case CtrlCommunication.eStatus.CloudLoadWaitInit:
				keepRunning = this.StatusCloudLoadWaitInit();
				break;
			case CtrlCommunication.eStatus.CloudLoadWaitSignIn:
				keepRunning = this.StatusCloudLoadWaitSignIn();
				break;
			case CtrlCommunication.eStatus.CloudLoadWaitUpdate:
				keepRunning = this.StatusCloudLoadWaitUpdate();
				break;
			case CtrlCommunication.eStatus.CloudLoadWaitTerm:
				keepRunning = this.StatusCloudLoadWaitTerm();
				break;
			case CtrlCommunication.eStatus.RetryInit:
				keepRunning = this.StatusRetryInit();
				break;
			case CtrlCommunication.eStatus.RetryUpdate:
				keepRunning = this.StatusRetryUpdate();
				break;
			case CtrlCommunication.eStatus.RetryTerm:
				keepRunning = this.StatusRetryTerm();
				break;
			case CtrlCommunication.eStatus.ResultInit:
				keepRunning = this.StatusResultInit();
				break;
			case CtrlCommunication.eStatus.ResultUpdate:
				keepRunning = this.StatusResultUpdate();
				break;
			case CtrlCommunication.eStatus.ResultTerm:
				keepRunning = this.StatusResultTerm();
				break;
			case CtrlCommunication.eStatus.Term:
				keepRunning = this.StatusTerm(ref result);
				break;
			default:
				keepRunning = false;
				break;
			}
			// Clearing the press after every handler means a button press is consumed once: a
			// chained status run in the same frame cannot see the press that caused the
			// transition.
			this.m_communicationWindow.ClearPressBtn();
		}
		return result;
	}
	/// <summary>
	/// Ends the screen: stops the campaign library, destroys the cloud component, hides every
	/// window and resets both statuses to None, so later Update calls return None.
	/// </summary>
	public void Term()
	{
		this.m_campaignWrapper.Term();
		if (this.m_cloudWrapper != null)
		{
			UnityEngine.Object.Destroy(this.m_cloudWrapper);
			this.m_cloudWrapper = null;
		}
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_backBtnWindow.Close(0);
		this.m_currentStatus = CtrlCommunication.eStatus.None;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
	}
	/// <summary>
	/// Returns true so the loading step starts in the same frame.
	/// </summary>
	private bool StatusInit()
	{
		this.m_currentStatus = CtrlCommunication.eStatus.TopWaitInit;
		return true;
	}
	/// <summary>
	/// Leaves the status at Term, so every Update call returns InitTopMenu until the owner calls
	/// Term or Init.
	/// </summary>
	private bool StatusTerm(ref eTitleUIStatus termStatus)
	{
		termStatus = eTitleUIStatus.InitTopMenu;
		return false;
	}
	/// <summary>
	/// Shows a loading window, resets campaign state and starts the campaign fetch. Loading the
	/// alphabet input window starts here too, so both can proceed while the player waits.
	/// </summary>
	private bool StatusTopWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65353);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_campaignInfo.num = 0;
		this.m_bCanConnectServer = false;
		this.m_campaignWrapper.StartGetCampaignInfo();
		if (this.m_alphabetInputWindow != null && !this.m_alphabetInputWindow.IsLoaded)
		{
			this.m_alphabetInputWindow.Load();
		}
		this.m_currentStatus = CtrlCommunication.eStatus.TopWaitGetCampaign;
		return false;
	}
	/// <summary>
	/// Waits for both the campaign fetch and, if present, the alphabet window load before deciding
	/// whether the server can be reached.
	/// </summary>
	private bool StatusTopWaitGetCampaign()
	{
		if (!this.m_campaignWrapper.IsEndGetCampaignInfo())
		{
			return false;
		}
		if (this.m_alphabetInputWindow != null && !this.m_alphabetInputWindow.IsLoaded)
		{
			return false;
		}
		// Creating the input window is started here once it is loaded; StatusInputCodeInit later
		// waits for this creation to finish.
		if (this.m_alphabetInputWindow != null && !this.m_alphabetInputWindow.IsCreateWindow)
		{
			this.m_alphabetInputWindow.CreateStart();
		}
		// A null result means the fetch failed; the error is only logged, and the top menu is then
		// shown with server features turned off.
		CCampaignWrapper.CampaignInfo? campaignInfo = this.m_campaignWrapper.GetCampaignInfo();
		if (campaignInfo.HasValue)
		{
			UIDebug.@Log("GetCampaignInfo Success:" + campaignInfo.Value.num);
			this.m_campaignInfo = campaignInfo.Value;
			this.m_bCanConnectServer = true;
		}
		else
		{
			CCampaignWrapper.Campaign_Error error = this.m_campaignWrapper.GetError();
			UIDebug.@Log("GetCampaignInfo Error:" + error);
			this.m_bCanConnectServer = false;
		}
		this.m_currentStatus = CtrlCommunication.eStatus.TopWaitTerm;
		this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
		return false;
	}
	/// <summary>
	/// Unlike the other Term steps, this one also sets the top buttons from the server reachability
	/// found in the previous step.
	/// </summary>
	private bool StatusTopWaitTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		this.m_communicationWindow.SetTopButtonCommonWindow(this.m_bCanConnectServer);
		return false;
	}
	/// <summary>
	/// Entry point every flow returns to. It reloads the campaign save records, resets the selected
	/// slot and the code display, and resets the keyboard if the alphabet input has been wired up,
	/// so each visit starts fresh.
	/// </summary>
	private bool StatusTopInit()
	{
		this.m_backBtnWindow.Open(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65300);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Top);
		this.m_communicationWindow.SetScaleCommonWindow(!this.m_bCanConnectServer);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_campaignItem.LoadSaveData();
		this.m_communicationWindow.ResetSelectSaveDataIndex();
		this.m_codeInput.ResetDisplayCode();
		if (this.m_bInitAlphabetInput)
		{
			this.m_alphabetInputWindow.SetDefaultDisplayKeyboard();
		}
		this.m_currentStatus = CtrlCommunication.eStatus.TopUpdate;
		return false;
	}
	/// <summary>
	/// Reacts to one press per frame. Back leaves the screen through TopTerm to Term; the other
	/// buttons route through TopTerm to the chosen flow or to a result dialog.
	/// </summary>
	private bool StatusTopUpdate()
	{
		if (this.m_backBtnWindow.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.TopTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.Term;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonTopInput)
		{
			// Code input needs at least one of the three normal save slots to exist, plus a free
			// entry in the system save's present code list (IsCanAddCode).
			bool hasSaveData = SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01) || SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot02) || SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot03);
			if (hasSaveData)
			{
				if (CtrlCommunication.IsCanAddCode())
				{
					this.m_nextStatus = CtrlCommunication.eStatus.InputCodeInit;
				}
				else
				{
					this.m_resultType = CtrlCommunication.eResultType.CantInputCode;
					this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				}
			}
			else
			{
				this.m_resultType = CtrlCommunication.eResultType.NotFoundSaveData;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			}
			this.m_currentStatus = CtrlCommunication.eStatus.TopTerm;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonTopGet)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.TopTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.GetCodeWaitInit;
			return true;
		}
		// When the cloud is unavailable this branch returns false, so the result dialog starts on
		// the next frame rather than at once.
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonTopCloud)
		{
			if (!this.IsCanUseICloud())
			{
				this.m_resultType = CtrlCommunication.eResultType.CantAccessICloud;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				this.m_currentStatus = CtrlCommunication.eStatus.TopTerm;
				return false;
			}
			this.m_currentStatus = CtrlCommunication.eStatus.TopTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.CloudMenuInit;
			return true;
		}
		// Opens an external page in the browser and stays on the top menu.
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonTopGameInfo)
		{
			Application.OpenURL("http://gameinfo.example/?utm_source=DQ8&utm_medium=app");
		}
		return false;
	}
	/// <summary>
	/// Shared exit of the top menu: hides the windows and moves to the parked destination on the
	/// next loop pass or frame.
	/// </summary>
	private bool StatusTopTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Shows a loading window and resets the fetch cursor, the error flag and the list of codes to
	/// display before the per-campaign loop starts.
	/// </summary>
	private bool StatusGetCodeWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65340);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentInfoIndex = 0;
		this.m_bErrorGetCode = false;
		this.m_communicationWindow.ClearDispCode();
		this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitGetCodeStart;
		return false;
	}
	/// <summary>
	/// Walks m_campaignInfo.info one entry per pass. Entries whose campaignType is not 1 are
	/// skipped by returning true, so several can be passed over in one frame. Example: with types
	/// 1, 2, 1, entry 0 starts a request, entry 1 is skipped, entry 2 starts a request. When the
	/// cursor reaches num, codes found lead to the display window; otherwise FailGetCode is
	/// reported if a non-fatal error was seen, else NotFoundEnableCode.
	/// </summary>
	private bool StatusGetCodeWaitGetCodeStart()
	{
		if (this.m_currentInfoIndex < this.m_campaignInfo.num)
		{
			CCampaignWrapper.CampaignInfoData campaignInfoData = this.m_campaignInfo.info[this.m_currentInfoIndex];
			if (campaignInfoData.campaignType == 1)
			{
				// Starting a request returns false so the next frame polls for its completion.
				this.m_campaignWrapper.StartDistCode(campaignInfoData.campaignId);
				this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitGetCode;
			}
			else
			{
				this.m_currentInfoIndex++;
				return true;
			}
		}
		else
		{
			if (this.m_communicationWindow.GetNumDispCode() > 0)
			{
				this.m_nextStatus = CtrlCommunication.eStatus.GetCodeDispInit;
			}
			else
			{
				if (this.m_bErrorGetCode)
				{
					this.m_resultType = CtrlCommunication.eResultType.FailGetCode;
				}
				else
				{
					this.m_resultType = CtrlCommunication.eResultType.NotFoundEnableCode;
				}
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			}
			this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitTerm;
		}
		return false;
	}
	/// <summary>
	/// Polls one campaign's code request. On success every returned code is added to the display
	/// list, each paired with that campaign's name and message, and the loop moves on to the next
	/// entry.
	/// </summary>
	private bool StatusGetCodeWaitGetCode()
	{
		if (!this.m_campaignWrapper.IsEndDistCode())
		{
			return false;
		}
		CCampaignWrapper.CampaignDistCode? distCode = this.m_campaignWrapper.GetDistCode();
		if (distCode.HasValue)
		{
			CommunicationWindow.DispCodeInfo dispCodeInfo;
			dispCodeInfo.campaignTitle = this.m_campaignInfo.info[this.m_currentInfoIndex].campaignName;
			dispCodeInfo.campaignInfo = this.m_campaignInfo.info[this.m_currentInfoIndex].msg1;
			for (int i = 0; i < distCode.Value.num; i++)
			{
				dispCodeInfo.campaignCode = distCode.Value.data[i].distCode;
				this.m_communicationWindow.AddDispCode(dispCodeInfo);
				UIDebug.@Log("StatusGetCodeWaitGetCode Success:" + distCode.Value.data[i].distCode);
			}
			this.m_currentInfoIndex++;
			this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitGetCodeStart;
		}
		else
		{
			CCampaignWrapper.Campaign_Error error = this.m_campaignWrapper.GetError();
			UIDebug.@Log("StatusGetCodeWaitGetCode Error:" + error);
			// Network, maintenance and save data errors abort the whole fetch with their own
			// result. The member-only error skips the campaign silently. Any other error marks
			// m_bErrorGetCode and continues with the next campaign.
			switch (error)
			{
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NETWORK:
				this.m_resultType = CtrlCommunication.eResultType.CantAccessNetWork;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitTerm;
				return false;
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_SERVER_MAINTENACNCE:
				this.m_resultType = CtrlCommunication.eResultType.ServerMaintenance;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitTerm;
				return false;
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_SAVEDATA_FAIL:
				this.m_resultType = CtrlCommunication.eResultType.NotFoundSDCard;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitTerm;
				return false;
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_DIST_NG_MEMBER_ONLY:
				break;
			default:
				this.m_bErrorGetCode = true;
				break;
			}
			this.m_currentInfoIndex++;
			this.m_currentStatus = CtrlCommunication.eStatus.GetCodeWaitGetCodeStart;
		}
		return false;
	}
	private bool StatusGetCodeWaitTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Fills and shows the window listing the fetched codes, with the back button open so the
	/// player can leave.
	/// </summary>
	private bool StatusGetCodeDispInit()
	{
		this.m_backBtnWindow.Open(0);
		this.m_communicationWindow.SetContentsCodeDisplayWindow();
		this.m_communicationWindow.MoveCodeDisplayWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.GetCodeDispUpdate;
		return false;
	}
	/// <summary>
	/// Back is the only way out of the code display, and it returns to the top menu.
	/// </summary>
	private bool StatusGetCodeDispUpdate()
	{
		if (this.m_backBtnWindow.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.GetCodeDispTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Besides moving the window out, this frees the input lock the back button's press took (under
	/// the back button window's type name), as InputCodeTerm and CloudMenuTerm also do.
	/// </summary>
	private bool StatusGetCodeDispTerm()
	{
		UICamera.UnlockInput(this.m_backBtnWindow.GetType().FullName);
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Waits, returning false each frame, until the alphabet window has been created. The first
	/// visit binds the code input to the window's input data and its four edit labels and registers
	/// the submit handler; later visits only reset and reopen it.
	/// </summary>
	private bool StatusInputCodeInit()
	{
		if (!this.m_alphabetInputWindow.IsCreateWindow)
		{
			return false;
		}
		if (!this.m_bInitAlphabetInput)
		{
			this.m_codeInput.SetInput(this.m_alphabetInputWindow.InputData);
			this.m_codeInput.SetLabel(this.m_alphabetInputWindow.GetEditLabel(0), this.m_alphabetInputWindow.GetEditLabel(1), this.m_alphabetInputWindow.GetEditLabel(2), this.m_alphabetInputWindow.GetEditLabel(3));
			this.m_alphabetInputWindow.SetDefaultDisplayKeyboard();
			// Runs from the keyboard's submit action outside Update. It commits the typed text if
			// it is not yet committed, then sets both statuses directly, so the move to
			// attestation takes effect on the next Update.
			this.m_alphabetInputWindow.SetSubmitDelegate(delegate
			{
				if (!this.m_codeInput.IsCommit())
				{
					this.m_codeInput.PressSubmitKey(this.m_codeInput.GetNowText());
				}
				this.m_currentStatus = CtrlCommunication.eStatus.InputCodeTerm;
				this.m_nextStatus = CtrlCommunication.eStatus.AttestationWaitInit;
			});
			this.m_bInitAlphabetInput = true;
		}
		// Committed code from an earlier attempt is cleared, so a retry after a wrong code starts
		// from an empty commit.
		this.m_codeInput.ResetCommitedCode();
		this.m_backBtnWindow.Open(0);
		this.m_codeInput.Open();
		this.m_alphabetInputWindow.MoveWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.InputCodeUpdate;
		return false;
	}
	/// <summary>
	/// Back returns to the top menu; otherwise the done button is enabled only while the code is
	/// fully entered, and the labels are refreshed from the input every frame.
	/// </summary>
	private bool StatusInputCodeUpdate()
	{
		if (this.m_backBtnWindow.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.InputCodeTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
			return true;
		}
		this.m_alphabetInputWindow.SetEnableDoneButton(this.m_codeInput.IsFillCode());
		this.m_codeInput.UpdateLabel();
		return false;
	}
	/// <summary>
	/// Frees the back button's input lock, closes the code input and slides the alphabet window
	/// out, rather than using MoveOutWindowAll as the common window flows do.
	/// </summary>
	private bool StatusInputCodeTerm()
	{
		UICamera.UnlockInput(this.m_backBtnWindow.GetType().FullName);
		this.m_codeInput.Close();
		this.m_alphabetInputWindow.MoveWindow(false);
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Clears m_itemInfo and the window's item list before checking the code, so a failed check
	/// shows no items.
	/// </summary>
	private bool StatusAttestationWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65322);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_itemInfo = string.Empty;
		this.m_communicationWindow.ClearGetItem();
		this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitCheckSaveData;
		return false;
	}
	/// <summary>
	/// Checks local records before contacting the server. A code already recorded as used can still
	/// be applied to another slot: if any loaded slot among 0 to 2 has not used it, the stored item
	/// info is reused and slot selection follows without a server call. If no such slot exists,
	/// UsedCode is reported. A code matching an already used campaign goes to a retry as a wrong
	/// code, and anything else is sent to the server.
	/// </summary>
	private bool StatusAttestationWaitCheckSaveData()
	{
		string codeText = this.m_codeInput.GetCodeText();
		if (this.m_campaignItem.IsUsedCode(codeText))
		{
			bool hasUnusedSlot = false;
			for (int i = 0; i <= 2; i++)
			{
				if (this.m_campaignItem.IsLoadSuccess(i) && !this.m_campaignItem.IsUsedCodeSave(i, codeText))
				{
					hasUnusedSlot = true;
				}
			}
			if (hasUnusedSlot)
			{
				this.m_campaignItem.GetItemByUsedCode(codeText, ref this.m_itemInfo);
				this.m_nextStatus = CtrlCommunication.eStatus.SelectDataInit;
			}
			else
			{
				this.m_resultType = CtrlCommunication.eResultType.UsedCode;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			}
			this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitTerm;
		}
		else if (this.m_campaignItem.IsUsedCodeCampaign(codeText))
		{
			this.m_retryType = CtrlCommunication.eRetryType.CodeIsWrong;
			this.m_nextStatus = CtrlCommunication.eStatus.RetryInit;
			this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitTerm;
		}
		else
		{
			this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitSendCode;
		}
		return false;
	}
	/// <summary>
	/// Derives the campaign ID from the entered code itself and starts the server check, then polls
	/// on the next frame.
	/// </summary>
	private bool StatusAttestationWaitSendCode()
	{
		string codeText = this.m_codeInput.GetCodeText();
		string campaignID = CCampaignItem.GetCampaignID(codeText);
		this.m_campaignWrapper.StartAuthCode(campaignID, codeText);
		this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitGetResult;
		return false;
	}
	/// <summary>
	/// On success the returned item info is stored together with the code through SaveGetCode
	/// before slot selection, so a later attempt can find it in the local records.
	/// </summary>
	private bool StatusAttestationWaitGetResult()
	{
		if (!this.m_campaignWrapper.IsEndAuthCode())
		{
			return false;
		}
		string authCodeResult = this.m_campaignWrapper.GetAuthCodeResult();
		if (authCodeResult != null)
		{
			UIDebug.@Log("StatusAttestationWaitGetResult Success:" + authCodeResult);
			this.m_itemInfo = authCodeResult;
			this.m_campaignItem.SaveGetCode(this.m_codeInput.GetCodeText(), this.m_itemInfo);
			this.m_nextStatus = CtrlCommunication.eStatus.SelectDataInit;
		}
		else
		{
			CCampaignWrapper.Campaign_Error error = this.m_campaignWrapper.GetError();
			UIDebug.@Log("StatusAttestationWaitGetResult Error:" + error);
			// Network, maintenance and save data errors become result dialogs. Unmatched, ended or
			// unknown codes offer a retry of the input. A code the server reports as used becomes
			// UsedCode, and every other error becomes FailAttestation.
			switch (error)
			{
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NETWORK:
				this.m_resultType = CtrlCommunication.eResultType.CantAccessNetWork;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				break;
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_SERVER_MAINTENACNCE:
				this.m_resultType = CtrlCommunication.eResultType.ServerMaintenance;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				break;
			case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_SAVEDATA_FAIL:
				this.m_resultType = CtrlCommunication.eResultType.NotFoundSDCard;
				this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
				break;
			default:
				switch (error)
				{
				case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_UNMATCH:
				case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_ENDED:
				case CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_UNEXIST:
					this.m_retryType = CtrlCommunication.eRetryType.CodeIsWrong;
					this.m_nextStatus = CtrlCommunication.eStatus.RetryInit;
					break;
				default:
					if (error != CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_AUTH_USED)
					{
						this.m_resultType = CtrlCommunication.eResultType.FailAttestation;
						this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
					}
					else
					{
						this.m_resultType = CtrlCommunication.eResultType.UsedCode;
						this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
					}
					break;
				}
				break;
			}
		}
		this.m_currentStatus = CtrlCommunication.eStatus.AttestationWaitTerm;
		return false;
	}
	/// <summary>
	/// When item info is present, it is parsed into id and quantity pairs and added to the window's
	/// item list for the slot selection screen, before moving to the parked status.
	/// </summary>
	private bool StatusAttestationWaitTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		if (!string.IsNullOrEmpty(this.m_itemInfo))
		{
			int[] itemIds;
			int[] itemNums;
			// The returned count bounds both arrays: entry i pairs item id itemIds[i] with quantity
			// itemNums[i].
			int itemCount = this.m_campaignItem.GetItemByJson(this.m_itemInfo, out itemIds, out itemNums);
			for (int i = 0; i < itemCount; i++)
			{
				CommunicationWindow.ItemInfo itemInfo;
				itemInfo.id = itemIds[i];
				itemInfo.num = itemNums[i];
				this.m_communicationWindow.AddGetItem(itemInfo);
			}
		}
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// The slot arrows are enabled only when more than one save slot is usable, and the item list
	/// from the previous step is shown in the selection window.
	/// </summary>
	private bool StatusSelectDataInit()
	{
		this.m_backBtnWindow.Close(0);
		this.m_communicationWindow.SetEnabledSelectArrowButton(this.m_communicationWindow.GetNumEnableSabeSlot() > 1);
		this.m_communicationWindow.SetItemListSelectDataWindow();
		this.m_communicationWindow.MoveSelectDataWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.SelectDataUpdate;
		return false;
	}
	/// <summary>
	/// Recomputed every frame for the slot currently shown: decide is enabled, and the sub message
	/// hidden, only if that slot has not used this code yet, and a decide press is honoured only in
	/// that case.
	/// </summary>
	private bool StatusSelectDataUpdate()
	{
		bool canDecide = !this.m_campaignItem.IsUsedCodeSave(this.m_communicationWindow.GetCurrentSaveSlot(), this.m_codeInput.GetCodeText());
		this.m_communicationWindow.SetEnabledSelectDataDecideButton(canDecide);
		this.m_communicationWindow.SetEnabledSelectSubMessage(!canDecide);
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.SelectDecide && canDecide)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.SelectDataTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.SelectDataCheckInit;
			return true;
		}
		return false;
	}
	private bool StatusSelectDataTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Asks for confirmation. The zero-based slot index is shown one-based, so slot 0 appears as 1.
	/// </summary>
	private bool StatusSelectDataCheckInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetTagValue(label, 0, this.m_communicationWindow.GetCurrentSaveSlot() + 1, false);
		this.m_communicationWindow.SetLabelText(label, 65324);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.YesNo);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.SelectDataCheckUpdate;
		return false;
	}
	/// <summary>
	/// Yes goes on to writing the items; No returns to slot selection with the same items.
	/// </summary>
	private bool StatusSelectDataCheckUpdate()
	{
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonYes)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.SelectDataCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.WriteDataWaitInit;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonNo)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.SelectDataCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.SelectDataInit;
			return true;
		}
		return false;
	}
	private bool StatusSelectDataCheckTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Adds the items to the chosen slot and saves in one call while the loading window is up. The
	/// slot index is passed as the underlying value of eSaveCommonProcess. A false return reports
	/// FailAddItem.
	/// </summary>
	private bool StatusWriteDataWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65325);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		if (this.m_campaignItem.AddItemAndSave(this.m_itemInfo, (eSaveCommonProcess)(0 + this.m_communicationWindow.GetCurrentSaveSlot()), this.m_codeInput.GetCodeText()))
		{
			this.m_currentStatus = CtrlCommunication.eStatus.WriteDataWaitUpdate;
		}
		else
		{
			this.m_resultType = CtrlCommunication.eResultType.FailAddItem;
			this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			this.m_currentStatus = CtrlCommunication.eStatus.WriteDataWaitTerm;
		}
		return false;
	}
	/// <summary>
	/// Reached only after a successful write, and reports success on the following frame.
	/// </summary>
	private bool StatusWriteDataWaitUpdate()
	{
		this.m_resultType = CtrlCommunication.eResultType.SuccessAddItem;
		this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
		this.m_currentStatus = CtrlCommunication.eStatus.WriteDataWaitTerm;
		return false;
	}
	private bool StatusWriteDataWaitTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Opens the cloud sub menu by switching the common window into its cloud mode; CloudMenuTerm
	/// switches that mode back off.
	/// </summary>
	private bool StatusCloudMenuInit()
	{
		this.m_backBtnWindow.Open(0);
		this.m_communicationWindow.SetCloudMenuCommonWindow(true, this.m_bCanConnectServer);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65300);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Top);
		this.m_communicationWindow.SetScaleCommonWindow(true);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.CloudMenuUpdate;
		return false;
	}
	/// <summary>
	/// Back returns to the top menu; the save and load buttons each go to their own confirmation
	/// dialog.
	/// </summary>
	private bool StatusCloudMenuUpdate()
	{
		if (this.m_backBtnWindow.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudMenuTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonCloudSave)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudMenuTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.CloudSaveCheckInit;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonCloudLoad)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudMenuTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.CloudLoadCheckInit;
			return true;
		}
		return false;
	}
	private bool StatusCloudMenuTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		UICamera.UnlockInput(this.m_backBtnWindow.GetType().FullName);
		this.m_communicationWindow.SetCloudMenuCommonWindow(false, this.m_bCanConnectServer);
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Yes starts the backup and No returns to the top menu without contacting the cloud.
	/// </summary>
	private bool StatusCloudSaveCheckInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65311);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.YesNo);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveCheckUpdate;
		return false;
	}
	private bool StatusCloudSaveCheckUpdate()
	{
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonYes)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.CloudSaveWaitInit;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonNo)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
			return true;
		}
		return false;
	}
	private bool StatusCloudSaveCheckTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Starts cloud sign-in behind a loading window; the following states poll isBusy before
	/// reading the result.
	/// </summary>
	private bool StatusCloudSaveWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65312);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		UIDebug.@Log("CloudSave:SignInStart");
		this.m_cloudWrapper.SignIn();
		this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveWaitSignIn;
		return false;
	}
	/// <summary>
	/// A failed sign-in goes straight to CloudSaveWaitTerm with FailCloudSave and without a
	/// sign-out. On success the save starts. Both paths return true so the next state checks at
	/// once.
	/// </summary>
	private bool StatusCloudSaveWaitSignIn()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		CloudWrapper.eResult result = this.m_cloudWrapper.result;
		if (result != CloudWrapper.eResult.SUCCESS)
		{
			UIDebug.@Log("CloudSave:SignInError");
			this.m_resultType = CtrlCommunication.eResultType.FailCloudSave;
			this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveWaitTerm;
		}
		else
		{
			UIDebug.@Log("CloudSave:SignInSuccess");
			UIDebug.@Log("CloudSave:Start");
			this.m_cloudWrapper.Save();
			this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveWaitUpdate;
		}
		return true;
	}
	/// <summary>
	/// Whatever the save result, sign-out is started, and CloudSaveWaitTerm waits for it to finish
	/// before hiding the loading window.
	/// </summary>
	private bool StatusCloudSaveWaitUpdate()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		CloudWrapper.eResult result = this.m_cloudWrapper.result;
		if (result != CloudWrapper.eResult.SUCCESS)
		{
			UIDebug.@Log("CloudSave:Error");
			this.m_resultType = CtrlCommunication.eResultType.FailCloudSave;
		}
		else
		{
			UIDebug.@Log("CloudSave:Success");
			this.m_resultType = CtrlCommunication.eResultType.SuccessCloudSave;
		}
		UIDebug.@Log("CloudSave:SignOutStart");
		this.m_cloudWrapper.SignOut();
		this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
		this.m_currentStatus = CtrlCommunication.eStatus.CloudSaveWaitTerm;
		return true;
	}
	/// <summary>
	/// Stays on the loading window while the wrapper is busy, so the result dialog appears only
	/// after sign-out completes.
	/// </summary>
	private bool StatusCloudSaveWaitTerm()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Same confirmation as the save flow, leading to the load steps or back to the top menu.
	/// </summary>
	private bool StatusCloudLoadCheckInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65315);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.YesNo);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadCheckUpdate;
		return false;
	}
	private bool StatusCloudLoadCheckUpdate()
	{
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonYes)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.CloudLoadWaitInit;
			return true;
		}
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonNo)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadCheckTerm;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
			return true;
		}
		return false;
	}
	private bool StatusCloudLoadCheckTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Starts cloud sign-in for a restore, following the same polling sequence as the save flow.
	/// </summary>
	private bool StatusCloudLoadWaitInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		this.m_communicationWindow.SetLabelText(label, 65316);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Load);
		this.m_communicationWindow.MoveCommonWindow(true);
		UIDebug.@Log("CloudLoad:SignInStart");
		this.m_cloudWrapper.SignIn();
		this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadWaitSignIn;
		return false;
	}
	/// <summary>
	/// A failed sign-in reports FailCloudLoad without a sign-out; success starts the load.
	/// </summary>
	private bool StatusCloudLoadWaitSignIn()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		CloudWrapper.eResult result = this.m_cloudWrapper.result;
		if (result != CloudWrapper.eResult.SUCCESS)
		{
			UIDebug.@Log("CloudLoad:SignInError");
			this.m_resultType = CtrlCommunication.eResultType.FailCloudLoad;
			this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
			this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadWaitTerm;
		}
		else
		{
			UIDebug.@Log("CloudLoad:SignInSuccess");
			UIDebug.@Log("CloudLoad:Start");
			this.m_cloudWrapper.Load();
			this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadWaitUpdate;
		}
		return true;
	}
	/// <summary>
	/// Version errors get their own result, separate from other load failures. Sign-out is then
	/// started whatever the outcome.
	/// </summary>
	private bool StatusCloudLoadWaitUpdate()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		switch (this.m_cloudWrapper.result)
		{
		case CloudWrapper.eResult.SUCCESS:
			UIDebug.@Log("CloudLoad:Success");
			this.m_resultType = CtrlCommunication.eResultType.SuccessCloudLoad;
			break;
		case CloudWrapper.eResult.ERROR_VERSION:
			UIDebug.@Log("CloudLoad:Error_Version");
			this.m_resultType = CtrlCommunication.eResultType.FailCloudLoadVersion;
			break;
		default:
			UIDebug.@Log("CloudLoad:Error");
			this.m_resultType = CtrlCommunication.eResultType.FailCloudLoad;
			break;
		}
		UIDebug.@Log("CloudLoad:SignOutStart");
		this.m_cloudWrapper.SignOut();
		this.m_nextStatus = CtrlCommunication.eStatus.ResultInit;
		this.m_currentStatus = CtrlCommunication.eStatus.CloudLoadWaitTerm;
		return true;
	}
	/// <summary>
	/// Waits for sign-out to finish before leaving the loading window.
	/// </summary>
	private bool StatusCloudLoadWaitTerm()
	{
		if (this.m_cloudWrapper.isBusy)
		{
			return false;
		}
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Picks the message and the status a "yes" answer leads to. For a wrong code this means going
	/// back to code input; any other reason falls back to the top menu.
	/// </summary>
	private bool StatusRetryInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		int msgNo = 0;
		if (this.m_retryType != CtrlCommunication.eRetryType.CodeIsWrong)
		{
			msgNo = 0;
			this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
		}
		else
		{
			msgNo = 65328;
			this.m_nextStatus = CtrlCommunication.eStatus.InputCodeInit;
		}
		this.m_communicationWindow.SetLabelText(label, msgNo);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.YesNo);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.RetryUpdate;
		return false;
	}
	/// <summary>
	/// Yes keeps the destination chosen by StatusRetryInit, No replaces it with the top menu, and
	/// any other press keeps waiting.
	/// </summary>
	private bool StatusRetryUpdate()
	{
		CommunicationWindow.ePressBtn pressBtn = this.m_communicationWindow.PressBtn;
		if (pressBtn == CommunicationWindow.ePressBtn.CommonYes)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.RetryTerm;
			return true;
		}
		if (pressBtn != CommunicationWindow.ePressBtn.CommonNo)
		{
			return false;
		}
		this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
		this.m_currentStatus = CtrlCommunication.eStatus.RetryTerm;
		return true;
	}
	private bool StatusRetryTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// Every result dialog returns to the top menu. Network, attestation and get-code failures are
	/// first folded into FailCommunication, so they share one message and m_resultType keeps the
	/// folded value afterwards.
	/// </summary>
	private bool StatusResultInit()
	{
		this.m_backBtnWindow.Close(0);
		UILabel label = this.m_communicationWindow.GetTagCommonWindow().textList[0];
		int msgNo = 0;
		this.m_nextStatus = CtrlCommunication.eStatus.TopInit;
		if (this.m_resultType == CtrlCommunication.eResultType.CantAccessNetWork || this.m_resultType == CtrlCommunication.eResultType.FailAttestation || this.m_resultType == CtrlCommunication.eResultType.FailGetCode)
		{
			this.m_resultType = CtrlCommunication.eResultType.FailCommunication;
		}
		switch (this.m_resultType)
		{
		case CtrlCommunication.eResultType.SuccessAddItem:
			// For a successful add, the slot number is shown one-based in the message.
			this.m_communicationWindow.SetTagValue(label, 0, this.m_communicationWindow.GetCurrentSaveSlot() + 1, false);
			msgNo = 65326;
			break;
		case CtrlCommunication.eResultType.NotFoundSaveData:
			msgNo = 65320;
			break;
		case CtrlCommunication.eResultType.NotFoundSDCard:
			msgNo = 65351;
			break;
		case CtrlCommunication.eResultType.NotFoundEnableCode:
			msgNo = 65341;
			break;
		case CtrlCommunication.eResultType.CantAccessNetWork:
			msgNo = 65350;
			break;
		case CtrlCommunication.eResultType.CantInputCode:
			msgNo = 65352;
			break;
		case CtrlCommunication.eResultType.UsedCode:
			msgNo = 65327;
			break;
		case CtrlCommunication.eResultType.UsedCampaign:
			msgNo = 65355;
			break;
		case CtrlCommunication.eResultType.FailCommunication:
			msgNo = 65354;
			break;
		case CtrlCommunication.eResultType.FailAttestation:
			msgNo = 65329;
			break;
		case CtrlCommunication.eResultType.FailGetCode:
			msgNo = 65342;
			break;
		case CtrlCommunication.eResultType.FailAddItem:
			msgNo = 65330;
			break;
		case CtrlCommunication.eResultType.ServerMaintenance:
			msgNo = 65356;
			break;
		case CtrlCommunication.eResultType.SuccessCloudSave:
			msgNo = 65313;
			break;
		case CtrlCommunication.eResultType.SuccessCloudLoad:
			msgNo = 65317;
			break;
		case CtrlCommunication.eResultType.FailCloudSave:
			msgNo = 65314;
			break;
		case CtrlCommunication.eResultType.FailCloudSaveICloud:
			msgNo = 65319;
			break;
		case CtrlCommunication.eResultType.FailCloudLoad:
			msgNo = 65318;
			break;
		case CtrlCommunication.eResultType.FailCloudLoadICloud:
			msgNo = 65319;
			break;
		case CtrlCommunication.eResultType.FailCloudLoadVersion:
			msgNo = 65370;
			break;
		case CtrlCommunication.eResultType.CantAccessICloud:
			msgNo = 65319;
			break;
		default:
			msgNo = 0;
			break;
		}
		this.m_communicationWindow.SetLabelText(label, msgNo);
		this.m_communicationWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.OK);
		this.m_communicationWindow.MoveCommonWindow(true);
		this.m_currentStatus = CtrlCommunication.eStatus.ResultUpdate;
		return false;
	}
	/// <summary>
	/// Only the OK button closes the result dialog.
	/// </summary>
	private bool StatusResultUpdate()
	{
		if (this.m_communicationWindow.PressBtn == CommunicationWindow.ePressBtn.CommonOK)
		{
			this.m_currentStatus = CtrlCommunication.eStatus.ResultTerm;
			return true;
		}
		return false;
	}
	private bool StatusResultTerm()
	{
		this.m_communicationWindow.MoveOutWindowAll();
		this.m_currentStatus = this.m_nextStatus;
		this.m_nextStatus = CtrlCommunication.eStatus.None;
		return false;
	}
	/// <summary>
	/// True when the system save's present code list has at least one null entry, meaning room for
	/// another code; a null list or a full list gives false. Example: three entries with the second
	/// null returns true at index 1.
	/// </summary>
	private static bool IsCanAddCode()
	{
		string[] code = dq_main.SystemSaveData.PresentCode.Code;
		if (code != null)
		{
			for (int i = 0; i < code.Length; i++)
			{
				if (code[i] == null)
				{
					return true;
				}
			}
		}
		return false;
	}
	private bool IsCanUseICloud()
	{
		return true;
	}
	/// <summary>
	/// Lets the owner allow a quit dialog only while a result or retry dialog is waiting for input,
	/// not during loading or other steps.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		bool result = false;
		if (this.m_currentStatus == CtrlCommunication.eStatus.ResultUpdate || this.m_currentStatus == CtrlCommunication.eStatus.RetryUpdate)
		{
			result = true;
		}
		return result;
	}
}
