/*
 * Runs the Android startup screen: it checks for the app's expansion data, asks to download it
 * through GooglePlayDownloader, shows progress and the result, then either loads the title scene
 * or quits. It is a state machine built on StateFlowBaseTemplate. UpdateStatus runs one handler
 * for currentStatus, the handler queues the next state with SetNextStatus, and ChangeNextStatus
 * applies it afterwards. Handlers that span several calls share mStep (Init, Update, Term) and
 * reset it to Init when they hand off. mNextStatus carries the chosen follow-up state across
 * calls, and mIsAppStart decides how the screen exits.
 */
using System.Reflection;

using UnityEngine;

public class iDownloadUI : StateFlowBaseTemplate<iDownloadUI, eDownloadUIStatus> {
	
	/// <summary>
	/// This field is never assigned in this class, so it must be set from outside before the first
	/// UpdateStatus call; every handler draws through it.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public iDownloadWindow mDownloadWindow;
	
	/// <summary>
	/// Holds the state to enter once a multi-step handler reaches Term. The TermDataCheck state
	/// reads it too.
	/// </summary>
	private eDownloadUIStatus mNextStatus;
	/// <summary>
	/// Sub-step shared by every multi-call handler. Each handler resets it to Init when it hands
	/// off, so the next state starts at its setup step.
	/// </summary>
	private iDownloadUI.eStep mStep;
	private int mWaitCount;
	/// <summary>
	/// Read only in UpdateStatus_Term: true loads the title scene, false quits the application.
	/// </summary>
	private bool mIsAppStart;
	/// <summary>
	/// Set from GooglePlayDownloader.isPlatformSupported in Start. When false, the download path is
	/// skipped entirely.
	/// </summary>
	private bool mIsGoogleDownloadLibraryUsable;
	/// <summary>
	/// Set once the check has passed through UpdateDataCheckLVL, or at Start when the platform is
	/// unsupported. When true, RetryConfirm returns to the download prompt instead of repeating the
	/// data check.
	/// </summary>
	private bool mIsDataDownload;
	private bool mIsDownloadSkipRoute;
	/// <summary>
	/// When true after the wait, the check closes straight to app start without a download prompt.
	/// </summary>
	private bool mIsNeedUpdate;
	/// <summary>
	/// Holds CheckLicense's result in SpaceCheck. True leads to Downloading and false to
	/// RetryConfirm.
	/// </summary>
	private bool mGPDownloading;
	/// <summary>
	/// Counts calls during the data-check wait. It is reset to 0 whenever a screen is set up.
	/// </summary>
	private int mLVLWaitCount;

	/// <summary>
	/// Init sets a screen up once, Update polls it on each call, and Term hands over to
	/// mNextStatus.
	/// </summary>
	private enum eStep
	{
		Init,
		Update,
		Term
	}
	/// <summary>
	/// Each value plus 400 equals the numeric id passed to SetText before the matching string, e.g.
	/// DOWNLOADING 10 goes with 410 and ERROR_MAIN_SPACE_SHORT 23 with 423.
	/// </summary>
	private enum eMES_NO
	{
		CHECKING,
		CONFIRM_DOWNLOAD_START,
		DOWNLOADING = 10,
		DOWNLOADED,
		CONFIRM_RETRY,
		ERROR_NETWORK,
		ERROR_SDCARD_SPACE_SHORT = 20,
		ERROR_SDCARD_NOT_KNOWABLE,
		ERROR_SDCARD_CANNOT_WRITE,
		ERROR_MAIN_SPACE_SHORT
	}

