/*
 * pre_trance_normal stores a matrix; trance_normal then moves three points into that space and
 * returns the unnormalized face normal, the cross product of two edges. NullAttr is a shared
 * zeroed attribute record.
 */
using UnityEngine;

public static class collision
{
    private static Matrix4x4 preset_mtx;

    public static void pre_trance_normal(ref Matrix4x4 m)
    {
        Debug.Log("pre_trance_normal");
        preset_mtx = m;
    }

    public static void trance_normal(ref sceVu0FVECTOR p0,ref sceVu0FVECTOR p1, ref sceVu0FVECTOR p2, out sceVu0FVECTOR n)
    {
        // Until pre_trance_normal runs the matrix is all zeros, so every point becomes the origin.
        // The points are also overwritten in place.
        p0 = preset_mtx.MultiplyPoint3x4(p0);
        p1 = preset_mtx.MultiplyPoint3x4(p1);
        p2 = preset_mtx.MultiplyPoint3x4(p2);
        n = Vector3.Cross(p1 - p0, p2 - p0);
    }

    public static CollisionAttrData NullAttr = new CollisionAttrData();
    static collision()
    {
        NullAttr.SetZero();
        NullAttr.name = "NullAttr";
    }
}
