/*
 * Reads available free space from a Java helper. InitFreeSpaceAPI caches the current activity
 * once, returning 0 and then 1 on later calls. GetAvailableFreeSpace builds a new helper and casts
 * its long result to int.
 */
using UnityEngine;

public class FreeSpaceAPI
{
    private static AndroidJavaObject activity;

    public static int InitFreeSpaceAPI()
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

    public static int GetAvailableFreeSpace()
    {
        AndroidJavaObject FreeSpaceAPIclass = new AndroidJavaObject("com.lanritix.android_googleplay.dq8j.freespace.FreeSpaceAPIAndroid");

        return (int)FreeSpaceAPIclass.Call<long>("GetAvailableFreeSpaceAndroid");
    }
}
