using System.Collections;
using UnityEngine;

/// <summary>
/// The object of the "DQTitle" scene that starts the main loop: the title mode, or the debug start
/// that main's inspector fields ask for (a start map name), and ends the loop when the game quits.
/// </summary>
public class MainLoopBoot : MonoBehaviour
{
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
    }

    private IEnumerator Start()
    {
        bool debugStart = main.instance != null && !string.IsNullOrEmpty(main.instance.dbgStartMap);

        mloop.BootLoopNo = debugStart ? DQLOOP.MAIN : DQLOOP.TITLE;
        mloop.MainLoop_Start();
        if (debugStart)
        {
            main.instance.TestSettings();
        }
        yield return StartCoroutine(mloop.MainLoop_Update());
    }

    private void OnApplicationQuit()
    {
        mloop.MainLoop_Exit();
    }
}
