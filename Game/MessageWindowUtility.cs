/*
 * Acts as a static front end to the shared message window. GetCMessage chooses the CMessage to
 * drive: the controller's owner while its window is open, otherwise a private fallback created
 * once. Open calls PreOpen, which resets the controller unless AddMessage(..., true) already did,
 * saves the message buffer and swaps in talk data. It then builds the window from the first text,
 * appends the rest, and applies style and position in PostOpen. Update must run every frame so a
 * frame-counted input lock expires and the fallback message gets stepped and drawn. The FadeBg
 * methods dim or restore UI brightness around the window's own widgets.
 */
using System.Linq;



public static class MessageWindowUtility
{
    /// <summary>
    /// Fallback message bound once to the controller; used whenever no open owner exists, and the
    /// only one stepped by Update and cleared by ResetMessageTable.
    /// </summary>
    private static CMessage _cmsg;
    private static ColorChanger _colorChanger;
    /// <summary>
    /// Set when AddMessage resets the controller, so the next PreOpen skips a second Control.Reset
    /// that would discard messages queued since; PostOpen clears it.
    /// </summary>
    private static bool _isReset;
    /// <summary>
    /// Counts AddMessage calls since the last reset, one per call regardless of how many strings
    /// the call carries.
    /// </summary>
    private static int _addCount;

    /// <summary>
    /// Buffer saved by PreOpen before talk data replaces it; ReloadMsgBuff hands it back once.
    /// </summary>
    private static CMsgString[] _storeMsgBuff;


    /// <summary>
    /// Runs on first use of the class, so MessageWindowManager.Instance and its controller must
    /// already exist then.
    /// </summary>
    static MessageWindowUtility()
    {
        _cmsg = new CMessage(MessageWindowManager.Instance.Controller);
        _colorChanger = new ColorChanger();
        _isReset = false;
        _addCount = 0;
    }


    private static MessageWindowControl Control
    {
        get
        {
            return MessageWindowManager.Instance.Controller;
        }
    }


    /// <summary>
    /// Both conditions are needed: a non-null owner whose window is closed still yields the
    /// fallback, so tag setters and AddMessage then write into _cmsg.
    /// </summary>
    public static CMessage GetCMessage()
    {
        if (Control.Owner != null && Control.IsOpened())
        {
            return Control.Owner;
        }

        return _cmsg;
    }


    public static void Update()
    {
        // Runs before the usability check so an input lock still times out while the window can't
        // be used.
        CheckLockedInput();

        if (!MessageWindowManager.IsMessageWindowUsable())
        {
            return;
        }

        // An open owner is not stepped or drawn here; only the fallback is.
        if (GetCMessage() == _cmsg)
        {
            _cmsg.Step();
            _cmsg.Draw();
        }
    }


    /// <summary>
    /// Button i gets the common message for msg_id[i], so array order decides button order.
    /// </summary>
    public static void SetButtonString(MessageWindow.Style window_style, int[] msg_id)
    {
        for (int i = 0; i < msg_id.Length; ++i)
        {
            string str = MessageManager.GetCommonMsgBody(msg_id[i]);

            Control.WindowControl.SetButtonString(window_style, i, str);
        }
    }


    public static void SetTagString(int no, string str)
    {
        GetCMessage().SetStr(no, str);
    }


    public static void SetTagValue(int no, int val)
    {
        GetCMessage().SetValue(no, val);
    }


    public static void SetTagItem(int no, int itemNo)
    {
        GetCMessage().SetItemNo(no, itemNo);
    }


    public static void SetGameItemNo(int no, int gameitem_no)
    {
        GetCMessage().SetItemNo(no, itemdata.GetItemNameSystemNo(gameitem_no));
    }


    public static void AddMessage(string msg, bool is_reset = false)
    {
        AddMessage(new string[] { msg }, is_reset);
    }


    /// <summary>
    /// The reset comes before the add, so a call with is_reset leaves _addCount at 1.
    /// </summary>
    public static void AddMessage(string[] msgs, bool is_reset = false)
    {
        CMessage cmsg = GetCMessage();

        if (is_reset)
        {
            Control.Reset();
            _isReset = true;
            _addCount = 0;
        }

        cmsg.AddMessage(msgs);
        ++_addCount;
    }


    public static void AddMessage(int msg_id, bool is_reset = false)
    {
        AddMessage(new int[] { msg_id }, is_reset);
    }


