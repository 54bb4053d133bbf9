// The host's resident and field scenes: what the game's "ResidentUI" and "Refresh" scenes hold. Objects that have a
// prefab are made from its layout (data/Resources/...), as the engine builds a prefab placed in a scene.
using System.Linq;
using UnityEngine;

public static partial class Program
{
    /// <summary>Where the sub-menu screens' prefabs are (data/Resources/UI/SubMenu/X.layout), by SubMenuPrefabs' field.</summary>
    private static readonly string[] SubMenus =
    {
        "alchemyPot", "bank", "battleLoadNameRegi", "battleLoadReception", "church", "coin", "guiMap", "inn",
        "recordOfBattle", "select3over", "shop", "tutorial", "morryMemo", "endingSave", "staffRoll",
    };

    /// <summary>
    /// The UI that stays for the whole game (kept across scene loads under one root): the NGUI resources with their
    /// managers, the sub-menu prefabs and the root their screens go under, the input manager, the captured
    /// background (App.captureNGUI) and the shared message window with its manager.
    /// </summary>
    private static void ResidentUI()
    {
        GameObject root = Obj("ResidentUI");
        GameObject resources = Obj("NGUIResource", root);
        Add(resources, "NGUIResource", ("_manager", Add(resources, "NGUIResourceManager")), ("_managerForResource", Add(resources, "NGUIResourceManagerForResource")));

        GameObject subMenuRoot = Obj("SubMenuRoot", root);
        Component subMenus = Add(Obj("SubMenuPrefabs", root), "SubMenuPrefabs");
        foreach (string menu in SubMenus)
        {
            Set(subMenus, menu + "PrefabPath", "UI/SubMenu/" + char.ToUpperInvariant(menu[0]) + menu.Substring(1));
            Set(subMenus, menu + "Root", subMenuRoot);
        }

        GameObject input = Obj("GameInputManager", root);
        Add(input, "GameInputManager", ("settingInputEvent", input.AddComponent<GameInputEvent>()));

        App.captureNGUI = CapturedBgNGUI.CreateInstance(root);

        GameObject managerObj = Obj("MessageWindowManager", root);
        MessageWindow window = (MessageWindow)Add(Obj("MessageWindow", managerObj, false), "MessageWindow",
            ("windowPrefabFilename", "UI/Common/MessageWindow"));
        window.linkParentPoint = window.gameObject;
        window.invokeInf = Invokes(new[] { "PressWindow", "PressButtonLeft", "PressButtonRight", "PressButtonLeft", "PressButtonCenter", "PressButtonRight" }
            .Select(method => ((Component)window, method)).ToArray());
        FromLayout(window);
        Component control = Add(managerObj, "MessageWindowControl");
        Add(managerObj, "MessageWindowManager", ("_controller", control), ("_window", window));
    }

