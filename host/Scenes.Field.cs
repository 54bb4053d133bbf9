// The field's part of the host's scenes: what the field's own code needs in the scenes others build.
using UnityEngine;

public static partial class Program
{
    /// <summary>The virtual pad takes touches through its collider, at the screen's lower left (centre 150,150, 240 pixels wide).</summary>
    private static void FieldPad(GameObject pad)
    {
        pad.transform.localPosition = new Vector3(150f - Screen.width / 2f, 150f - Screen.height / 2f, 0f);
        pad.AddComponent<BoxCollider>().size = new Vector3(240f, 240f, 1f);
    }
}
