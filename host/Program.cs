// The host example: a console program that does the Unity engine's part and no more. It registers
// what each scene holds (the scripts a scene names, by class name, as the engine's scene files do),
// loads the startup scene, feeds the touches and keys given on the command line, and runs the
// engine stand-in's frame loop until the game quits or the frame count runs out.
//
//   Host [frames] [--touch FRAME:X,Y]... [--key FRAME:KEYCODE]...
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    /// <summary>Scene name, then the objects it holds: object name and the game class on it.</summary>
    private static readonly Dictionary<string, string[][]> Scenes = new Dictionary<string, string[][]>
    {
        { "Startup", new[] { new[] { "iDownloadUI", "iDownloadUI" } } },
        { "DQTitle", new[] { new[] { "main", "main" }, new[] { "MainLoopBoot", "MainLoopBoot" } } },
        { "Refresh", new string[0][] },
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
        return Run(frames, touches, keys);
    }

    public static int Run(int frames, Dictionary<int, Vector2> touches, Dictionary<int, KeyCode> keys)
    {
        EngineLoop.Reset();
        SceneRegistry.Clear();
        foreach (KeyValuePair<string, string[][]> scene in Scenes)
        {
            string[][] objects = scene.Value;
            SceneRegistry.Register(scene.Key, () => Build(objects));
        }
        Application.LoadLevel("Startup");

        for (int frame = 0; frame < frames && !Application.QuitRequested; frame++)
        {
            Vector2 touch;
            bool touched = touches.TryGetValue(frame, out touch);
            Input.FeedMouse(new Vector3(touch.x, touch.y, 0f), 0, touched);
            KeyCode key;
            if (keys.TryGetValue(frame, out key)) Input.FeedKey(key, true);
            else if (keys.TryGetValue(frame - 1, out key)) Input.FeedKey(key, false);
            try
            {
                EngineLoop.Step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return 1;
            }
        }
        if (!Application.QuitRequested) Application.Quit();
        Debug.Log("Host: stopped at frame " + Time.frameCount + " in scene " + Application.loadedLevelName);
        return 0;
    }

    private static void Build(string[][] objects)
    {
        foreach (string[] o in objects)
        {
            Type type = Type.GetType(o[1] + ", Game");
            if (type == null)
            {
                Debug.LogError("Host: the scene's script " + o[1] + " is not in the build");
                continue;
            }
            new GameObject(o[0]).AddComponent(type);
        }
    }
}