	/// <summary>
	/// Positions in the DownloadUIData arrays, packed without gaps. The order must match all 14
	/// array entries exactly.
	/// </summary>
	private enum eMES_TABLE_INDEX
	{
		CHECKING,
		CONFIRM_DOWNLOAD_START,
		DOWNLOADING,
		DOWNLOADED,
		CONFIRM_RETRY,
		ERROR_NETWORK,
		ERROR_SDCARD_SPACE_SHORT,
		ERROR_SDCARD_NOT_KNOWABLE,
		ERROR_SDCARD_CANNOT_WRITE,
		ERROR_MAIN_SPACE_SHORT,
		BUTTON_YES,
		BUTTON_NO,
		BUTTON_OK,
		NOWLOADING
	}
	
	public iDownloadUI()
		: base()
	{
	}
	
	/// <summary>
	/// Must set the language before calling _updateFont, because that method reads the language
	/// code to choose a font.
	/// </summary>
	private void Awake()
	{
		base.InitInstance(this);
		UIDebug.Log("@@@ iDownloadUI Awake() UNITY_ANDROID && !UNITY_EDITOR");
		mgfs.InitFileSystem();
		lang_func.SetLanguageCode(lang_func.GetPS2SettingLanguage());
		this._updateFont();
		DebugDefs.Initialize();
	}
	
	/// <summary>
	/// When the downloader is unsupported, both mIsNeedUpdate and mIsDataDownload start true. The
	/// check then skips the LVL step and, after the wait, closes with mIsAppStart true, so the app
	/// starts with no download prompt.
	/// </summary>
	private void Start()
	{
		base.updateStatus = true;
		UIDebug.Log("@@@ iDownloadUI Start() UNITY_ANDROID && !UNITY_EDITOR");
		base.currentStatus = eDownloadUIStatus.Init;
		this.mIsAppStart = false;
		this.mIsDataDownload = false;
		this.mIsGoogleDownloadLibraryUsable = GooglePlayDownloader.isPlatformSupported();
		if (!(this.mIsGoogleDownloadLibraryUsable))
		{
			this.mIsNeedUpdate = true;
			this.mIsDataDownload = true;
		}
		this.mStep = iDownloadUI.eStep.Init;
	}
	
	/// <summary>
	/// Runs exactly one handler for the current status, then ChangeNextStatus applies whatever that
	/// handler queued, so the new state's handler runs on the next call. A status with no case does
	/// nothing here but still reaches ChangeNextStatus.
	/// </summary>
	[Obfuscation(Exclude = true)]
	protected override void UpdateStatus()
	{
		switch (base.currentStatus)
		{
		case eDownloadUIStatus.Init:
			UpdateStatus_Init();
			break;
		case eDownloadUIStatus.InitDataCheck:
			UpdateStatus_CheckData();
			break;
		case eDownloadUIStatus.UpdateDataCheckLVL:
			UpdateStatus_CheckDataSetLVL();
			break;
		case eDownloadUIStatus.UpdateDataCheck:
			UpdateStatus_CheckDataWait();
			break;
		case eDownloadUIStatus.TermDataCheck:
			UpdateStatus_DataCheckEnd();
			break;
		case eDownloadUIStatus.DownloadStartConfirm:
			UpdateStatus_DownloadStartConfirm();
			break;
		case eDownloadUIStatus.SpaceCheck:
			UpdateStatus_SpaceCheck();
			break;
		case eDownloadUIStatus.Downloading:
			UpdateStatus_Download();
			break;
		case eDownloadUIStatus.ResultMsg:
			UpdateStatus_ShowResultMessage();
			break;
		case eDownloadUIStatus.RetryConfirm:
			UpdateStatus_RetryConfirm();
			break;
		case eDownloadUIStatus.Close:
			UpdateStatus_Close();
			break;
		case eDownloadUIStatus.Destroy:
			UpdateStatus_WindowDestroy();
			break;
		case eDownloadUIStatus.Term:
			UpdateStatus_Term();
			break;
		}
		base.ChangeNextStatus();
	}
	
