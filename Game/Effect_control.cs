/*
 * Holds a three-channel colour filter with multiply, add and clamp limits per channel, and maps
 * effect setting text to geff.RND values. Unrecognised text gives NONE.
 */
using UnityEngine;

public class ColorFilterInfo : CppClass
{
    public float[] MulCol = new float[3];		// 乗算色 0.0f〜1.0f
    public float[] AddCol = new float[3];		// 加算色 -1.0f〜+1.0f
    public float[] LimitMin = new float[3];		// 最小制限値 0.0f〜1.0f
    public float[] LimitMax = new float[3];		// 最大制限値 0.0f〜1.0f

    public ColorFilterInfo()
    {
        DefaultParam();
    }

    //デフォルト値の設定
    public void DefaultParam()
    {
        // The defaults give an identity filter: multiply by 1, add 0 and clamp to the full 0 to 1
        // range.
        for (int i = 0; i < 3; ++i)
        {
            MulCol[i] = 1.0f;
            AddCol[i] = 0.0f;
            LimitMin[i] = 0.0f;
            LimitMax[i] = 1.0f;
        }
    }

    public void CopyFrom(ColorFilterInfo src)
    {
        // Values are copied element by element into this instance's own arrays, so the two filters
        // share no arrays afterwards.
        for (int i = 0; i < 3; ++i)
        {
            MulCol[i] = src.MulCol[i];
            AddCol[i] = src.AddCol[i];
            LimitMin[i] = src.LimitMin[i];
            LimitMax[i] = src.LimitMax[i];
        }
    }
}

public static class eff_ctrl
{
    public static geff.RND GetRandType(string t)
    {
        // Empty text and any text other than the two names gives NONE.
        if (t == string.Empty) return geff.RND.NONE;
        if (Conversion.strcmp(t, "uni") == 0) return geff.RND.UNI;
        if (Conversion.strcmp(t, "nor") == 0) return geff.RND.NORM;

        return geff.RND.NONE;
    }

    public static geff.RND GetSyncType(string t)
    {
        if (t == null) return geff.RND.NONE;
        // The sync names reuse UNI for all three axes equal and NORM for x=y; null or any other
        // text gives NONE.
        if (Conversion.stricmp(t, "x=y=z") == 0) return geff.RND.UNI;
        if (Conversion.stricmp(t, "x=y") == 0) return geff.RND.NORM;
        if (Conversion.stricmp(t, "x=z") == 0) return geff.RND.SYNC_XZ;
        if (Conversion.stricmp(t, "y=z") == 0) return geff.RND.SYNC_YZ;

        return geff.RND.NONE;
    }
}