    /// <summary>
    /// Ids resolve through TalkMsgManager; msg_id must be non-empty because CheckRyujinouTalk reads
    /// element 0.
    /// </summary>
    public static void AddMessage(int[] msg_id, bool is_reset = false)
    {
        string[] msgs = new string[msg_id.Length];

        for (int i = 0; i < msg_id.Length; ++i)
        {
            msgs[i] = TalkMsgManager.GetMsg(msg_id[i]);
        }

        CheckRyujinouTalk(msg_id, msgs);

        AddMessage(msgs, is_reset);
    }


    public static int GetAddCount()
    {
        return _addCount;
    }


    public static void Open(MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        // The cast selects the string overload, which opens the window with a null first message.
        Open((string)null, style, position, is_page_cursor, is_auto_close);
    }


    public static void Open(string msg, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        Open(new string[] { msg }, style, position, is_page_cursor, is_auto_close);
    }


    /// <summary>
    /// msgs must be non-empty. Each later string goes through AddMessage, so opening with three
    /// strings leaves _addCount at 2 after PreOpen zeroed it.
    /// </summary>
    public static void Open(string[] msgs, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        CMessage cmsg = GetCMessage();

        PreOpen(cmsg);



        cmsg.MakeMesWin(msgs[0]);

        for (int i = 1; i < msgs.Length; ++i)
        {
            AddMessage(msgs[i]);
        }

        PostOpen(style, position, is_page_cursor, is_auto_close);
    }


    public static void Open(int msgNo, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        Open(new int[] { msgNo }, style, position, is_page_cursor, is_auto_close);
    }


    /// <summary>
    /// Only later ids pass through AddMessage(int), so only they get the 9502 check; the first id
    /// goes straight to MakeMesWin.
    /// </summary>
    public static void Open(int[] msgNo, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        CMessage cmsg = GetCMessage();

        PreOpen(cmsg);

        cmsg.MakeMesWin(msgNo[0]);

        for (int i = 1; i < msgNo.Length; ++i)
        {
            AddMessage(msgNo[i]);
        }

        PostOpen(style, position, is_page_cursor, is_auto_close);
    }


    /// <summary>
    /// Must run before MakeMesWin: the reset clears the controller, and the buffer must hold talk
    /// data before the window is built.
    /// </summary>
    private static void PreOpen(CMessage cmsg)
    {
        // Skipped after an AddMessage with is_reset, which already reset the controller and
        // counter.
        if (!_isReset)
        {
            Control.Reset();
            _addCount = 0;
        }

        // Overwrites any earlier saved buffer, so opening twice without ReloadMsgBuff loses the
        // first saved one.
        _storeMsgBuff = cmsg.GetBuff();

        cmsg.SetBuff(TalkMsgManager.GetMsgData());

        cmsg.SetWindowMode(10);
    }


    private static void PostOpen(MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true)
    {
        SetPosition(position);

        Control.WindowControl.WindowStyle = style;

        Control.AutoClose = is_auto_close;

        Control.SetPlaySendPageSe(true);

        if (is_page_cursor)
        {
            Control.ForceDispSendPageCursor();
        }

        // メッセージウィンドウのみはcolliderがいらないケースが多い
        Control.WindowControl.EnableCollider = (style == MessageWindow.Style.Message) ? false : true;

        // Cleared here so the following Open resets the controller again.
        _isReset = false;
    }


    public static void Close(bool playCloseSe = true)
    {
        // Set before closing so the flag applies to this close.
        SetPlayCloseSe(playCloseSe);

        GetCMessage().CloseMesWin();
    }


    /// <summary>
    /// The close sound is turned off while the send-page cursor is shown and on otherwise.
    /// </summary>
    public static void CloseSECheck()
    {
        if (Control.WindowControl.IsSendingCursorDisp())
        {
            SetPlayCloseSe(false);
        }
        else
        {
            SetPlayCloseSe(true);
        }
    }


    public static void SetOpenSelectorSe(int seId)
    {
        Control.WindowControl.SetOpenSelectorSe(seId);
    }


    public static void Restart()
    {
        Control.Restart();
    }


    public static void SetStyle(MessageWindow.Style style)
    {
        Control.WindowStyle = style;
    }


    /// <summary>
    /// The position enum becomes an x/y ratio applied to whichever message is active now.
    /// </summary>
    public static void SetPosition(MessageWindow.Position position)
    {
        UnityEngine.Vector3 ratio = MessageWindow.GetPosRatioFromPosition(position);

        GetCMessage().SetDQWinCP(ratio.x, ratio.y);
    }


    public static bool IsDrawFinished()
    {
        return Control.IsDrawFinished();
    }


