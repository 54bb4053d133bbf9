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

    /// <summary>
    /// The balloons over what the hero can act on: the four balloon forms BalloonManager copies for each slot (talk,
    /// talk active, other, other active: TalkBalloonWindow, prefab UI/Field/TalkBalloon, its tap to the balloons' control)
    /// and the control (TalkBalloonControl, the forms as its base windows), returned for the field UI manager.
    /// </summary>
    private static object[] FieldBalloons(GameObject balloons, out Component control)
    {
        GameObject controlObj = Obj("TalkBalloonControl", balloons.transform.parent.gameObject);
        control = controlObj.AddComponent(GameType("TalkBalloonControl"));
        var forms = new object[4];
        for (int i = 0; i < forms.Length; i++)
        {
            GameObject go = Obj("Balloon" + i, balloons);
            forms[i] = Add(go, "TalkBalloonWindow", ("windowPrefabFilename", "UI/Field/TalkBalloon"), ("linkParentPoint", go), ("invokeInf", Invokes((control, null))));
        }
        Set(control, "targetObjectTalkActive", forms[0]);
        Set(control, "targetObjectTalkNormal", forms[1]);
        Set(control, "targetObjectOther", forms[2]);
        Set(control, "targetObjectOtherActive", forms[3]);
        for (int i = 0; i < forms.Length; i++) forms[i] = ((Component)forms[i]).gameObject;
        return forms;
    }
}
