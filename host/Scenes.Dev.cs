// The developer scenes: started from the host by name (--scene NAME), each holding the objects its
// scripts look up, as the developers' scenes would.
using UnityEngine;

public static partial class Program
{
    /// <summary>The start scene with main's debug start map set: the main loop starts on that map's field.</summary>
    private static void DevDebugStart()
    {
        Add(Obj("main"), "main", ("dbgStartMap", "e01"), ("dbgOldMap", "e01"));
        GameObject boot = Obj("App");
        Add(boot, "App");
        Add(boot, "CameraManager");
        Add(boot, "MainLoopBoot");
    }

    /// <summary>The developers' downloader scene: once the expansion files are there (or none are used) it loads the debug scene.</summary>
    private static void DevTestGPDownload() { Add(Obj("TestGPDownload"), "TestGPDownload"); }

    /// <summary>The debug scene: the main loop boots into the debug menu.</summary>
    private static void DevDebugMain()
    {
        Add(Obj("main"), "main");
        GameObject boot = Obj("App");
        Add(boot, "App");
        Add(boot, "CameraManager");
        Add(boot, "MainLoopBoot", ("bootLoopNo", DQLOOP.DBG_MENU));
    }

    // ---- the developers' test scenes: one object with the script, and what its code looks up ----

    private static void DevSALTMake() { Add(Obj("SALTMake"), "SALTMake"); }

    private static void DevGbase01() { Add(Obj("gbase01"), "gbase01"); }

    private static void DevGbase03() { Add(Obj("gbase03"), "gbase03"); }

    private static void DevCallDllTest() { Add(Obj("callDllTest"), "callDllTest"); }

    private static void DevFileIOTest() { Add(Obj("FileIOTest"), "FileIOTest"); }

    private static void DevTestCloud() { Add(Obj("TestCloud"), "TestCloud"); }

    private static void DevTestTouch() { Add(Obj("TestTouch"), "TestTouch"); }

    private static void DevTestObb() { Add(Obj("TestObb"), "TestObb"); }

    private static void DevDrawTouchInput() { Add(Obj("DrawTouchInput"), "DrawTouchInput"); }

    private static void DevPerformance() { Add(Obj("Performance"), "Performance"); }

    /// <summary>The keyboard's text goes into the panel's labels Result (done) and Typing (while typed).</summary>
    private static void DevMobileKeyboardTester()
    {
        GameObject panel = DevPanel();
        Add(Obj("MobileKeyboardTester"), "MobileKeyboardTester", ("Result", Obj("Result", panel).AddComponent<UILabel>()), ("Typing", Obj("Typing", panel).AddComponent<UILabel>()));
    }

    /// <summary>The campaign test: its title text ("TestTitle") and the campaign library's wrapper beside the script.</summary>
    private static void DevCampaignTest()
    {
        Obj("TestTitle").AddComponent<GUIText>().text = "CampaignTest";
        GameObject test = Obj("CampaignTest");
        Add(test, "CampaignWrapper");
        Add(test, "CampaignTest");
    }

    /// <summary>A tap shows or hides the mirror's renderer.</summary>
    private static void DevToggleReflection()
    {
        Obj("Mirror").AddComponent<MeshRenderer>();
        Add(Obj("ToggleReflection"), "ToggleReflection");
    }

    /// <summary>The script makes a copy of its prefab.</summary>
    private static void DevMyPrefabTest()
    {
        GameObject test = Obj("MyPrefabTest");
        Add(test, "MyPrefabTest", ("m_prefab", Obj("Prefab", test, false)));
    }

    /// <summary>The NGUI board "UI Root (2D)/Camera/Anchor/Panel" the language and font tests look in.</summary>
    private static GameObject DevPanel()
    {
        GameObject root = UIRoot("UI Root (2D)");
        return Obj("Panel", Obj("Anchor", root.transform.Find("Camera").gameObject));
    }

    /// <summary>The button switches Localization to its next language (the tables under data/Resources/Dev/Localization).</summary>
    private static void DevLocalizationTest()
    {
        Button("Button", DevPanel(), Vector3.zero, new Vector3(200f, 60f, 1f));
        Localization localization = Obj("Localization").AddComponent<Localization>();
        localization.languages = new[] { Resources.Load<TextAsset>("Dev/Localization/English"), Resources.Load<TextAsset>("Dev/Localization/Japanese") };
        localization.currentLanguage = "English";
        Add(Obj("LocalizationTest"), "LocalizationTest");
    }

