// The host example: a console program that does the Unity engine's part and no more. It registers
// what each scene holds (the objects, the game's scripts on them by class name and their inspector
// fields, as the engine's scene files do), loads the startup scene, feeds the touches and keys
// given on the command line, and runs the engine stand-in's frame loop until the game quits or the
// frame count runs out. The log goes to the console.
//
//   Host [frames] [--touch FRAME:X,Y]... [--drag FRAME:X,Y-X2,Y2:FRAMES]... [--key FRAME:KEYCODE]... [--scene NAME] [--realtime]
// --scene starts from that scene instead of the startup screen (the developer scenes: Scenes.Dev.cs).
// --realtime gives each frame at least its time at the game's frame rate (Application.targetFrameRate), as a device
// does, so the screens that wait on the real clock (the gold counting, the pot's brew) take the frames they take there.
// With no touch or key given, the host taps the middle of the screen at frame 200 (the title's start),
// then the adventure logs and a new adventure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Program
{
    /// <summary>Scene name, then what builds its objects.</summary>
    private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { "Startup", Startup },
        { "DQTitle", DQTitle },
        { "Refresh", Refresh },
        { "ResidentUI", ResidentUI },
        { "Title", SceneTitle },
        { "DebugStart", DevDebugStart },
        { "DebugMain", DevDebugMain },
        { "TestGPDownload", DevTestGPDownload },
        { "SALTMake", DevSALTMake },
        { "gbase01", DevGbase01 },
        { "gbase03", DevGbase03 },
        { "callDllTest", DevCallDllTest },
        { "FileIOTest", DevFileIOTest },
        { "TestCloud", DevTestCloud },
        { "TestTouch", DevTestTouch }, { "TestObb", DevTestObb }, { "DrawTouchInput", DevDrawTouchInput }, { "Performance", DevPerformance }, { "MobileKeyboardTester", DevMobileKeyboardTester },
        { "CampaignTest", DevCampaignTest },
        { "ToggleReflection", DevToggleReflection },
        { "MyPrefabTest", DevMyPrefabTest },
        { "LocalizationTest", DevLocalizationTest },
        { "FontReplaceTest", DevFontReplaceTest },
        { "PerformanceCounter", DevPerformanceCounter },
        { "RenderQueueChanger", DevRenderQueueChanger },
        { "MakeCaptureTexture", DevMakeCaptureTexture },
        { "SeaTextureScroll", DevSeaTextureScroll }, { "SeaStressTest1", DevSeaStressTest1 },
        { "AnimateFace", DevAnimateFace }, { "CapturedWidgetTest", DevCapturedWidgetTest },
        { "WwwTest", DevWwwTest }, { "DebugDirectChangeDebug", DevDebugDirectChangeDebug }, { "B", DevB }, { "TestTouchPlaySound", DevTestTouchPlaySound }, { "NGUIScript", DevNGUIScript },
        { "Battle", SceneBattle },
        { "Slot", SceneSlot }, { "Roulette", SceneRoulette }, { "Bingo", SceneBingo },
    };

    public static int Main(string[] args)
    {
        int frames = 600;
        var touches = new Dictionary<int, Vector2>();
        var keys = new Dictionary<int, KeyCode>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--touch" && i + 1 < args.Length)
            {
                string[] at = args[++i].Split(':');
                string[] xy = at[1].Split(',');
                touches[int.Parse(at[0])] = new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
            }
            else if (args[i] == "--drag" && i + 1 < args.Length)
            {
                // FRAME:X,Y-X2,Y2:FRAMES: held from FRAME for FRAMES frames, moving evenly from the first point to the second.
                string[] at = args[++i].Split(':');
                float[] xy = Array.ConvertAll(at[1].Split(',', '-'), float.Parse);
                int from = int.Parse(at[0]), count = int.Parse(at[2]);
                for (int k = 0; k < count; k++)
                    touches[from + k] = Vector2.Lerp(new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]), count > 1 ? k / (count - 1f) : 0f);
            }
            else if (args[i] == "--scene" && i + 1 < args.Length)
            {
                StartScene = args[++i];
            }
            else if (args[i] == "--realtime")
            {
                RealTime = true;
            }
            else if (args[i] == "--key" && i + 1 < args.Length)
            {
                string[] at = args[++i].Split(':');
                keys[int.Parse(at[0])] = (KeyCode)Enum.Parse(typeof(KeyCode), at[1]);
            }
            else
            {
                frames = int.Parse(args[i]);
            }
        }
        // With no input given, the default script: a tap in the middle of the screen once the title
        // waits for it, then the top menu's adventure logs and their new adventure.
        if (touches.Count == 0 && keys.Count == 0 && StartScene == "Startup")
        {
            touches[TitleTapFrame] = new Vector2(Screen.width / 2f, Screen.height / 2f);
            touches[TitleTapFrame + 10] = TitleAdventure;
            touches[TitleTapFrame + 20] = TitleNewGame;
        }
        return Run(frames, touches, keys);
    }

    /// <summary>The scene the program starts from.</summary>
    public static string StartScene = "Startup";

    /// <summary>Frames take real time at the game's frame rate (--realtime).</summary>
    public static bool RealTime;

    /// <summary>The frame of the default script's tap: the title screen is up and waiting by then.</summary>
    public const int TitleTapFrame = 200;

    /// <summary>Runs the program from the startup scene; 1 when an exception was thrown (out of the frame loop or logged by it).</summary>
    public static int Run(int frames, Dictionary<int, Vector2> touches, Dictionary<int, KeyCode> keys)
    {
        TextWriter errors = Console.Error;
        var counted = new ExceptionCounter(errors);
        Console.SetError(counted);
        try
        {
            int result = RunFrames(frames, touches, keys);
            if (counted.Exceptions > 0) Debug.Log("Host: " + counted.Exceptions + " exception(s) logged");
            return counted.Exceptions > 0 ? 1 : result;
        }
        finally
        {
            Console.SetError(errors);
        }
    }

    /// <summary>The engine logs an exception a behaviour throws and goes on (Debug.LogException): the host counts them, and the failed asserts (Debug.Assert).</summary>
    public sealed class ExceptionCounter : TextWriter
    {
        private readonly TextWriter m_Inner;
        public int Exceptions, Assertions;

        public ExceptionCounter(TextWriter inner) { m_Inner = inner; }

        public override Encoding Encoding { get { return m_Inner.Encoding; } }

        public override void Write(char value) { m_Inner.Write(value); }

        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("Exception: ", StringComparison.Ordinal)) Exceptions++;
            if (value != null && value.StartsWith("Error: Assertion failed", StringComparison.Ordinal)) Assertions++;
            m_Inner.WriteLine(value);
        }
    }

    private static int RunFrames(int frames, Dictionary<int, Vector2> touches, Dictionary<int, KeyCode> keys)
    {
        RegisterScenes();
        Application.LoadLevel(StartScene);

        Vector2 pointer = Vector2.zero;
        string loopMode = null;
        string view = "third person";
        for (int frame = 0; frame < frames && !Application.QuitRequested; frame++)
        {
            // A touch is down for its frame and up the next, where it was.
            bool touched = touches.TryGetValue(frame, out Vector2 at);
            if (touched) pointer = at;
            Input.FeedMouse(new Vector3(pointer.x, pointer.y, 0f), 0, touched);
            if (keys.TryGetValue(frame, out KeyCode key)) Input.FeedKey(key, true);
            if (keys.TryGetValue(frame - 1, out key) && !keys.ContainsKey(frame)) Input.FeedKey(key, false);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                EngineLoop.Step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return 1;
            }
            if (s_LogObjects != null && Time.frameCount == s_LogFieldAt) LogFieldObjects();
            string mode = LoopMode();
            if (mode != loopMode)
            {
                loopMode = mode;
                Debug.Log("Host: frame " + Time.frameCount + ", main loop mode " + mode);
            }
            string nowView = FirstPersonView();
            if (nowView != null && nowView != view)
            {
                view = nowView;
                Debug.Log("Host: frame " + Time.frameCount + ", " + view);
            }
            if (RealTime && Application.targetFrameRate > 0 && clock.ElapsedMilliseconds < 1000 / Application.targetFrameRate)
                System.Threading.Thread.Sleep(1000 / Application.targetFrameRate - (int)clock.ElapsedMilliseconds);
        }
        try
        {
            if (!Application.QuitRequested) Application.Quit();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return 1;
        }
        Debug.Log("Host: stopped at frame " + Time.frameCount + " in scene " + Application.loadedLevelName);
        // What the party holds at the end: its gold (and banked), the save's casino coins, the bag's items (item number x count), each member's
        // (units 0-3; an equipped one marked e) and the members' HP.
        CUserData user = dq_main.SaveData.UserData;
        CPartyItemData items = user.PartyItemData;
        string held = "Host: gold " + user.Money + " (bank " + user.BankMoney + "), coins " + dq_main.SaveData.CasinoData.Coin + ", bag "
            + string.Join(" ", Array.ConvertAll(Array.FindAll(items.GetItemAdrHukuro(), item => item.num > 0), item => item.item_no + "x" + item.num));
        for (int unit = 0; unit < 4; unit++)
        {
            USER_PERSON_ITEM_DATA[] own = items.GetItemAdr(unit);
            List<string> listed = new List<string>();
            for (int k = 0; k < own.Length; k++)
                if (own[k].item_no > 0) listed.Add(own[k].item_no + (items.CheckEquipListNo(unit, k) == user_param.EquipStatus.EQUIP ? "e" : ""));
            held += "; unit " + unit + ": " + string.Join(" ", listed);
        }
        held += "; hp";     // the members' HP, in the party's order
        for (int order = 0; order < user_param.CheckNowPartyExistNum(); order++)
            held += " " + user.GetHp(user.GetPartyOrder(order)) + "/" + user.GetHpMax(user.GetPartyOrder(order));
        Debug.Log(held);
        return 0;
    }

    /// <summary>A fresh engine holding the host's scenes (the tests load them the same way).</summary>
    public static void RegisterScenes()
    {
        EngineLoop.Reset();
        TownsExecutionOrder();
        TitleExecutionOrder();
        SceneRegistry.Clear();
        foreach (KeyValuePair<string, Action> scene in Scenes)
        {
            string name = scene.Key;
            Action build = scene.Value;
            SceneRegistry.Register(name, () => Load(name, build));
        }
        s_Booted = false;
    }

    private static bool s_Booted;

    /// <summary>The mode the game's main loop runs (mloop.GetNowLoopNo) once it has booted; in MAIN with the field's loop and control modes.</summary>
    public static string LoopMode()
    {
        s_Booted |= mloop.boot;
        if (!s_Booted) return null;
        string mode = mloop.GetNowLoopNo().ToString();
        // In the main mode, the field's own mode (walk, menu, battle) and who controls it (pad, event).
        if (mloop.GetNowLoopNo() == DQLOOP.MAIN)
            mode += " (" + dq_main.MainLoopMode + ", " + dq_main.GetMainCtrlMode() + ")";
        return mode;
    }

    /// <summary>
    /// The field's view as the host logs its changes once a first-person view has come (null off the field): third person,
    /// or first person with its view mode, the pad (hidden with the field's UI) and the eye camera once it stands at the hero's eyes.
    /// </summary>
    public static string FirstPersonView()
    {
        if (FieldGUIManager.Get() == null || FieldGUIManager.GUIVPad == null) return null;
        dqCScene scene = dq_main.GetActiveScene();
        if (scene == null || scene.GetControlChara() == null || scene.GetActiveCamera() == null) return null;
        if (!dq_ctrl.DqIsViewMode() && !topo_ctrl.IsTopoSubjective()) return "third person";
        Vector3 offset = scene.GetActiveCamera().GetPos() - scene.GetControlChara().GetPosition();
        return "first person (" + dq_ctrl.DqGetViewMode() + "), the pad " + (FieldGUIManager.GUIVPad.gameObject.activeSelf ? "shown" : "hidden")
            + (new Vector2(offset.x, offset.z).magnitude < 1f ? ", the eye camera at the hero's eyes" : "");
    }

    // ---- the scenes ----

    /// <summary>The startup scene: the expansion-file check and download screen.</summary>
    private static void Startup()
    {
        GameObject root = UIRoot("UI Root (Download)");
        GameObject windowObj = Obj("iDownloadWindow", root);
        GameObject tagObj = Obj("DownloadWindow", windowObj);
        GameObject commonObj = Obj("CommonWindow", tagObj);

        UIFont font = Obj("Font", root).AddComponent<UIFont>();
        var labels = new object[8];
        for (int i = 0; i < labels.Length; i++)
        {
            UILabel label = Obj("Label" + i, commonObj).AddComponent<UILabel>();
            label.font = font;
            labels[i] = label;
        }
        var tweens = new object[4];
        for (int i = 0; i < tweens.Length; i++) tweens[i] = Obj("Tween" + i, commonObj).AddComponent<TweenPosition>();
        var buttons = new object[6];
        for (int i = 0; i < buttons.Length; i++) buttons[i] = Button("Button" + i, commonObj, new Vector3(-300f + 120f * i, -200f, 0f), new Vector3(100f, 60f, 1f));
        GameObject progress = Obj("ProgressBar", commonObj);
        progress.AddComponent<UISlider>();

        Component common = Add(commonObj, "PrefabChildTag",
            ("textList", labels), ("tweenList", tweens), ("setInvokeList", buttons), ("otherGameObjectList", new object[] { progress }));
        Component windowTag = Add(tagObj, "PrefabTag",
            ("tweenList", new object[] { tagObj.AddComponent<TweenPosition>() }), ("prefabChildList", new object[] { common }));
        Component window = Add(windowObj, "iDownloadWindow", ("windowInstance", tagObj), ("windowPrefabTag", windowTag));
        Created(window);

        foreach (string name in new[] { "FontX32_KAN_Font", "FontX32_HAN_Font", "FontX32_KOR_Font" })
            Obj(name).AddComponent<UIFont>();
        Add(Obj("iDownloadUI"), "iDownloadUI", ("mDownloadWindow", window));
        Add(Obj("DebugSettings"), "DebugSettings");   // the frame rate (30) the sound streams' fades read at their start
        // The loading indicator's prefab (Resources "Common/LoadingSlime"), which the screen makes
        // as it ends: the engine's resources hold it.
        Resources.Load<GameObject>("Common/LoadingSlime");
    }

    /// <summary>The scene that starts the main loop.</summary>
    private static void DQTitle()
    {
        Add(Obj("main"), "main");
        GameObject boot = Obj("App");
        Add(boot, "App");
        Add(boot, "CameraManager");
        Add(boot, "MainLoopBoot");
        Add(boot, "QuitDialogFlow");
    }

    // ---- building a scene ----

    private static readonly List<GameObject> s_NewRoots = new List<GameObject>();

    /// <summary>Builds the scene's objects inactive, then wakes them together, as the engine wakes a loaded scene.</summary>
    private static void Load(string name, Action build)
    {
        Debug.Log("Host: scene " + name);
        s_NewRoots.Clear();
        build();
        foreach (GameObject root in s_NewRoots.ToArray()) root.SetActive(true);
    }

    private static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            s_NewRoots.Add(go);
        }
        else
        {
            go.transform.parent = parent.transform;
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>A UI root: an orthographic camera one unit to a pixel, looking at the z = 0 plane, with the NGUI event camera.</summary>
    private static GameObject UIRoot(string name)
    {
        GameObject root = Obj(name);
        GameObject camObj = Obj("Camera", root);
        camObj.transform.localPosition = new Vector3(0f, 0f, -10f);
        Camera cam = camObj.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = Screen.height / 2f;
        cam.depth = 1f;                                     // drawn (and touched) over the scene's cameras
        cam.cullingMask = 1;                                // the UI's layer (0) only: not the map's colliders (layers 22-26)
        camObj.AddComponent<UICamera>();
        return root;
    }

    private static UIButtonInvoke Button(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = position;
        go.AddComponent<BoxCollider>().size = size;
        return go.AddComponent<UIButtonInvoke>();
    }

    /// <summary>A window that the scene holds already built: it registers its labels and buttons as after its own creation.</summary>
    private static void Created(Component window)
    {
        if (window == null) return;
        window.GetType().GetMethod("PostWindowCreate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
    }

    private static Type GameType(string name)
    {
        return Type.GetType(name + ", Game");
    }

    /// <summary>Adds the game's script of that class name and sets its inspector fields.</summary>
    private static Component Add(GameObject go, string typeName, params (string field, object value)[] fields)
    {
        Type type = GameType(typeName);
        if (type == null)
        {
            Debug.LogError("Host: the scene's script " + typeName + " is not in the build");
            return null;
        }
        Component c = go.AddComponent(type);
        foreach (var f in fields) Set(c, f.field, f.value);
        return c;
    }

    /// <summary>Sets a field (or property) of a script; an object[] fills an array field of its element type.</summary>
    private static void Set(object target, string field, object value)
    {
        if (target == null) return;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            Type fieldType = t.GetField(field, all)?.FieldType ?? t.GetProperty(field, all)?.PropertyType;
            if (fieldType == null) continue;
            if (fieldType.IsArray && value is object[] items)
            {
                Array array = Array.CreateInstance(fieldType.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                value = array;
            }
            FieldInfo fi = t.GetField(field, all);
            if (fi != null) fi.SetValue(target, value);
            else t.GetProperty(field, all).SetValue(target, value);
            return;
        }
        Debug.LogError("Host: " + target.GetType().Name + " has no field " + field);
    }
}
