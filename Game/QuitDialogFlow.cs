/*
 * Runs the quit confirmation dialog as a state machine stepped by Update. Awake stores the first
 * instance for Get, and Start picks the dialog strings by the language setting. After one StartUp
 * frame that initializes QuitDialogAPI, the flow idles in Wait until OpenQuitDialog requests Open.
 * Open shows the dialog with ProcessDialogInput as its callback, Command waits for an answer, and
 * Close either quits the app or unlocks input and returns to Wait. OnPositive, OnNegative and
 * OnCancel take a window id string and call and remove the matching callback in
 * QuitDialogAPI.windowIDHash.
 */
using UnityEngine;

public class QuitDialogFlow : MonoBehaviour
{
    public enum Status {
        None,
        StartUp,
        Wait,
        Open,
        Command,
        Close,
        Term,
        End
    }

    /// <summary>
    /// Answer codes passed to the dialog callback; ProcessDialogInput turns them into dialogAnswer
    /// values 1, -1 and -2.
    /// </summary>
    public const int TYPE_Positive = 1;
    public const int TYPE_Negative = 2;
    public const int TYPE_Cancel = 3;
    Status currentStatus = Status.StartUp;
    Status nextStatus = Status.None;
    private int awakeNum = 0;

    static QuitDialogFlow instance = null;
    private string logBuf = string.Empty;
    private bool bRec = false;
    /// <summary>
    /// 0 means no answer yet; DoDialog keeps waiting while it stays 0.
    /// </summary>
    private int dialogAnswer = 0;

    private int langCodeIndex = 6;
    private string titleText = string.Empty;
    private string descText = string.Empty;
    private string posiText = string.Empty;
    private string negaText = string.Empty;

    //langCodeIndexは、lang_func.csで定義している順に合わせる
    readonly string[,] dialogTextTBL = new string[,]{
        {"終了確認", "アプリを終了しますか？", "はい", "いいえ"},   //CENTER_LANG_CODE_JP
        {"Exit Confirmation", "Do you really want to quit this application?", "Yes", "No"},  // EN
        {"(GER)終了確認","アプリを終了しますか？","はい","いいえ"},  // GR
        {"Confirmation d'arrêt", "Voulez-vous vraiment quitter l'application?", "Oui", "Non"}, // FR
        {"(ITA)終了確認","アプリを終了しますか？","はい","いいえ"},	// IT
        {"(SPN)終了確認","アプリを終了しますか？","はい","いいえ"},	// SP
        {"終了確認", "アプリを終了しますか？", "はい", "いいえ"},
        {"退出确认", "是否要退出应用？", "是", "否"},   // SC
        {"退出確認", "是否要退出應用？", "是", "否"},   // TC
        {"종료 확인", "앱을 종료하시겠습니까?", "예", "아니요"},
    };
    /// <summary>
    /// The change takes effect at the end of the current Update, so each step runs once and the new
    /// state's step runs on the next frame.
    /// </summary>
    private void SetNextStatus(Status next)
    {
        nextStatus = next;
    }

    public static QuitDialogFlow Get()
    {
        return instance;
    }
    void Awake()
    {
        currentStatus = Status.StartUp;
        nextStatus = Status.None;
        logBuf = string.Empty;
        // Only the first instance is stored, so Get keeps returning it even if more are created.
        if (instance == null)
        {
            instance = this;
        }
        awakeNum++;
    }
    void Start()
    {
        // The language value is used as the table row; columns 0 to 3 are the title, message,
        // positive and negative labels.
        langCodeIndex = (int)lang_func.GetPS2SettingLanguage();

        titleText = dialogTextTBL[langCodeIndex, 0];
        descText = dialogTextTBL[langCodeIndex, 1];
        posiText = dialogTextTBL[langCodeIndex, 2];
        negaText = dialogTextTBL[langCodeIndex, 3];
    }

    void OnDestroy() {
        // The static reference is cleared only while memory-leak measurement is on.
        if (UIDebug.IsMeasuresMemoryLeak && instance != null)
            instance = null;
    }

    void Update()
    {
        // ログのクリアは行わないと前回のログが残ったままとなる為、常にクリアする
        ClearLog();

        switch (currentStatus)
        {
            case Status.StartUp:
                QuitDialogAPI.InitQuitDialogAPI();
                SetNextStatus(Status.Wait);
                break;
            case Status.Wait:
                break;
            case Status.Open:
                OpenDialog();
                break;
            case Status.Command:
                DoDialog();
                break;
            case Status.Close:
                CloseDialog();
                break;
            case Status.Term:
                QuitDialogAPI.TermQuitDialogAPI();
                SetNextStatus(Status.End);
                break;
            case Status.End:
                break;
        }

        // A pending change is applied after the step. A request from OpenQuitDialog made between
        // frames is applied after the next Wait step, and OpenDialog runs on the frame after that.
        if (nextStatus != Status.None)
        {
            currentStatus = nextStatus;
            nextStatus = Status.None;
        }
    }
    void Log(string buf)
    {
        logBuf += buf;
    }
    void ClearLog()
    {
        logBuf = string.Empty;
    }

