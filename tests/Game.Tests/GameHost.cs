using System;
using UnityEngine;

/// <summary>
/// The shared fixture: the host's scenes and the shipped data, started as README's start command
/// starts them (startup screen, title, the taps on the adventure logs and New Game) up to the field loop. A job's test
/// drives the game from there with taps and keys through EngineLoop.Step, and leaves it walking.
/// </summary>
public static class GameHost
{
    private static GameObject s_Marker;

    /// <summary>The game on the field, walking under the pad: started once, again only after another test reset the engine.</summary>
    public static void Field()
    {
        if (s_Marker && mloop.GetNowLoopNo() == DQLOOP.MAIN) return;
        Program.RegisterScenes();
        Application.LoadLevel("Startup");
        for (int frame = 0; frame < Program.TitleTapFrame; frame++) Step();
        Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Step(8);
        Tap(Program.TitleAdventure);
        Step(8);
        Tap(Program.TitleNewGame);
        for (int i = 0; i < 300 && Program.LoopMode() != "MAIN (LM_WALK, CM_PAD)"; i++) Step();
        if (Program.LoopMode() != "MAIN (LM_WALK, CM_PAD)") throw new InvalidOperationException("the start did not reach the field: " + Program.LoopMode());
        s_Marker = new GameObject("GameHost marker");
        UnityEngine.Object.DontDestroyOnLoad(s_Marker);
    }

    /// <summary>Runs frames with no input.</summary>
    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.FeedMouse(Input.mousePosition, 0, false);
            EngineLoop.Step();
            Program.LoopMode();     // notes the boot, as the host's frame loop does each frame
        }
    }

    /// <summary>A tap at a screen point (pixels, origin bottom left): down for one frame, up the next.</summary>
    public static void Tap(Vector2 at)
    {
        Input.FeedMouse(new Vector3(at.x, at.y, 0f), 0, true);
        EngineLoop.Step();
        Step();
    }

    /// <summary>A key pressed for one frame and released the next.</summary>
    public static void Key(KeyCode key)
    {
        Input.FeedKey(key, true);
        EngineLoop.Step();
        Input.FeedKey(key, false);
        Step();
    }
}