	/// <summary>
	/// The button and progress captions are set only here, since later states change only the body
	/// text and the window type.
	/// </summary>
	private void UpdateStatus_Init()
	{
		this.mDownloadWindow.Init();
		this.mDownloadWindow.SetTextBtnYes(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.BUTTON_YES));
		this.mDownloadWindow.SetTextBtnNo(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.BUTTON_NO));
		this.mDownloadWindow.SetTextBtnOK(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.BUTTON_OK));
		this.mDownloadWindow.SetProgressBarLabel(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.NOWLOADING));
		base.SetNextStatus(eDownloadUIStatus.InitDataCheck);
	}
	
	private void UpdateStatus_CheckData()
	{
		this.mDownloadWindow.SetText(400);
		this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.CHECKING));
		this.mDownloadWindow.SetTypeCommonWindow(iDownloadWindow.eCommonWindowType.Load);
		this.mDownloadWindow.Open();
		this.mLVLWaitCount = 0;
		// On the first pass this flag is false, so the LVL step runs first. When it is already
		// true, the flow goes straight to the wait.
		if (!(this.mIsDataDownload))
		{
			base.SetNextStatus(eDownloadUIStatus.UpdateDataCheckLVL);
		}
		else
		{
			base.SetNextStatus(eDownloadUIStatus.UpdateDataCheck);
		}
	}
	
	private void UpdateStatus_CheckDataSetLVL()
	{
		this.mIsDataDownload = true;
		base.SetNextStatus(eDownloadUIStatus.UpdateDataCheck);
	}
	
	/// <summary>
	/// The count starts at 0, so calls 1 to 31 only increment it. The 32nd call (count 31) decides,
	/// routing through TermDataCheck with the choice kept in mNextStatus. If IsDownload reports
	/// true, the flow goes to Close with mIsAppStart set; otherwise the download prompt follows.
	/// </summary>
	private void UpdateStatus_CheckDataWait()
	{
		if (this.mLVLWaitCount > 30)
		{
			if (GooglePlayDownloader.IsDownload())
			{
				this.mIsNeedUpdate = true;
			}
			if (this.mIsNeedUpdate)
			{
				this.mIsAppStart = true;
				this.mNextStatus = eDownloadUIStatus.Close;
			}
			else
			{
				this.mNextStatus = eDownloadUIStatus.DownloadStartConfirm;
			}
			base.SetNextStatus(eDownloadUIStatus.TermDataCheck);
		}
		this.mLVLWaitCount++;
	}
	
	/// <summary>
	/// Single-call pass-through to the status chosen by the wait.
	/// </summary>
	private void UpdateStatus_DataCheckEnd()
	{
		base.SetNextStatus(this.mNextStatus);
	}
	
	/// <summary>
	/// Yes leads to SpaceCheck and No leads to Close. mIsAppStart is never true on the paths that
	/// reach this prompt, so No ends in quitting.
	/// </summary>
	private void UpdateStatus_DownloadStartConfirm()
	{
		switch (this.mStep)
		{
		case iDownloadUI.eStep.Init:
			this.mDownloadWindow.SetText(401);
			this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.CONFIRM_DOWNLOAD_START));
			this.mDownloadWindow.SetTypeCommonWindow(iDownloadWindow.eCommonWindowType.YesNo);
			// Clears any earlier press so it is not read as an answer to this prompt.
			this.mDownloadWindow.ClearPressBtn();
			this.mLVLWaitCount = 0;
			this.mStep = iDownloadUI.eStep.Update;
			break;
		case iDownloadUI.eStep.Update:
		{
			iDownloadWindow.ePressBtn pressBtn = this.mDownloadWindow.PressBtn;
			// Any other button value leaves mStep at Update, so polling continues on the next
			// call.
			if (pressBtn != iDownloadWindow.ePressBtn.CommonYes)
			{
				if (pressBtn != iDownloadWindow.ePressBtn.CommonNo)
				{
				}
				else
				{
					this.mNextStatus = eDownloadUIStatus.Close;
					this.mStep = iDownloadUI.eStep.Term;
				}
			}
			else
			{
				this.mNextStatus = eDownloadUIStatus.SpaceCheck;
				this.mStep = iDownloadUI.eStep.Term;
			}
			break;
		}
		case iDownloadUI.eStep.Term:
			this.mStep = iDownloadUI.eStep.Init;
			base.SetNextStatus(this.mNextStatus);
			break;
		}
	}
	
	/// <summary>
	/// Checks the expansion path and whether the main and patch OBB paths resolve. A null expansion
	/// path shows the storage-not-recognised text and goes to ResultMsg, then Close and quit.
	/// CheckLicense runs only when either OBB path is null. When both paths resolve, mGPDownloading
	/// stays false and RetryConfirm follows.
	/// </summary>
	private void UpdateStatus_SpaceCheck()
	{
		bool slime = false;
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			UIDebug.Log("@@@ expPath == null");
			this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_SDCARD_NOT_KNOWABLE));
			slime = true;
		}
		this.mGPDownloading = false;
		if (slime)
		{
			base.SetNextStatus(eDownloadUIStatus.ResultMsg);
		}
		else
		{
			string file = GooglePlayDownloader.GetMainOBBPath(expPath);
			string file2 = GooglePlayDownloader.GetPatchOBBPath(expPath);
			if (file == null || file2 == null)
			{
				if (!(this.mGPDownloading))
				{
					this.mGPDownloading = GooglePlayDownloader.CheckLicense();
				}
			}
			UIDebug.Log("@@@ mGPDownloading=" + this.mGPDownloading);
			if (!(this.mGPDownloading))
			{
				base.SetNextStatus(eDownloadUIStatus.RetryConfirm);
			}
			else
			{
				base.SetNextStatus(eDownloadUIStatus.Downloading);
			}
		}
	}
	
	/// <summary>
	/// Init resets the bar to 0 of 1 so no earlier progress shows. In the Update step, the bar is
	/// refreshed from GetProgress and GetTotal on every call, including the call that ends the
	/// download.
	/// </summary>
	private void UpdateStatus_Download()
	{
		switch (this.mStep)
		{
		case iDownloadUI.eStep.Init:
			this.mDownloadWindow.SetText(410);
			this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.DOWNLOADING));
			this.mDownloadWindow.SetTypeCommonWindow(iDownloadWindow.eCommonWindowType.Load);
			this.mDownloadWindow.SetProgressBarLabel(string.Empty);
			this.mDownloadWindow.SetProgressBar(0L, 1L);
			this.mLVLWaitCount = 0;
			this.mStep = iDownloadUI.eStep.Update;
			break;
		case iDownloadUI.eStep.Update:
		{
			if (GooglePlayDownloader.IsEnd())
			{
				// ResultMsg is the default next state, with an OK dialog and then Close. Only
				// ERROR_UNKNOWN and ERROR_NO_INTERNET_CONNECTION go to RetryConfirm, and only
				// RESULT_OK sets mIsAppStart. A code that matches no branch leaves the downloading
				// text on the OK dialog, then quits.
				int num = GooglePlayDownloader.GetResultCode();
				UIDebug.Log("@@@ result=" + num);
				this.mNextStatus = eDownloadUIStatus.ResultMsg;
				if (num == GooglePlayDownloader.RESULT_OK)
				{
					this.mIsAppStart = true;
					this.mDownloadWindow.SetText(411);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.DOWNLOADED));
					GooglePlayDownloader.IsMountObb();
					this.mIsDownloadSkipRoute = true;
				}
				else if (num == GooglePlayDownloader.ERROR_UNKNOWN)
				{
					this.mDownloadWindow.SetText(412);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.CONFIRM_RETRY));
					this.mNextStatus = eDownloadUIStatus.RetryConfirm;
				}
				else if (num == GooglePlayDownloader.ERROR_NO_INTERNET_CONNECTION)
				{
					this.mDownloadWindow.SetText(413);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_NETWORK));
					this.mNextStatus = eDownloadUIStatus.RetryConfirm;
				}
				else if (num == GooglePlayDownloader.ERROR_INSUFFICIENT_SPACE)
				{
					this.mDownloadWindow.SetText(420);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_SDCARD_SPACE_SHORT));
				}
				else if (num == GooglePlayDownloader.RESULT_SDCARD_NOT_KNOWABLE)
				{
					this.mDownloadWindow.SetText(421);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_SDCARD_NOT_KNOWABLE));
				}
				else if (num == GooglePlayDownloader.ERROR_NO_WRITABLE_EXTERNAL_MEDIA)
				{
					this.mDownloadWindow.SetText(422);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_SDCARD_CANNOT_WRITE));
				}
				else if (num == GooglePlayDownloader.RESULT_MAIN_SPACE_SHORT)
				{
					this.mDownloadWindow.SetText(423);
					this.mDownloadWindow.SetText(msgCurrent(iDownloadUI.eMES_TABLE_INDEX.ERROR_MAIN_SPACE_SHORT));
				}
				this.mStep = iDownloadUI.eStep.Term;
			}
			this.mDownloadWindow.SetProgressBar(GooglePlayDownloader.GetProgress(), GooglePlayDownloader.GetTotal());
			break;
		}
		case iDownloadUI.eStep.Term:
			this.mStep = iDownloadUI.eStep.Init;
			base.SetNextStatus(this.mNextStatus);
			break;
		}
	}
	
	/// <summary>
	/// Sets no text of its own and keeps the previous message. When arriving from SpaceCheck, that
	/// message is still the start-download prompt. No leads to Close, which quits here because
	/// mIsAppStart is false.
	/// </summary>
	private void UpdateStatus_RetryConfirm()
	{
		switch (this.mStep)
		{
		case iDownloadUI.eStep.Init:
			this.mDownloadWindow.SetTypeCommonWindow(iDownloadWindow.eCommonWindowType.YesNo);
			this.mDownloadWindow.ClearPressBtn();
			this.mLVLWaitCount = 0;
			this.mStep = iDownloadUI.eStep.Update;
			break;
		case iDownloadUI.eStep.Update:
		{
			iDownloadWindow.ePressBtn pressBtn = this.mDownloadWindow.PressBtn;
			if (pressBtn != iDownloadWindow.ePressBtn.CommonYes)
			{
				if (pressBtn != iDownloadWindow.ePressBtn.CommonNo)
				{
				}
				else
				{
					this.mNextStatus = eDownloadUIStatus.Close;
					this.mStep = iDownloadUI.eStep.Term;
				}
			}
			else
			{
				if (this.mIsDataDownload)
				{
					this.mNextStatus = eDownloadUIStatus.DownloadStartConfirm;
				}
				else
				{
					this.mNextStatus = eDownloadUIStatus.InitDataCheck;
				}
				this.mStep = iDownloadUI.eStep.Term;
			}
			break;
		}
		case iDownloadUI.eStep.Term:
			this.mStep = iDownloadUI.eStep.Init;
			base.SetNextStatus(this.mNextStatus);
			break;
		}
	}
	
	/// <summary>
	/// Only OK advances, and its only exit is Close. mIsAppStart then decides between the title
	/// scene and quitting.
	/// </summary>
	private void UpdateStatus_ShowResultMessage()
	{
		switch (this.mStep)
		{
		case iDownloadUI.eStep.Init:
			this.mDownloadWindow.SetTypeCommonWindow(iDownloadWindow.eCommonWindowType.OK);
			this.mDownloadWindow.ClearPressBtn();
			this.mStep = iDownloadUI.eStep.Update;
			break;
		case iDownloadUI.eStep.Update:
		{
			iDownloadWindow.ePressBtn pressBtn = this.mDownloadWindow.PressBtn;
			if (pressBtn != iDownloadWindow.ePressBtn.CommonOK)
			{
			}
			else
			{
				this.mNextStatus = eDownloadUIStatus.Close;
				this.mStep = iDownloadUI.eStep.Term;
			}
			break;
		}
		case iDownloadUI.eStep.Term:
			this.mStep = iDownloadUI.eStep.Init;
			base.SetNextStatus(this.mNextStatus);
			break;
		}
	}
	
	private void UpdateStatus_Next()
	{
		base.SetNextStatus(this.mNextStatus);
	}
	
	/// <summary>
	/// Resets mStep so that WindowDestroy begins at its Init step.
	/// </summary>
	private void UpdateStatus_Close()
	{
		this.mDownloadWindow.Close();
		this.mStep = iDownloadUI.eStep.Init;
		base.SetNextStatus(eDownloadUIStatus.Destroy);
	}
	
	/// <summary>
	/// Calls Destroy only once IsMove is false. It then waits until IsCreateWindow reports false
	/// before reaching Term.
	/// </summary>
	private void UpdateStatus_WindowDestroy()
	{
		switch (this.mStep)
		{
		case iDownloadUI.eStep.Init:
			if (!(this.mDownloadWindow.IsMove))
			{
				this.mDownloadWindow.Destroy();
				this.mStep = iDownloadUI.eStep.Update;
			}
			break;
		case iDownloadUI.eStep.Update:
			if (!(this.mDownloadWindow.IsCreateWindow))
			{
				this.mStep = iDownloadUI.eStep.Term;
			}
			break;
		case iDownloadUI.eStep.Term:
			this.mStep = iDownloadUI.eStep.Init;
			base.SetNextStatus(eDownloadUIStatus.Term);
			break;
		}
	}
	
	/// <summary>
	/// Queues no next status, so this is the last state. The method continues after the Destroy
	/// call to load the scene or quit.
	/// </summary>
	private void UpdateStatus_Term()
	{
		NGUITools.Destroy(base.gameObject);
		if (this.mIsAppStart)
		{
			this.UpdateStatus_StartApp();
		}
		else
		{
			UnityEngine.Application.Quit();
		}
	}

	/// <summary>
	/// Loads the scene named "DQTitle" by name, so that scene must be in the build settings.
	/// LoadingSlime gets IsLoadOK before Load and IsDisp after it.
	/// </summary>
	private void UpdateStatus_StartApp()
	{
		Utility.CalcUseScreenRect();
		LoadingSlime.IsLoadOK = true;
		LoadingSlime.Load();
		LoadingSlime.IsDisp = true;
		UnityEngine.Application.LoadLevel("DQTitle");
	}
	
	/// <summary>
	/// Casts the index to its array position in msgJapanese, e.g. BUTTON_OK (12) returns "OK".
	/// </summary>
	private static string msgCurrent(iDownloadUI.eMES_TABLE_INDEX msgno)
	{
		return DownloadUIData.msgJapanese[(int)msgno];
	}
	
	/// <summary>
	/// Only the KAN, HAN and KOR codes swap the font; any other code leaves comp null and the font
	/// unchanged. GameObject.Find returns null when no active object has the given name, and
	/// GetComponent on that null then throws. The matching font objects must therefore exist in the
	/// scene.
	/// </summary>
	private void _updateFont()
	{
		UIFont comp = null;
		switch (lang_func.GetLanguageCode())
		{
		case eDQ_LANG_CODE.LANG_KAN:
			comp = UnityEngine.GameObject.Find("FontX32_KAN_Font").GetComponent<UIFont>();
			break;
		case eDQ_LANG_CODE.LANG_HAN:
			comp = UnityEngine.GameObject.Find("FontX32_HAN_Font").GetComponent<UIFont>();
			break;
		case eDQ_LANG_CODE.LANG_KOR:
			comp = UnityEngine.GameObject.Find("FontX32_KOR_Font").GetComponent<UIFont>();
			break;
		}
		if (comp != null)
		{
			this.mDownloadWindow.SetFont(comp);
		}
	}
}