    public int OpenQuitDialog()
    {
        // Returns 0 when the request is accepted and 1 when it is refused, which happens if a
        // change is pending or the flow is not in Wait. Input stays locked until CloseDialog
        // unlocks it.
        int ret = 1;
        
        if (nextStatus == Status.None && currentStatus == Status.Wait)
        {
            Debug.Log("!OpenQuitDialog!");

			UICamera.SystemLockInput(UICamera.SystemBlock.QuitDialog);

            ret = 0;
            nextStatus = Status.Open;
        }

        return ret;
    }

    int OpenDialog()
    {
        // If any window is still registered, no dialog opens. dialogAnswer still holds a
        // non-positive value from an earlier run, since a positive answer ends in End, so Close
        // unlocks input and returns to Wait.
        if(QuitDialogAPI.windowIDHash.Count >= 1){
            Debug.Log("Opne->Open = Close:" + QuitDialogAPI.windowIDHash.Count);
            SetNextStatus(Status.Close);
            return 0;
        }
        // Reset before opening so DoDialog waits for this dialog's own answer.
        dialogAnswer = 0;
        QuitDialogAPI.SetTarget(this.gameObject);
        QuitDialogAPI.SetLabel(titleText, descText, posiText, negaText);
        QuitDialogAPI.OpenQuitDialog(ProcessDialogInput);
        SetNextStatus(Status.Command);

        return 0;
    }
    int DoDialog()
    {
        if (dialogAnswer != 0)
        {
            SetNextStatus(Status.Close);
        }
        return 0;
    }
    int CloseDialog()
    {
        // Only a positive answer (1) quits. Negative (-1), cancel (-2) and anything else unlock
        // input and reopen the Wait state.
        switch (dialogAnswer)
        {
            case 1:
                App.Quit();
                SetNextStatus(Status.End);
                break;
            default:
            case -1:
            case 0:
				UICamera.SystemUnlockInput(UICamera.SystemBlock.QuitDialog);
                SetNextStatus(Status.Wait);
                break;
        }

        return 0;
    }

    /// <summary>
    /// Called through the hash from the On handlers; an unknown type leaves dialogAnswer unchanged.
    /// </summary>
    private void ProcessDialogInput(int type)
    {
        switch (type)
        {
            case QuitDialogFlow.TYPE_Positive:
                dialogAnswer = 1;
                break;
            case QuitDialogFlow.TYPE_Negative:
                dialogAnswer = -1;
                break;
            case QuitDialogFlow.TYPE_Cancel:
                dialogAnswer = -2;
                break;
        }
    }

    public void OnPositive(string strId)
    { // System.Action としても呼ばれるのでインターフェイスを変えないこと
        // int.Parse throws on a non-numeric string. The entry is removed after its callback runs,
        // so a repeat call for the same id only logs a warning.
        int id = int.Parse(strId);
        if (QuitDialogAPI.windowIDHash.ContainsKey(id))
        {
            QuitDialogAPI.windowIDHash[id]( TYPE_Positive );
            QuitDialogAPI.windowIDHash.Remove(id);
        }
        else
        {
            Debug.LogWarning("undefined id:" + strId);
        }
    }
    public void OnNegative(string strId)
    { // System.Action としても呼ばれるのでインターフェイスを変えないこと
        int id = int.Parse(strId);
        if (QuitDialogAPI.windowIDHash.ContainsKey(id))
        {
            QuitDialogAPI.windowIDHash[id]( TYPE_Negative );
            QuitDialogAPI.windowIDHash.Remove(id);
        }
        else
        {
            Debug.LogWarning("undefined id:" + strId);
        }
    }
    public void OnCancel(string strId)
    { // System.Action としても呼ばれるのでインターフェイスを変えないこと
        int id = int.Parse(strId);
        if (QuitDialogAPI.windowIDHash.ContainsKey(id))
        {
            Debug.Log("OnCancel!!");
            QuitDialogAPI.windowIDHash[id](TYPE_Cancel);
            QuitDialogAPI.windowIDHash.Remove(id);
        }
        else
        {
            Debug.LogWarning("undefined id:" + strId);
        }
    }

}
