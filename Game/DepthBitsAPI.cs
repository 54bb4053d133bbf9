/*
 * Queries depth-buffer and GLES extension details from a Java helper. InitDepthBitsAPI caches the
 * current activity on its first call, returning 0, and returns 1 after that. Each query builds a
 * fresh helper instance and calls an instance method on it without using the cached activity.
 */
using UnityEngine;

public class DepthBitsAPI
{
    private static AndroidJavaObject activity;

    public static int InitDepthBitsAPI()
    {
        int ret = 1;
        if (activity == null)
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (javaClass != null)
            {
                activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            ret = 0;
        }
        return ret;
    }

    public static bool DepthBufferIs24Bits()
    {
        AndroidJavaObject DepthBitsAPIclass = new AndroidJavaObject("com.lanritix.android_googleplay.dq8j.depthbits.DepthBitsAPIAndroid");

        return DepthBitsAPIclass.Call<bool>("DepthBufferIs24Bits");
    }

    public static string GetGLESExtensions()
    {
        AndroidJavaObject DepthBitsAPIclass = new AndroidJavaObject("com.lanritix.android_googleplay.dq8j.depthbits.DepthBitsAPIAndroid");

        return DepthBitsAPIclass.Call<string>("GetGLESExtensions");
    }
}