    /// <summary>The right button switches the label's font to the replacement and back.</summary>
    private static void DevFontReplaceTest()
    {
        UILabel label = Obj("Label", DevPanel()).AddComponent<UILabel>();
        label.font = Obj("Font").AddComponent<UIFont>();
        Add(Obj("FontReplaceTest"), "FontReplaceTest", ("_replaceFont", Obj("ReplaceFont").AddComponent<UIFont>()));
    }

    /// <summary>The frame-rate and memory counter writes into its GUIText.</summary>
    private static void DevPerformanceCounter()
    {
        GameObject counter = Obj("PerformanceCounter");
        counter.AddComponent<GUIText>();
        Add(counter, "PerformanceCounter");
    }

    /// <summary>Each setting's material takes its render queue.</summary>
    private static void DevRenderQueueChanger()
    {
        Add(Obj("RenderQueueChanger"), "RenderQueueChanger", ("queueSettings", new object[] {
            new RenderQueueChanger.Setting { material = new Material(Shader.Find("Diffuse")), queue = 3100 } }));
    }

    /// <summary>The capture copies the main camera (the scene's, tagged MainCamera) onto the background's renderer.</summary>
    private static void DevMakeCaptureTexture()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Add(Obj("MakeCaptureTexture"), "MakeCaptureTexture", ("bgRenderer", Obj("Background").AddComponent<MeshRenderer>()));
    }

    /// <summary>A material of the scene's (its instance is named "NAME (Instance)"), with its texture.</summary>
    private static Material DevMaterial(string name, Texture texture = null)
    {
        Material m = new Material(Shader.Find("Diffuse")) { name = name };
        if (texture != null) m.mainTexture = texture;
        return m;
    }

    /// <summary>The sea: its renderer's materials noIcon (its texture painted anew) and SeaTextureScroll (the painting pass); a tap stops or goes on.</summary>
    private static GameObject DevSea(string name)
    {
        GameObject sea = Obj(name);
        Obj("Sea", sea).AddComponent<MeshRenderer>().sharedMaterials = new[] { DevMaterial("noIcon", new Texture2D(64, 64)), DevMaterial("SeaTextureScroll") };
        return sea;
    }

    private static void DevSeaTextureScroll() { Add(DevSea("SeaTextureScroll"), "SeaTextureScroll"); }

    private static void DevSeaStressTest1() { Add(DevSea("SeaStressTest1"), "SeaStressTest1"); }

    /// <summary>The face: its renderer's material Polygon (a 128 x 128 texture) takes the eyes and mouth of Resources/face_animation.</summary>
    private static void DevAnimateFace()
    {
        GameObject face = Obj("AnimateFace");
        Obj("Face", face).AddComponent<MeshRenderer>().sharedMaterials = new[] { DevMaterial("Polygon", new Texture2D(128, 128)) };
        Add(face, "AnimateFace");
    }

    /// <summary>The main camera (with a cube and a sphere) is rendered once into the panel's CapturedTexture.</summary>
    private static void DevCapturedWidgetTest()
    {
        GameObject cam = Obj("Main Camera", Obj("GameObject"));
        cam.AddComponent<Camera>();
        Obj("Cube", cam).AddComponent<MeshRenderer>().sharedMaterials = new[] { DevMaterial("Cube") };
        Obj("Sphere", cam).AddComponent<MeshRenderer>().sharedMaterials = new[] { DevMaterial("Sphere") };
        Obj("CapturedTexture", Obj("Panel")).AddComponent<UITexture>().material = DevMaterial("CapturedTexture");
        Add(Obj("CapturedWidgetTest"), "CapturedWidgetTest");
    }

    /// <summary>The packaged-file test: it reads Data/event/text/vtalk_2.pac (an empty pack) through WWW and shows its size.</summary>
    private static void DevWwwTest() { Add(Obj("WwwTest"), "WwwTest"); }

    /// <summary>A map (its MapSource) and the script: a right click drops the map and adds scene "B".</summary>
    private static void DevDebugDirectChangeDebug()
    {
        Add(Obj("map"), "MapSource");
        Add(Obj("DebugDirectChangeDebug"), "DebugDirectChangeDebug");
    }

    /// <summary>Scene "B": the other map, its MapSource.</summary>
    private static void DevB() { Add(Obj("B"), "MapSource"); }

    private static void DevTestTouchPlaySound() { Add(Obj("TestTouchPlaySound"), "TestTouchPlaySound"); }

    /// <summary>The NGUI script runner's holder: it steps its runner each frame.</summary>
    private static void DevNGUIScript() { Add(Obj("NGUIScript"), "NGUIScript"); }
}
