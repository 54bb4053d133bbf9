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
        // Read after window.Close(), so the close must keep the last input style for this check to
        // see No.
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
        // Any style other than the two buttons, including no answer yet, reads as None.
        switch (FieldGUIManager.GUIMsgWin.GetInputStyle()) {
        case MessageWindow.InputStyle.ButtonLeft:
            return ShinchoLandingMsgWindow.InputResult.Yes;
        case MessageWindow.InputStyle.ButtonRight:
            return ShinchoLandingMsgWindow.InputResult.No;
        default:
            return ShinchoLandingMsgWindow.InputResult.None;
        }
    }
}