    /// <summary>
    /// MessageWindow外である
    /// </summary>
    public static bool IsWindowClosed()
    {
        return Control.IsWindowClosed;
    }


    /// <summary>
    /// Left and right depend on the window style: ButtonLeft in MessageWithSelect2 gives Yes, in
    /// any other style LeftOfSelect3. Center always gives CenterOfSelect3, and an unlisted input
    /// style gives None.
    /// </summary>
    public static InputResult GetInputResult()
    {
        MessageWindow.Style ws = Control.WindowStyle;
        MessageWindow.InputStyle style = Control.GetInputStyle();

        bool isSelect2 = (ws == MessageWindow.Style.MessageWithSelect2);

        switch (style)
        {
            case MessageWindow.InputStyle.Window:
                return InputResult.Window;

            case MessageWindow.InputStyle.ButtonLeft:
                return isSelect2 ? InputResult.Yes : InputResult.LeftOfSelect3;

            case MessageWindow.InputStyle.ButtonRight:
                return isSelect2 ? InputResult.No : InputResult.RightOfSelect3;

            case MessageWindow.InputStyle.ButtonCenter:
                return InputResult.CenterOfSelect3;
        }

        return InputResult.None;
    }


    public static void ResetInput()
    {
        Control.WindowControl.ResetClick();
    }


    public static void SetMessageString(string msg)
    {
        Control.WindowControl.SetMessageString(msg);
    }


    public static void ClearMessage()
    {
        Control.WindowControl.ClearMessageString();
    }


    /// <summary>
    /// Restores into the current GetCMessage, which may differ from the message the buffer was
    /// saved from; clearing the field makes a second call do nothing.
    /// </summary>
    public static void ReloadMsgBuff()
    {
        if (_storeMsgBuff != null)
        {
            GetCMessage().SetBuff(_storeMsgBuff);

            _storeMsgBuff = null;
        }
    }


    public static void PlaySendPageSe()
    {
        Control.WindowControl.PlaySendPageSe();
    }


    public static void SetPlayCloseSe(bool enable)
    {
        Control.SetPlayCloseSe(enable);
    }


