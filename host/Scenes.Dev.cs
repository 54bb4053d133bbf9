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

    /// <summary>The debug scene: the main loop boots into the debug menu.</summary>
    private static void DevDebugMain()
    {
        Add(Obj("main"), "main");
        GameObject boot = Obj("App");
        Add(boot, "App");
        Add(boot, "CameraManager");
        Add(boot, "MainLoopBoot", ("bootLoopNo", DQLOOP.DBG_MENU));
    }
}
