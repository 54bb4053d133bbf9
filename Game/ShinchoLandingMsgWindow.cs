/// <summary>
/// 新頂の着地メッセージウィンドウを制御するクラスです
/// </summary>
public static class ShinchoLandingMsgWindow
{
    // 入力結果の種類を示します
    public enum InputResult
    {
        None,
        Yes,
        No,
    }

    /// <summary>
    /// ウィンドウを表示します
    /// </summary>
    public static void Open()
    {
        // The message table must be initialised for this place before GetMsg can look up the text.
        TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);

        string message = TalkMsgManager.GetMsg(9052);
        // The two-choice style makes the left and right buttons map to Yes and No in
        // GetInputResult.
        MessageWindowUtility.Open(message, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true);
        // All field GUI is hidden while the prompt is up; only a No answer restores it in Close,
        // so on Yes the caller owns restoring it.
        FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
    }

    /// <summary>
    /// ウィンドウを閉じます
    /// </summary>
    public static void Close()
    {
        MessageWindowControl window = FieldGUIManager.GUIMsgWin;
        window.Close();
        // Read after window.Close(): the control's latched button outlives the close, so this sees No.
        if (ShinchoLandingMsgWindow.GetInputResult() == ShinchoLandingMsgWindow.InputResult.No)
        {
            FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
        }
    }

    //
    //  ウィンドウが表示されているかどうかを返します
    //
    public static bool IsOpened()
    {
        return FieldGUIManager.GUIMsgWin.IsOpened();
    }

    //
    //  選択結果を返します
    //
    public static InputResult GetInputResult()
    {
        // The window's control takes the tap before the main loop reads this: its latched button (left 0, right 1; none
        // yet -1 from the open) is the answer, as the event script's yes/no reads it.
        switch (MessageWindowControl.LastSelectButton) {
        case 0:
            return ShinchoLandingMsgWindow.InputResult.Yes;
        case 1:
            return ShinchoLandingMsgWindow.InputResult.No;
        default:
            return ShinchoLandingMsgWindow.InputResult.None;
        }
    }
}