    public static bool MessageBox(string msg, bool fade, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Style end_style = MessageWindow.Style.None, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true, bool is_play_close_se = true)
    {
        return MessageBox(new string[] { msg }, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }


    /// <summary>
    /// The open, wait and result logic lives in MsgUtil.MessageBox.Main, which gets the active
    /// message and returns the bool passed back here.
    /// </summary>
    public static bool MessageBox(string[] msgs, bool fade, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Style end_style = MessageWindow.Style.None, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true, bool is_play_close_se = true)
    {
        return MsgUtil.MessageBox.Main(GetCMessage(), msgs, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }


    public static bool MessageBox(int msgNo, bool fade, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Style end_style = MessageWindow.Style.None, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true, bool is_play_close_se = true)
    {
        return MessageBox(new int[] { msgNo }, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }


    public static bool MessageBox(int[] msgNo, bool fade, MessageWindow.Style style = MessageWindow.Style.MessageClick, MessageWindow.Style end_style = MessageWindow.Style.None, MessageWindow.Position position = MessageWindow.Position.Upper, bool is_page_cursor = false, bool is_auto_close = true, bool is_play_close_se = true)
    {
        return MsgUtil.MessageBox.Main(GetCMessage(), msgNo, fade, style, end_style, position, is_page_cursor, is_auto_close, is_play_close_se);
    }


    public static InputResult GetMessageBoxResult()
    {
        return MsgUtil.MessageBox.GetResult();
    }


    public static bool IsMessageClick(int count)
    {
        return MsgUtil.MessageBox.IsMessageClick(count);
    }


    /// <summary>
    /// fsw true sets brightness 1.0, false applies DEFAULT_DARKNESS_RATE; the window's own widgets
    /// are passed as the list. Without cc the shared _colorChanger is used, so its state carries
    /// between calls.
    /// </summary>
    public static void FadeBg(bool fsw, ColorChanger cc = null)
    {
        UnityEngine.GameObject so = Control.WindowControl.gameObject;
        UIWidget[] ws = so.GetComponentsInChildren<UIWidget>();
        ColorChanger colorChanger = cc ?? _colorChanger;

        if (fsw)
        {
            colorChanger.ChangeBrightnessAutoSearchExclude(ws, 1.0f);
        }
        else
        {
            colorChanger.ChangeBrightnessAutoSearchExclude(ws, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
        }
    }

    //backMenu対応
    //MessageWindowが最前面になければ上に描画されてしまうuiも指定できるようにしている
    //例としてはアイテムショップの買う/売るボタンの一時的なフェードアウト
    public static void FadeBg(bool fsw,UIWidget[] addIgnoreUI, ColorChanger cc = null)
    {
        UnityEngine.GameObject so = Control.WindowControl.gameObject;
        UIWidget[] ws = so.GetComponentsInChildren<UIWidget>();
        // Concat throws if addIgnoreUI is null, so callers must pass an array, even an empty one.
        UIWidget[] ws_added = ws.Concat(addIgnoreUI).ToArray();
        ColorChanger colorChanger = cc ?? _colorChanger;

        
        if (fsw)
        {
            colorChanger.ChangeBrightnessAutoSearchExclude(ws_added, 1.0f);
        }
        else
        {
            colorChanger.ChangeBrightnessAutoSearchExclude(ws_added, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
        }
    }


    /// <summary>
    /// 明るさ補正の一時的停止と復帰
    /// </summary>
    /// <param name="fsw"> true : 一時停止, false : 再適用 </param>
    public static void FadeBgWithRevert(bool fsw, ColorChanger cc = null)
    {
        UnityEngine.GameObject so = Control.WindowControl.gameObject;
        UIWidget[] ws = so.GetComponentsInChildren<UIWidget>();
        ColorChanger colorChanger = cc ?? _colorChanger;

        if (fsw)
        {
            colorChanger.Revert();
        }
        else
        {
            colorChanger.ChangeBrightnessAutoSearchExclude(ws, ColorChangerSettings.DEFAULT_DARKNESS_RATE, true);
        }
    }


    /// <summary>
    /// Unlike FadeBgWithRevert(true), this passes the window's widgets to Revert.
    /// </summary>
    public static void Revert(ColorChanger cc = null)
    {
        UnityEngine.GameObject so = Control.WindowControl.gameObject;
        UIWidget[] ws = so.GetComponentsInChildren<UIWidget>();
        ColorChanger colorChanger = cc ?? _colorChanger;

        colorChanger.Revert(ws);
    }


    public static void SetCloseDelegate(MessageWindowControl.CloseDelegate method)
    {
        Control.SetCloseDelegate(method);
    }


    /// <summary>
    /// Clears the fallback's table, not an open owner's, and resets the page and add counter.
    /// </summary>
    public static void ResetMessageTable()
    {
        _cmsg.InitMesWinTbl();
        Control.ResetPage();
        _addCount = 0;
    }


    public static void SetOutScreenPopupWindow()
    {
        Control.WindowControl.SetOutScreenPos();
    }


    /// <summary>
    /// Only element 0 is checked, so id 9502 in a later slot of the same array is not corrected.
    /// </summary>
    private static void CheckRyujinouTalk(int[] msg_id, string[] msgs)
    {
        if (msg_id[0] == 9502) // ryujiou_message_93_ : 竜人王に話しかけた時のメッセージ
        {
            GetCMessage().CorrectRyujiouMes(msgs[0], false);
        }
    }


    /// <summary>
    /// Does nothing while already locked, so a second call can't extend the wait. Locking at frame
    /// 100 with count 3 releases on the first Update at frame 103 or later.
    /// </summary>
    public static void StartLockInput(int waitUnlockCount)
    {
        if (_isLockedInput)
        {
            return;
        }

        UICamera.LockInput("MessageWindowUtility");
        _waitUnlockCount = waitUnlockCount;
        _startLockCount = UnityEngine.Time.frameCount;
        _isLockedInput = true;
    }


    /// <summary>
    /// Lock state read by CheckLockedInput, which Update calls each frame.
    /// </summary>
    private static int _waitUnlockCount;
    private static int _startLockCount;
    private static bool _isLockedInput;


    private static void CheckLockedInput()
    {
        if (!_isLockedInput)
        {
            return;
        }

        // A count of 0 or less unlocks on the first Update after locking.
        if (UnityEngine.Time.frameCount >= _startLockCount + _waitUnlockCount)
        {
            UICamera.UnlockInput("MessageWindowUtility");
            _isLockedInput = false;
        }
    }


    /// <summary>
    /// None is 0 and Window is 1; the button results are pinned at 2 through 6.
    /// </summary>
    public enum InputResult
    {
        None,
        Window,
        Yes = 2,
        No = 3,
        LeftOfSelect3 = 4,
        CenterOfSelect3 = 5,
        RightOfSelect3 = 6
    }
}
