// The title GUI scene (App.GUIScene.Title): the title manager, its flow (opened by the manager),
// the screen-wide tap button, the top menu, the adventure logs and the communication screen (layouts under
// data/Resources/UI/Title).
using UnityEngine;

public static partial class Program
{
    // Where the title's buttons are on the screen (pixels, origin bottom left).
    public static readonly Vector2 TitleResume = new Vector2(480f, 440f);
    public static readonly Vector2 TitleAdventure = new Vector2(480f, 320f);
    public static readonly Vector2 TitleCommunication = new Vector2(480f, 200f);
    public static readonly Vector2[] TitleSlots = { new Vector2(480f, 470f), new Vector2(480f, 370f), new Vector2(480f, 270f) };
    public static readonly Vector2 TitleNewGame = new Vector2(480f, 170f);

    private static void SceneTitle()
    {
        GameObject root = UIRoot("UI Root (Title)");
        GameObject flowObj = Obj("iTitleUI", root, false);
        UIButtonInvoke tap = Button("TapToStart", flowObj, Vector3.zero, new Vector3(Screen.width, Screen.height, 1f));

        GameObject topMenu = Obj("TopMenu", flowObj, false);
        UIButtonInvoke resume = TitleButton("BeginInterrupt", topMenu, TitleResume);
        UIButtonInvoke adventure = TitleButton("Adventure", topMenu, TitleAdventure);
        UIButtonInvoke communication = TitleButton("Communication", topMenu, TitleCommunication);

        GameObject adventureMenu = Obj("AdventureMenu", flowObj, false);
        var slots = new object[TitleSlots.Length];
        for (int i = 0; i < slots.Length; i++) slots[i] = TitleButton("Slot" + (i + 1), adventureMenu, TitleSlots[i]);
        UIButtonInvoke create = TitleButton("Create", adventureMenu, TitleNewGame);

        // The communication screen: its window made from its layout, the back button and the code keyboard made when used.
        var communicationWindow = (GUIWindow)Window(root, "CommunicationWindow", "UI/Title/Communication");
        FromLayout(communicationWindow);
        Component back = Window(root, "iBackBtnWindow", "UI/Title/BackButton");
        Set(back, "invokeInf", Invokes((back, "PressBackBtn")));
        Component keyboard = Window(root, "AlphabetInputWindow", "UI/Title/AlphabetInput");
        Set(back, "IgnoreRootTrs", false);     // made out of sight (their layouts' places), moved in when used
        Set(keyboard, "IgnoreRootTrs", false);

        Component flow = Add(flowObj, "iTitleUI", ("tapToStartButton", tap), ("topMenu", topMenu), ("beginInterruptButton", resume),
            ("adventureMenu", adventureMenu), ("slotButtons", slots),
            ("communicationWindow", communicationWindow), ("backBtnWindow", back), ("alphabetInputWindow", keyboard));
        Invoke(resume, flow, "PressBeginInterrupt");
        Invoke(adventure, flow, "PressAdventureContinue");
        Invoke(communication, flow, "PressCommunication");
        for (int i = 0; i < slots.Length; i++) Invoke((UIButtonInvoke)slots[i], flow, "PressSlot" + (i + 1));
        Invoke(create, flow, "PressCreate");
        Add(Obj("TitleGUIManager", root), "TitleGUIManager", ("titlePrefabPath", "UI/Title/TitleBG"), ("titleUI", flow));
    }

    /// <summary>The project's script execution order: the field menu's save screens read the message window's answer before its control takes the tap.</summary>
    private static void TitleExecutionOrder()
    {
        foreach (string screen in new[] { "FieldSuspend", "FieldReturnTitle", "EndingSaveUI" })
            EngineLoop.ExecutionOrder[screen] = -100;
    }

    private static UIButtonInvoke TitleButton(string name, GameObject parent, Vector2 at)
    {
        return Button(name, parent, new Vector3(at.x - Screen.width / 2f, at.y - Screen.height / 2f, 0f), new Vector3(300f, 80f, 1f));
    }

    private static void Invoke(UIButtonInvoke button, Component target, string method)
    {
        button.scriptWithMethodToInvoke = (MonoBehaviour)target;
        button.methodToInvoke = method;
    }
}
