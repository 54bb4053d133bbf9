// The events' part of the host's scenes: what the events' own code needs in the field UI scene.
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// The accompanying NPC's flow (AccompaniedNPC) with its talk button (AccompaniedNPCButtonWindow, prefab
    /// UI/Field/AccompaniedNPCButton), beside the field controls.
    /// </summary>
    private static void FieldAccompaniedNPC(GameObject root)
    {
        GameObject obj = Obj("AccompaniedNPC", root);
        Component window = Window(obj, "AccompaniedNPCButtonWindow", "UI/Field/AccompaniedNPCButton");
        Set(window, "IgnoreRootTrs", false);    // made off screen at the right (its prefab's place), where its move in starts
        Add(obj, "AccompaniedNPC", ("currentWindow", window));
    }
}
