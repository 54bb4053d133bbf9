// The events' part of the host's scenes: what the events' own code needs in the field UI scene.
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// The accompanying NPC's flow (AccompaniedNPC) with its talk button (AccompaniedNPCButtonWindow, prefab
    /// UI/Field/AccompaniedNPCButton), beside the field controls; the button keeps its prefab's place (off the screen's right
    /// until it moves in), not the screen's middle, where it would take the balloons' taps.
    /// </summary>
    private static void FieldAccompaniedNPC(GameObject root)
    {
        GameObject obj = Obj("AccompaniedNPC", root);
        Component button = Window(obj, "AccompaniedNPCButtonWindow", "UI/Field/AccompaniedNPCButton");
        Set(button, "IgnoreRootTrs", false);
        Add(obj, "AccompaniedNPC", ("currentWindow", button));
    }
}