    /// <summary>
    /// The scene every main-loop mode loads first ("Refresh"): the field's UI root (FieldNGUI), the message window's
    /// place, the maps' conversion camera, the balloons and their camera, the virtual pad, the field controller (auto panel, button panel with the
    /// command button, the minimap and the flick tab, the flick tab's control, camera control), the touch menu (FieldGUIMenu and its top screen), the clock,
    /// battery and money (CommonOther), and the field UI manager holding them.
    /// </summary>
    private static void Refresh()
    {
        // The field's UI root is kept across loads (FieldNGUI): one that still stands (back to the title) is not made
        // twice; the title's GUI load tears it down.
        if (FieldNGUI.Validate) return;
        GameObject root = UIRoot("FieldNGUI");
        GameObject bg = Obj("BackGroundUI", root); Add(bg, "BackGroundUI", ("_panel", Obj("Panel", bg, false).AddComponent<UIPanel>()));    // torn down with the root (FieldNGUI.Destroy); its panel shows while a screen has it on
        Obj("MessageWindowRoot", root);
        Add(Obj("main", root), "main");    // the characters' models are made under it (UnityMain)
        // The camera the maps convert world places to map places with (found as /FieldNGUI/ConvMapPosCamera).
        Obj("ConvMapPosCamera", root).AddComponent<Camera>().orthographic = true;
        GameObject balloonCamera = Obj("BalloonCamera", root);
        balloonCamera.AddComponent<Camera>().orthographic = true;
        GameObject balloons = Obj("BalloonManager", root);
        Add(balloons, "BalloonManager", ("target", FieldBalloons(balloons, out Component balloonControl)));   // (Scenes.Field.cs)

        // The pad with its touch area (Scenes.Field.cs).
        GameObject padWindowObj = Obj("VirtualPadWindow", root);
        GameObject padObj = Obj("VirtualPadDir8", padWindowObj);
        FieldPad(padObj);
        Component padWindow = Add(padWindowObj, "VirtualPadWindow", ("Pad", Add(padObj, "VirtualPadDir8")));

        GameObject controllerObj = Obj("FieldController", root);
        Component autoPanel = Window(controllerObj, "AutoPanelWindow", null);
        Component buttonPanel = Window(controllerObj, "ButtonPanelWindow", "UI/Field/ButtonPanel");
        buttonPanel.gameObject.name = "ButtonPanel";    // the name its direct map's input lock goes by (the map screen opened from the field unlocks "ButtonPanel")
        Add(Obj("FlickTab", controllerObj), "FlickTab");    // the flick tab's control: its Init (the field controls' start) takes the button panel's tab
        GameObject cameraObj = Obj("FieldCameraControl", controllerObj);
        GameObject upper = Obj("UpperCameraPanel", cameraObj);
        BoxCollider upperArea = upper.AddComponent<BoxCollider>();       // the third-person area of FieldCameraControl's table
        upperArea.center = new Vector3(0f, 250f, 0f);
        upperArea.size = new Vector3(640f, 460f, 1f);
        upper.transform.localPosition = new Vector3(0f, 0f, 10f);        // behind the other UI: a press on a button, the pad or a window goes there
        Component cameraControl = Add(cameraObj, "FieldCameraControl", ("upperCameraPanel", upper),
            ("lowerCameraPanel", Window(cameraObj, "CameraLowerPanelWindow", "UI/Field/CameraLowerPanel")));
        Component controller = Add(controllerObj, "FieldController",
            ("_autoPanelWindow", autoPanel), ("_buttonPanelWindow", buttonPanel), ("_cameraControl", cameraControl));
        FieldAccompaniedNPC(root);      // the accompanying NPC's talk button (Scenes.Events.cs)

        GameObject otherObj = Obj("CommonOther", root);
        Add(otherObj, "CommonOther",
            ("currentTimeWindow", Window(otherObj, "CommonCurrentTime", "UI/Common/CurrentTime")),
            ("batteryWindow", Window(otherObj, "CommonBattery", "UI/Common/Battery")),
            ("moneyWindow", Window(otherObj, "iMoneyWindow", "UI/Common/Money")));

        Component guiManager = Add(Obj("FieldGUIManager", root), "FieldGUIManager", ("_joyWindow", padWindow), ("controller", controller), ("balloon", balloonControl),
            ("msgWin", MessageWindowManager.Instance.Controller));     // the field's message window: the resident UI's
        FieldMenu(root, guiManager);    // the touch menu and its screens (Scenes.Menu.cs)
        FieldRecords(root);             // skill points, record of battle (Scenes.Records.cs)
        Add(root, "FieldNGUI", ("_balloonCamera", balloonCamera));
        AlchemyPotMenu(root);           // the alchemy pot's flow under the touch menu (Scenes.Pot.cs)
        s_LogObjects = root;
        s_LogFieldAt = Time.frameCount + 30;
    }

    /// <summary>A window script on an object of its own under parent; its prefab (a layout path, or none) is made under it when the window is created.</summary>
    private static Component Window(GameObject parent, string typeName, string prefab)
    {
        GameObject go = Obj(typeName, parent);
        return Add(go, typeName, ("windowPrefabFilename", prefab ?? string.Empty), ("linkParentPoint", go));
    }

    /// <summary>A window's buttons' calls in order (a null method: none).</summary>
    private static ButtonInvokeInf[] Invokes(params (Component target, string method)[] invokes)
    {
        return invokes.Select(i => new ButtonInvokeInf((MonoBehaviour)i.target, i.method ?? string.Empty, 0f)).ToArray();
    }

    /// <summary>A window the scene holds already made from its prefab's layout.</summary>
    private static void FromLayout(GUIWindow window)
    {
        GameObject prefab = Resources.Load<GameObject>(window.windowPrefabFilename);
        GameObject instance = (GameObject)Object.Instantiate(prefab);
        instance.name = prefab.name;
        instance.transform.parent = window.linkParentPoint.transform;
        window.windowInstance = instance;
        window.windowPrefabTag = instance.GetComponent<PrefabTag>();
        Created(window);
    }

    /// <summary>The field scene's UI root, logged once after its first frame.</summary>
    private static GameObject s_LogObjects;
    private static int s_LogFieldAt;

    /// <summary>Logs the objects under the field scene's UI root (active ones, with their components) once.</summary>
    private static void LogFieldObjects()
    {
        if (s_LogObjects == null) return;
        var lines = new System.Text.StringBuilder("Host: the field scene holds");
        foreach (Transform t in s_LogObjects.GetComponentsInChildren<Transform>())
        {
            if (!t.gameObject.activeInHierarchy) continue;
            string path = t.name;
            for (Transform p = t.parent; p != null && p != s_LogObjects.transform.parent; p = p.parent) path = p.name + "/" + path;
            lines.Append("\n  " + path + " [" + string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)) + "]");
        }
        Debug.Log(lines.ToString());
        s_LogObjects = null;
    }
}
