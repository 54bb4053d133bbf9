/*
 * Drives one message window through opening, page waits and closing, and hands text, layout and
 * input work to the MessageWindow held in WindowControl. OpenCore buffers the pages, records the
 * owning CMessage with its wait-tag and shake flags, and starts a transition. Update then moves
 * the Status machine from OpenStart to OpenWait and turns accepted input into page advances. When
 * the buffer runs dry the state becomes End and, with AutoClose, the owner is told to close. Close
 * picks a closing transition by OpenType, which TransitionUpdate plays each frame until
 * FinishClose moves the window off screen and drops the owner.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class MessageWindowControl : MonoBehaviour, IMessageControl {
  public delegate void CloseDelegate();

  public enum OpenType {
    None,
    Normal,
    Balloon,
    Fixed,
  }

  /// <summary>
  /// Scale a balloon window starts from when brought in and shrinks to when dismissed.
  /// </summary>
  private const float MIN_SCALE = 0.2f;

  /// <summary>
  /// Seconds a balloon scale transition lasts; at 0.2 and 60 frames per second, ratio grows by
  /// about 0.083 a frame and finishes after 12 frames.
  /// </summary>
  public float duration = 0.2f;
  /// <summary>
  /// Value LastSelectButton holds when no choice button has been recorded.
  /// </summary>
  public const int INVALID_SELECT_BUTTON = -1;
          

  private Status NowStatus { get; set; }
  
  public int NowPage { get; set; }

  /// <summary>
  /// Page count given at open or added by AddMessage; zeroed by CloseCore, Reset and ResetPage.
  /// </summary>
  private int pageNum = 0;
  /// <summary>
  /// Progress from 0 to 1 of the current balloon scale transition.
  /// </summary>
  private float ratio = 0.0f;
  private float startScale = 0.0f;
  private float targetScale = 0.0f;
  /// <summary>
  /// Balloon positions set by SetBalloonStartPos and SetBalloonEndPos; both scale transitions lerp
  /// from startPos to targetPos.
  /// </summary>
  private Vector3 startPos;
  private Vector3 targetPos;
  /// <summary>
  /// Set when GoNextPage finds no buffered message left; OpenCore and Restart clear it, and
  /// ExecForceExit loops until it is set.
  /// </summary>
  private bool isDrawFinished = false;

  /// <summary>
  /// A request from ForceExit is carried out in LateUpdate; isForceExitEnd then stays true until
  /// the next open or Reset, making GetInputStyle report Window input.
  /// </summary>
  private bool isForceExitRequest = false;
  private bool isForceExitEnd = false;

  /** メッセージ送りＳＥフラグ **/
  private bool isPlaySendPageSe = false;
  /** 閉じるＳ　ＥフラグＳ **/
  private bool isPlayCloseSe = false;

  /// <summary>
  /// Callback run once at the end of Close, then dropped.
  /// </summary>
  private CloseDelegate closeMethod = null;

  private bool shakeflag = false;
  public bool ShakeFlag
  {
      set { shakeflag = value; }
      get { return shakeflag; }
  }


  //線進用
  private int savedrawfontcnt_mwc = 0;

  /// <summary>
  /// Draw count copied from the owner's SaveMesMakeX at open; while any wait tag is set it replaces
  /// the draw type's initial count.
  /// </summary>
  public int SaveDrawFontCnt_MWC
  {
      set { savedrawfontcnt_mwc = value; }
      get { return savedrawfontcnt_mwc; }
  }
  private bool wait_stag_mwc = false;
  public bool Wait_sTag_MWC
  {
      set { wait_stag_mwc = value; }
      get { return wait_stag_mwc; }
  }
  private bool wait_mtag_mwc = false;

  public bool Wait_mTag_MWC
  {
      set { wait_mtag_mwc = value; }
      get { return wait_mtag_mwc; }
  }

  private bool wait_ltag_mwc = false;

  public bool Wait_lTag_MWC
  {
      set { wait_ltag_mwc = value; }
      get { return wait_ltag_mwc; }
  }
  bool waittag_mwc = false;


  private Transition nowTransition = Transition.None;
  private OpenType openType = OpenType.None;

  /// <summary>
  /// Static so callers can read the chosen button after the window has closed.
  /// </summary>
  private static int _lastSelectButton = 0;
  public static int LastSelectButton {
          get {
                    return _lastSelectButton;
          }
          private set {
                    _lastSelectButton = value;
          }
  }

  /// <summary>
  /// Cleared by ForceExit, Reset and FinishClose.
  /// </summary>
  public static bool CloseTag { get; set; }

  public bool AutoClose { get; set; }

  public CMessage Selector { get; set; }

  /// <summary>
  /// Only raises the request flag; the pages are flushed and the window closed in this component's
  /// LateUpdate. It does nothing when there is no controller or the window is idle.
  /// </summary>
  public static void ForceExit() {
    MessageWindowControl instance = MessageWindowManager.Instance.Controller;
    if (instance == null) {
      return;
    }

    if (!instance.IsOpened()) {
      return;
    }

    LastSelectButton = INVALID_SELECT_BUTTON;
    CloseTag = false;

    instance.isForceExitRequest = true;
    instance.isForceExitEnd = false;
  }
  
  /// <summary>
  /// The window locks input when enable is false.
  /// </summary>
  public static void SetEnableInput(bool enable) {
    MessageWindowControl instance = MessageWindowManager.Instance.Controller;
    if (instance == null) {
      return;
    }

    instance.WindowControl.SetForceInputLock(!enable);
  }

  private static bool AUTO_CLOSE_DEFAULT_VALUE = false;
	
  /// <summary>
  /// The static isInstanceCreated, cleared again in OnDestroy, lets the assertion catch a second
  /// live instance.
  /// </summary>
  private void Awake() {
    Debug.Assert(!isInstanceCreated);

    UIDebug.Log("MessageWindowControl.Awake()");
      isInstanceCreated = true;
      AutoClose = AUTO_CLOSE_DEFAULT_VALUE;

      LastSelectButton = INVALID_SELECT_BUTTON;

    // 消さずにゲーム全体を管理するインスタンス化にする
    DontDestroyOnLoad(gameObject);
  }

  private void Start() {

    NowStatus = Status.Idling;
  }

  private void Update() {

    switch (NowStatus) {
    case Status.Idling:
      break;
      
    case Status.OpenStart:
      NowPage = 0;
      NowStatus = Status.OpenWait;
      break;
      
    // Pages move only on a frame where the window reports input; Input records the pressed button
    // and clears the click first.
    case Status.OpenWait:
      if (Input() == false) {
        break;
      }

      CheckGoNextPage();
      
      break;

    // Input is still taken after the last page so LastSelectButton follows the final choice, and
    // all three wait-tag flags are cleared.
    case Status.End:
                Input();
                bool state_m = false;
                Wait_lTag_MWC = state_m;
                state_m = false;
                Wait_mTag_MWC = state_m;
                Wait_sTag_MWC = state_m;
      break;
      
    // Set by Restart; goes back to waiting and pulls the next buffered message.
    case Status.Restart:
      NowStatus = Status.OpenWait;
      WindowControl.GetBufferToMessage();
      break;
    }

    // The transition advances after the state step, so a close started by input this frame
    // animates in this same frame.
    if (nowTransition != Transition.None) {
      TransitionUpdate();
    }
  }

  private void LateUpdate() {

    if (isForceExitRequest) {
      ExecForceExit();
    }
  }

  private void OnDestroy() {
    isInstanceCreated = false;
    UIDebug.Log("MessageWindowControl.OnDestroy()");
  }
  
  /// <summary>
  /// AutoClose is turned off first so GoNextPage does not close the window on reaching the last
  /// page; the closing is done once, through the owner, after the loop. The loop ends only when
  /// isDrawFinished is set, which GoNextPage does when the buffer is empty.
  /// </summary>
  private void ExecForceExit() {

    AutoClose = false;
    while (!IsDrawFinished()) {
      Owner.SetPageWaitFlg(true);
      Owner.GoNextPage();
    }
    Owner.SetWindowCloseFlg(true);
    Owner.CloseMesWin();

    isForceExitRequest = false;
    isForceExitEnd = true;
  }

  public int DrawCount 
  {
      get { return WindowControl.DrawCount; }
      set { WindowControl.DrawCount = value; }
  }
  public CMessage Owner  {
        get;
        set;
  }

  /// <summary>
  /// CloseCore sets Idling at once, so a window still playing its close animation already counts as
  /// not opened.
  /// </summary>
  public bool IsOpened() {
    return (NowStatus != Status.Idling);
  }

  /// <summary>
  /// Does nothing when idle. OpenType.Normal falls to the default branch and only logs an error,
  /// but the selector, AutoClose and text are still reset and the callback still runs.
  /// </summary>
  public void Close() {
    if (!IsOpened()) {
      return;
    }

    switch (openType) {
    case OpenType.None:
      break;
    case OpenType.Balloon:
      CloseCore(Transition.DismissScale);
      if (FieldGUIManager.GUIPad!=null)
        FieldGUIManager.GUIPad.SetActiveBaseCenter(false, VirtualPadDir8.ActiveBit.MessageClick);
      break;
    case OpenType.Fixed:
      CloseCore(Transition.FixedClose);
      break;
    default:
      Debug.LogError("no case");
      break;
    }
 
    EndSelectorControl();
    AutoClose = AUTO_CLOSE_DEFAULT_VALUE;
    isForceExitRequest = false;
    WindowControl.ClearMessageString();

    if (closeMethod != null) {
      // The field is cleared before the call so the callback can register a new delegate without
      // it being wiped.
      CloseDelegate method = closeMethod;
      closeMethod = null;
      method();
    }
  }

  /// <summary>
  /// Hard reset with no animation: the window is moved off screen directly and every counter and
  /// flag goes back to its starting value.
  /// </summary>
  public void Reset() {
    WindowControl.Reset();
    ratio = 0.0f;
    nowTransition = Transition.None;
    WindowControl.SetOutScreenPos();
    mDrawType = DefaultDrawType;
    NowStatus = Status.Idling;
    NowPage = 0;
    pageNum = 0;
    AutoClose = AUTO_CLOSE_DEFAULT_VALUE;
    isForceExitEnd = false;
    isPlaySendPageSe = false;
    isPlayCloseSe = true;
    closeMethod = null;
    LastSelectButton = INVALID_SELECT_BUTTON;
    CloseTag = false;
  }

  public void ResetPage() {
    NowPage = 0;
    pageNum = 0;
  }

  private MessageControlDefs.DrawType mDrawType;

  public void SetDrawType(MessageControlDefs.DrawType type) {
    mDrawType = type;
  }

  /// <summary>
  /// Talk mode when the debug switch forces it, otherwise immediate drawing.
  /// </summary>
  public static MessageControlDefs.DrawType DefaultDrawType {
    get {
      if (DebugDefs.UI_MSG_FORCE_TALK_MODE) {
        return MessageControlDefs.DrawType.Talk;
      } else {
        return MessageControlDefs.DrawType.Immediate;
      }
    }
  }
  
  public void SetPos(Vector3 pos) {
    WindowControl.SetMessageWindowPosition(pos);
  }
  
  public void SetScale(Vector3 scale) {
    WindowControl.SetMessageWindowScale(scale);
  }
  
  /// <summary>
  /// Fixed size that does not read the window.
  /// </summary>
  public Vector3 GetSize() {
    return new Vector3(600.0f, 160.0f, 0.0f);
  }
  
  public void SetLabelPosOfs(Vector2 ofs) {
    WindowControl.LabelPosOfs = ofs;
  }
  
  public void SetDispFrame(bool disp) {
    WindowControl.EnableMessageWindowFrame(disp);
  }

  public bool IsDispFrame() {
    return WindowControl.IsEnableMessageWindowFrame();
  }
  
  public float GetTextWidth(string text) {
    return TextUtility.GetTextWidth(WindowControl.targetMessageArea, text);
  }
  
  /// <summary>
  /// Buffers one more page and bumps pageNum; it returns true in every case.
  /// </summary>
  public bool AddPage(string msg) {
    AddMessage(msg);
    return true;
  }
  
  /// <summary>
  /// Pulls the next buffered message: on success the draw count restarts from the draw type's
  /// initial value and NowPage rises by one. With the buffer empty the state becomes End,
  /// isDrawFinished is set and, with AutoClose, the owner closes the window. Either way an open
  /// selector is closed.
  /// </summary>
  public void GoNextPage() {

        Debug.LogWarning(NowStatus != Status.OpenStart, "MessageWindowControl:GoNextPage():NowStatus is Status.OpenStart");

    WindowControl.ResetClick();
    
    if (WindowControl.GetBufferToMessage()) {
      WindowControl.DrawCount = MessageWindow.GetDrawCountInitialValue(mDrawType);
      ++NowPage;
    } else {
      NowStatus = Status.End;
      isDrawFinished = true;
      if (AutoClose) {
                Owner.SetWindowCloseFlg(true);
              Owner.CloseMesWin();
      }
    }
    
    // The page-send sound plays only when it was enabled and the sending cursor is shown.
    if (isPlaySendPageSe) {
      if (WindowControl.IsSendingCursorDisp()) {
        WindowControl.PlaySendPageSe();
      }
    }
    
    EndSelectorControl();
  }

  public int GetPageNum() {
    return pageNum;
  }

  public bool IsDrawFinished() {
    return isDrawFinished;
  }

  public string GetText() {
    return WindowControl.GetLabelText();
  }

  public bool UseReplaceTag() {
    return true;
  }

  public bool UseBranchTag() {
    return true;
  }

  public bool HasNameTab() {
    return true;
  }

  public void SetCenteringLabel(bool sw2) {
    WindowControl.EnableCenteringLabel(sw2);
  }

  public bool IsCenteringLabel() {
    return WindowControl.IsEnableCenteringLabel();
  }
  
  /// <summary>
  /// Fixed windows pop in place; BalloonOpen scales in from startPos to targetPos.
  /// </summary>
  public void Open(string[] msgs, MessageWindow.Style style, CMessage owner) {
    OpenCore(msgs, style, OpenType.Fixed, Transition.FixedOpen, owner);
  }
  
  public void BalloonOpen(string[] msgs, MessageWindow.Style style, CMessage owner) {
    OpenCore(msgs, style, OpenType.Balloon, Transition.BringInScale, owner);
    if (FieldGUIManager.GUIPad!=null && FieldGUIManager.GUIPad.IsEnableSetBaseCenter())
      FieldGUIManager.GUIPad.SetActiveBaseCenter(true, VirtualPadDir8.ActiveBit.MessageClick);
  }

    public void SetNowDrawFontCnt(int cnt)
    {
        Selector.SetNowDrawFontCnt(cnt);
    }

	public MessageWindowControl.OpenType GetOpenType() {
		return openType;
	}
	
	public void SetCloseDelegate(CloseDelegate method) {
		this.closeMethod = method;
	}
	
	/// <summary>
	/// Buffers the messages and sets pageNum to their count, 0 for null. It records the owner and
	/// its flags, starts the transition, sets the collider depth, moves to OpenStart and loads the
	/// first message.
	/// </summary>
	private void OpenCore(string[] msgs, MessageWindow.Style style, OpenType op, Transition transition, CMessage owner)
        {
      Debug.Assert(owner != null);
      if (Owner != owner) {
        UIDebug.Log("MessageWindow Owner Change");
      }
      
            if (msgs != null)
            {
                foreach (string msg in msgs)
                {
                    WindowControl.SetMessageToBuffer(msg);
                }
            }
            pageNum = (msgs != null) ? msgs.Length : 0;

      UIDebug.LogWarning("OpenCore");

    WindowControl.SetSuccessionInputLockFlag(false);
    WindowControl.WindowStyle = style;
    
    Owner = owner;
    // Previous open type, kept to detect a balloon reopened while a balloon is still open.
    OpenType temp=openType;
    openType = op;
    
    SaveDrawFontCnt_MWC = Owner.SaveMesMakeX;
    Wait_sTag_MWC = Owner.Wait_sTagFlg;
    Wait_mTag_MWC = Owner.Wait_mTagFlg;
    Wait_lTag_MWC = Owner.Wait_lTagFlg;
    ShakeFlag = Owner.ShakeFlag;

    StartTransition(transition);
    
    // With ratio at 1 the next TransitionUpdate puts the balloon straight at full size at
    // targetPos instead of growing again.
    if (temp == op && op == OpenType.Balloon) {
      ratio = 1.0f;
    }

            //レイヤ高さ調整
            if (FieldNGUI.Validate && FieldGUIManager.Get().IsControl &&!TouchGameUtility.fieldMenuOpened)
            {
                // Collider depth is set relative to the virtual pad: with the pad at z 10 and the
                // window at z 2, the collider gets z 13.
                float distance = 0.0f;
                Vector3 msgWindPos = MessageWindowManager.Instance._window.windowInstance.transform.position;
                Vector3 vpadPos = FieldGUIManager.GUIVPad.gameObject.transform.position;
                distance = (vpadPos - msgWindPos).z + 5;
                WindowControl.SetColliderZ(distance);
            }
            else
            {
                WindowControl.SetColliderZ(0);
            }
                        
    NowStatus = Status.OpenStart;
		TouchGameUtility.messageWindowOpened = true;
		isDrawFinished = false;
		isForceExitEnd = false;
    isPlaySendPageSe = false;
    isPlayCloseSe = true;

    // The first page is loaded here; the Update step for OpenStart then only resets NowPage and
    // starts waiting.
    WindowControl.GetBufferToMessage();
    //線進用
    if (Wait_sTag_MWC || Wait_mTag_MWC || Wait_lTag_MWC)
    {
        DrawCount = SaveDrawFontCnt_MWC;
    }
    else {
        DrawCount = MessageWindow.GetDrawCountInitialValue(mDrawType);
    }
	}
	
	/// <summary>
	/// The close sound plays only when enabled, the window has no selector style, no forced exit is
	/// pending, the owner asks for it, and the sending cursor is hidden. State is reset at once,
	/// but Owner is kept until FinishClose so the animation can finish.
	/// </summary>
	private void CloseCore(Transition transition) {
		
		if (!IsOpened()) {
			return;
		}
		
    if(isPlayCloseSe) {
      if(WindowControl.IsWithSelectorStyle() == false) {
        if (isForceExitRequest == false) {
          if (Owner.CloseSeFlg == true) {
            if (WindowControl.IsSendingCursorDisp() == false) {
                            //SE終了音がポーズなしで聞こえる
							GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_PS2_OK);
            }
          }
        }
      }
    }
    StartTransition(transition);
		openType = OpenType.None;
    pageNum = 0;
		NowStatus = Status.Idling;
    WindowControl.SetColliderZ(0);
    WindowControl.SetNameTabText(null);
    WindowControl.SetSendingCursorForceDisp(false);
    WindowControl.SetDefaultOpenSelectorSe();
    WindowControl.ResetShakeWindow();
    Owner.ShakeFlag = false;
    TouchGameUtility.messageWindowOpened = false;
  }
  
  /// <summary>
  /// Closes and drops the selector control attached to this window, if any.
  /// </summary>
  private void EndSelectorControl() {
    if (Selector != null) {
      Selector.CloseMesWin();
      Selector = null;
    }
  }
  
  /// <summary>
  /// Priority: after a forced exit the answer is Window; while any wait tag is set it is None;
  /// otherwise it is the window's pending input type, or None.
  /// </summary>
  public MessageWindow.InputStyle GetInputStyle() {
    if (isForceExitEnd) {
      return MessageWindow.InputStyle.Window;
    }
    
    if (Wait_sTag_MWC || Wait_mTag_MWC || Wait_lTag_MWC) {
      return MessageWindow.InputStyle.None;
    }
    
    if (WindowControl.IsInput) {
      return WindowControl.InputType;
    }
    return MessageWindow.InputStyle.None;
  }
  
  public void SetBalloonStartPos(Vector3 pos) {
    // Both balloon setters assert that the window is currently open as a balloon.
    Debug.Assert(openType == OpenType.Balloon);
    startPos = pos;
  }
  
  public void SetBalloonEndPos(Vector3 pos) {
    Debug.Assert(openType == OpenType.Balloon);
    targetPos = pos;
  }
  
  /// <summary>
  /// Returns false with nothing changed when no input is pending; otherwise it records the selected
  /// button and clears the click.
  /// </summary>
  private bool Input() {
    
    if (!WindowControl.IsInput) {
      return false;
    }
    
    UpdateLastSelectButton();
    
    WindowControl.ResetClick();
    
    return true;
  }
  
  /// <summary>
  /// When the whole page is drawn the shake stops and the page advances; otherwise the draw count
  /// is reset, to the saved count while a wait tag is set or else to the draw type's initial value.
  /// </summary>
  private void CheckGoNextPage() {
    
    if (WindowControl.IsDrawAllText()) {
      WindowControl.ResetShakeWindow();
      Owner.ShakeFlag = false;
      GoNextPage();
    } else {
      if (Wait_sTag_MWC || Wait_mTag_MWC || Wait_lTag_MWC)
      {
          WindowControl.DrawCount =  SaveDrawFontCnt_MWC;

      }
      else
      {
          WindowControl.DrawCount = MessageWindow.GetDrawCountInitialValue(mDrawType);
      }
    }
  }
  
  /// <summary>
  /// An active special selector takes precedence: the Ryujinou one records its index only for
  /// ButtonLeft input and invalid otherwise, and Select3 always records its index. Otherwise the
  /// button is mapped by position: with 3 buttons, left, center and right give 0, 1 and 2. An input
  /// type with no case, such as ButtonCenter with 2 buttons, leaves the old value unchanged.
  /// </summary>
  public void UpdateLastSelectButton() {
    
    if (SPSelectorMessageControl.Instance != null) {
                if (SPSelectorMessageControl.Instance is RyujinouMessageControl) {
                    if (WindowControl.InputType == MessageWindow.InputStyle.ButtonLeft) {
                                LastSelectButton = SPSelectorMessageControl.Instance.GetSelectIndex();
                    } else {
                                LastSelectButton = INVALID_SELECT_BUTTON;
                    }
      } else if (SPSelectorMessageControl.Instance is Select3MessageControl) {
                    LastSelectButton = SPSelectorMessageControl.Instance.GetSelectIndex();
      } else {
        Debug.Assert(false);
      }
      return;
    }
    
    switch (WindowControl.GetButtonNum()) {
    case 2:
      switch (WindowControl.InputType) {
      case MessageWindow.InputStyle.ButtonLeft:
                    LastSelectButton = 0;
        break;
      case MessageWindow.InputStyle.ButtonRight:
                    LastSelectButton = 1;
        break;
      }
      break;
      
    case 3:
      switch (WindowControl.InputType) {
      case MessageWindow.InputStyle.ButtonLeft:
                LastSelectButton = 0;
        break;
      case MessageWindow.InputStyle.ButtonCenter:
                LastSelectButton = 1;
        break;
      case MessageWindow.InputStyle.ButtonRight:
                LastSelectButton = 2;
        break;
      }
      break;
      
    default:
                LastSelectButton = INVALID_SELECT_BUTTON;
      break;
    }
  }


    /// <summary>
    /// Each buffered message counts as one page; the array overload throws on a null array because
    /// foreach dereferences it.
    /// </summary>
    public void AddMessage(string msg)
    {
        WindowControl.SetMessageToBuffer(msg);
        pageNum++;

    }

    public void AddMessage(string[] msgs)
    {
        foreach(string msg in msgs)
        {
            AddMessage(msg);
        }
    }

    public int GetBufferMessageNum()
    {
       return WindowControl.GetBufferMessageNum();
    }

    public void ForceDispSendPageCursor()
    {
        WindowControl.SetSendingCursorForceDisp(true);
    }

	/// <summary>
	/// The Restart state is picked up by the next Update, which reloads a message from the buffer.
	/// </summary>
	public void Restart() {
    NowStatus = Status.Restart;
    
		isDrawFinished = false;
    LastSelectButton = INVALID_SELECT_BUTTON;
	}
  
  public void SetNameTabText(string name) {
    WindowControl.SetNameTabText(name);
  }
  
  public void SetPlaySendPageSe(bool enable) {
    isPlaySendPageSe = enable;
  }
  
  public void SetPlayCloseSe(bool enable) {
    isPlayCloseSe = enable;
  }
    
	/// <summary>
	/// IsWindowClosed is true only while both closed flags are set; FinishIsWindowClosed clears the
	/// reference flag, so a caller can take the closed signal once. StartTransition clears all
	/// three.
	/// </summary>
	private bool isOpened = false;
	private bool isClosed = false;
	private bool enableReferenceIsClosed = false;
	
	/// <summary>
	/// FixedOpen puts the window back at scale 1 and position zero, since a finished close leaves
	/// it off screen. FixedClose only fixes the scale; the move off screen happens in FinishClose.
	/// BringInScale places the window at startPos and MIN_SCALE at once.
	/// </summary>
	private void StartTransition(Transition transition) {
		isOpened = false;
		isClosed = false;
		enableReferenceIsClosed = false;

		nowTransition = transition;
		
		switch (transition) {
		case Transition.None:
			break;
			
		case Transition.FixedOpen:
			SetScale(1.0f);
			SetPos(Vector3.zero);	// back from off screen (where the last close left it) to its place
			break;

		case Transition.FixedClose:
			SetScale(1.0f);
			break;
			
		case Transition.BringInScale:
			ratio = 0.0f;
			startScale = MIN_SCALE;
			targetScale = 1.0f;
			SetPosAndScale(startPos, startScale);
			break;
			
		case Transition.DismissScale:
			ratio = 0.0f;
			startScale = 1.0f;
			targetScale = MIN_SCALE;
			break;
			
		default:
			Debug.AssertMsg(false, "no case");
			break;
		}
	}
	
	private void EndTransition() {
		switch (nowTransition) {
		case Transition.None:
			break;
			
		case Transition.FixedOpen:
			isOpened = true;
			break;

		case Transition.FixedClose:
			FinishClose();
			break;
			
		case Transition.BringInScale:
			isOpened = true;
			break;
			
		case Transition.DismissScale:
			SetScale(1.0f);
			FinishClose();
			break;
			
		default:
			Debug.AssertMsg(false, "no case");
			break;
		}

      // Shake starts only when the finished transition was an opening one and the owner asked for
      // it at open.
      if (isOpened) {
          if (ShakeFlag&&IsWindowOpened) {
          WindowControl.ShakeWindow();
      }
    }
		
		nowTransition = Transition.None;
	}
	
	/// <summary>
	/// Fixed transitions end on their first update. For scale transitions, with duration 0.2 and
	/// deltaTime 0.05, ratio reaches 0.25 and the bring-in scale is Lerp(0.2, 1, 0.25) = 0.4; after
	/// four such frames ratio is 1 and EndTransition runs.
	/// </summary>
	private void TransitionUpdate() {
		switch (nowTransition) {
		case Transition.None:
			break;

		case Transition.FixedOpen:
			EndTransition();
			break;

		case Transition.FixedClose:
			EndTransition();
			break;
			
		case Transition.BringInScale:
			ratio += Time.deltaTime / duration;
			ratio = Mathf.Clamp01(ratio);
			float scale = Mathf.Lerp(startScale, targetScale, ratio);
			Vector3 pos = Vector3.Lerp(startPos, targetPos, ratio);
			SetPosAndScale(pos, scale);
			// Exact comparison works because Clamp01 returns exactly 1 once the sum passes it.
			if (ratio == 1.0f) {
				EndTransition();
			}
			break;
			
		case Transition.DismissScale:
			ratio += Time.deltaTime / duration;
			ratio = Mathf.Clamp01(ratio);
			scale = Mathf.Lerp(startScale, targetScale, ratio);
			pos = Vector3.Lerp(startPos, targetPos, ratio);
			SetPosAndScale(pos, scale);
			if (ratio == 1.0f) {
				EndTransition();
			}
			break;
			
		default:
			Debug.AssertMsg(false, "no case");
			break;
		}
	}
	
	/// <summary>
	/// Ends a close: the window goes off screen, sounds return to their defaults, both closed flags
	/// are raised and the owner is released.
	/// </summary>
	private void FinishClose() {

    UIDebug.LogWarning("FinishClose");
    WindowControl.SetSuccessionInputLockFlag(false);
    WindowControl.SetOutScreenPos();
    CloseTag = false;
		enableReferenceIsClosed = true;
    isPlaySendPageSe = false;
    isPlayCloseSe = true;
		isClosed = true;
    Owner = null;
	}
	
	public bool IsWindowOpened {
		get {
			return isOpened;
		}
	}

	public bool IsWindowClosed {
		get {
			return enableReferenceIsClosed & isClosed;
		}
	}
	
	/// <summary>
	/// Turns a world position into an offset from the window's base position and keeps this
	/// component's own z. For example, pos (100, 50, 3) with base (20, 10, 0) gives (80, 40,
	/// transform z).
	/// </summary>
	private void SetPosAndScale(Vector3 pos, float scale) {
		Vector3 windowPos = new Vector3(pos.x, pos.y, pos.z);
    Vector3 basePos = WindowControl.GetMessageWindowPosition();
		windowPos -= basePos;
		windowPos.z = transform.position.z;
		WindowControl.SetMessageWindowInstancePosition(windowPos);
		SetScale(scale);
	}
	
	private void SetScale(float scale) {
		WindowControl.SetMessageWindowScale(new Vector3(scale, scale, scale));
	}

    public MessageWindow WindowControl
    {
        get { return targetMessageWindow; }
        set { targetMessageWindow = value; }
    }

	public MessageWindow.Style WindowStyle {
		get {
			return WindowControl.WindowStyle;
		}
		
		set {
			WindowControl.WindowStyle = value;
		}
	}

    MessageWindow targetMessageWindow;

    static bool isInstanceCreated = false;

    /// <summary>
    /// Clears the reference flag so IsWindowClosed reads false until the next close.
    /// </summary>
    public void FinishIsWindowClosed()
    {

        enableReferenceIsClosed = false;

    }
}
