using System.Collections;
using UnityEngine;

/// <summary>
/// The object of the "DQTitle" scene that starts the main loop: the title mode, or the debug start
/// that main's inspector fields ask for (a start map name), and ends the loop when the game quits.
/// </summary>
public class MainLoopBoot : MonoBehaviour
{
    /// <summary>The mode the loop starts in without a debug start map (the debug scene: DBG_MENU).</summary>
    public DQLOOP bootLoopNo = DQLOOP.TITLE;

    private void Awake()
    {
        // The title mode reloads "DQTitle": the boot object already running the loop stays across
        // loads, the copy the reload brings leaves.
        if (Object.FindObjectsOfType(typeof(MainLoopBoot)).Length > 1)
        {
            Object.Destroy(gameObject);
            enabled = false;
            return;
        }
        Object.DontDestroyOnLoad(gameObject);
        // The application object is this one: the camera manager beside it, sounds placed under it.
        App.cameraManager = GetComponent<CameraManager>();
        App.soundPlace = gameObject;
        ImageEffectManager.Create(transform);
    }

    private IEnumerator Start()
    {
        bool debugStart = main.instance != null && !string.IsNullOrEmpty(main.instance.dbgStartMap);

        // The modules' statics that are made at boot (and again on a soft reset).
        dq_menu.StaticInit();
        dq_mainchara.StaticInit();
        dq_church.StaticInit();

        GameDeltaFrame.Init();
        mloop.BootLoopNo = debugStart ? DQLOOP.MAIN : bootLoopNo;
        mloop.MainLoop_Start();
        if (debugStart || bootLoopNo == DQLOOP.DBG_MENU)
        {
            if (debugStart)
            {
                DebugSetting.AppSettings();
                main.instance.TestSettings();
            }
            // What the title would have set up before the main mode or the debug menu (a command menu):
            // the cameras, the frame rate, the scene's read buffer, the base data, the menus, the resident UI; for the main mode
            // then its own scene ("Refresh").
            App.cameraManager.Init(true);
            mglib.mgGetDrawManager().SetFrameRate60(App.FrameRate60);
            foreach (CameraID id in new[] { CameraID.MAIN, CameraID.EVENT })
            {
                CCameraControl camera = new CCameraControl();   // the scene's cameras, as the title makes them
                mloop.GetMainScene().AssignCamera(id, camera, null);
                camera.ControlOn();
            }
            mloop.GetMainScene().SetActiveCamera(CameraID.MAIN);
            mgCStack stack = new mgCStack();
            stack.SetBuffer(new BytePtr(new byte[65536 * 16]), 65536);
            mloop.GetMainScene().SetReadStack(new BytePtr(new byte[200000 * 16]), 199936);   // the scene's read buffer, as the title sets it
            dq_main.LoadBaseDataFile2(mloop.GetMainScene(), mloop.GetMainScene().GetReadBufferEasy(), stack, BASEDATA.TITLE);
            dq_menu.GetCmdArgInfo().Initialize();
            dq_menu.DQCommandLoad(stack, (int)DQ_TEXTURE2D.MENU, DQMES_BANK.CMD_MENU, DQ_PALETTE2D.MENU);
            IEnumerator it = App.LoadResidentUI();
            while (it.MoveNext()) { yield return null; }
        }
        if (debugStart)
        {
            App.LoadLevel("Refresh");
            yield return null;
        }
        yield return StartCoroutine(mloop.MainLoop_Update());
    }

    /// <summary>Once a frame, before the main loop's step: the frame's time against 30 fps, the play time, the loads.</summary>
    private void Update()
    {
        GameDeltaFrame.Step();
        mloop.VSyncCallBack();
        if (UnityMain.instance != null)
        {
            App.unityMain.LoadUpdate();     // the maps and characters being loaded
        }
    }

    /// <summary>After the main loop's step: the maps and characters follow the game's state.</summary>
    private void LateUpdate()
    {
        if (UnityMain.instance != null)
        {
            App.unityMain.PostUpdate();
            App.unityMain.mapManager.OnLateUpdate();
        }
    }

    private void OnApplicationQuit()
    {
        mloop.MainLoop_Exit();
    }
}
