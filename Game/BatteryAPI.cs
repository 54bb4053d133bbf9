/*
 * Bridges battery readings from a Java helper class into Unity. InitBatteryAPI caches the current
 * activity and registers it with the helper, and TermBatteryAPI unregisters it and forgets it.
 * GetBatteryInfo reads the status and the level through static helper calls into one shared
 * struct.
 */
using UnityEngine;

/// <summary>
/// Pairs a charge level with an integer state code, as read from the helper's GetBatteryLevel and
/// GetBatteryStatus.
/// </summary>
public struct BatteryInfo
{
    public float level;
    public int state;

    public BatteryInfo(float lvl, int stat)
    {
        level = lvl;
        state = stat;
    }
}

public class BatteryAPI
{
    public static int flagX = 0;

	public BatteryAPI()
	{
	}

    private static readonly BatteryInfo defaultInfo = new BatteryInfo(1.0f, 0);
    private static BatteryInfo androidInfo = new BatteryInfo();
    private static AndroidJavaObject activity = null;

    public static void HelloW()
    {
    }

    public static int InitBatteryAPI()
    {
        int ret = 1;
        // Returns 0 only when no activity was cached yet; repeat calls return 1 without
        // registering again. Registration is skipped when currentActivity is null.
        if (activity == null)
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (javaClass != null)
            {
                activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (activity != null)
                {
                    AndroidJavaClass BatteryAPIclass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.battery.BatteryAPIAndroid");
                    BatteryAPIclass.CallStatic("Regist", activity);
                }
            }
            ret = 0;
        }
        return ret;
    }
    public static int TermBatteryAPI()
    {
        int ret = 1;
        if (activity != null)
        {
            AndroidJavaClass BatteryAPIclass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.battery.BatteryAPIAndroid");
            BatteryAPIclass.CallStatic("UnRegist", activity);
            // Clearing the cache lets a later InitBatteryAPI register again.
            activity = null;
            ret = 0;
        }
        return ret;
    }
    public static int GetBatteryStatus()
    {
        return 0;
    }
    public static BatteryInfo GetBatteryInfo()
    {
        // Does not use the cached activity. The returned struct is a copy of the shared field.
        AndroidJavaClass BatteryAPIclass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.battery.BatteryAPIAndroid");
        androidInfo.state = BatteryAPIclass.CallStatic<int>("GetBatteryStatus");
        androidInfo.level = BatteryAPIclass.CallStatic<float>("GetBatteryLevel");
        return androidInfo;
    }

}
