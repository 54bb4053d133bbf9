/*
 * Draws a GUI label whose text is scaled about the rect's top-left corner.
 */
using UnityEngine;

public static class UnityGUITools
{
    public static void LabelWithScale(Rect position, Vector3 scale, string text)
    {
        LabelWithScale(position,scale,text,null);
    }
    public static void LabelWithScale(Rect position, Vector3 scale, string text,GUIStyle style)
    {
        Matrix4x4 oldMatrix = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(new Vector3(position.x,position.y,0), Quaternion.identity, scale);
		// GUI.matrix scales the rect, so its size is divided by the scale to keep the drawn area
		// the same, e.g. width 200 at scale 2 gives 100. The old matrix is restored afterwards.
		Rect adjptRect = new Rect( 0, 0, position.width / scale.x, position.height / scale.y );
		if(style == null){
        	GUI.Label( adjptRect, text );
		}
		else{
			GUI.Label( adjptRect, text ,style);
		}
        GUI.matrix = oldMatrix;
    }
}
