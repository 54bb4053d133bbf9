/*
 * Wraps the Android expansion-file download flow behind static calls. The static constructor hands
 * the downloader service its key and salt when the Android Build class resolves.
 * InitRuntimeAttributes lazily caches the package name and version code that GetExpansionFilePath,
 * GetMainOBBPath and GetPatchOBBPath build file names from. CheckLicense or NoCheckLicense sets
 * the license-check flag and starts the downloader service. GetTotal, GetProgress, IsEnd and
 * GetResultCode then poll that service's static state, and the integer constants give names to
 * result codes.
 */
using System;
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
    /// <summary>
    /// Compared against Android's external storage state string. Any other state makes
    /// GetExpansionFilePath return null.
    /// </summary>
    private const string MountedStorage = "mounted";

    public static readonly int RESULT_OK = 0;
    public static readonly int ERROR_NO_DOWNLOAD_SERVICE_PERMISSION = 1;
    public static readonly int ERROR_NO_WRITABLE_EXTERNAL_MEDIA = 2;
    public static readonly int ERROR_INSUFFICIENT_SPACE = 3;
    public static readonly int ERROR_CANCELED = 4;
    public static readonly int ERROR_NO_INTERNET_CONNECTION = 5;
    public static readonly int ERROR_UNKNOWN = 6;
    // Results the download screen tells apart that the codes above have no counterpart for.
    public static readonly int RESULT_SDCARD_NOT_KNOWABLE = 7;
    public static readonly int RESULT_MAIN_SPACE_SHORT = 8;

    /// <summary>
    /// Created on the first isPlatformSupported call and reused after that.
    /// </summary>
    private static AndroidJavaClass mBuild;
    private static AndroidJavaClass mEnvironment;
    private static AndroidJavaObject mActivity;
    /// <summary>
    /// Both are filled by InitRuntimeAttributes. mVersionCode stays 0 until then, which is how that
    /// method knows it still has to load.
    /// </summary>
    private static string mPackageName;
    private static int mVersionCode;

    static GooglePlayDownloader()
    {
        // mEnvironment is set only in this branch, so GetExpansionFilePath depends on the Build
        // class having resolved when this class was first touched.
        if (isPlatformSupported())
        {
            mEnvironment = new AndroidJavaClass("android.os.Environment");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.plugin.downloader.UnityDownloaderService"))
            {
                // Static constructors run before the first member use, so these service fields are
                // written before any service start from this class.
                jc.SetStatic("BASE64_PUBLIC_KEY", "YOUR_BASE64_PUBLIC_KEY");
                jc.SetStatic<byte[]>("SALT", new byte[]{0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            }
        }
    }

    public static bool isPlatformSupported()
    {
        if (null == mBuild)
        {
            mBuild = new AndroidJavaClass("android.os.Build");
        }
        // A zero raw class pointer means the Java class could not be resolved, which counts as
        // unsupported.
        return mBuild.GetRawClass() != IntPtr.Zero;
    }

    private static void InitRuntimeAttributes()
    {
        // Zero marks "not loaded". After the first successful load, later calls return here at
        // once. A package whose versionCode is 0 would be queried again on every call.
        if (mVersionCode != 0)
        {
            return;
        }

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            var context = jc.GetStatic<AndroidJavaObject>("currentActivity");
            mPackageName = context.Call<string>("getPackageName");
            var pm = context.Call<AndroidJavaObject>("getPackageManager");
            // Flags 0 asks for the basic package info, which already carries versionCode.
            var jo = pm.Call<AndroidJavaObject>("getPackageInfo", mPackageName, 0);
            mVersionCode = jo.Get<int>("versionCode");
        }
    }

    public static string GetExpansionFilePath()
    {
        InitRuntimeAttributes();
        string path;
        if (mEnvironment.CallStatic<string>("getExternalStorageState") != MountedStorage)
        {
            // No External storage available
            return null;
        }

        using (AndroidJavaObject ed = mEnvironment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
        {
            String externalStorage = ed.Call<string>("getPath");
            // For example, storage path /sdcard and package com.example.app give
            // /sdcard/Android/obb/com.example.app.
            path = String.Format("{0}/{1}/{2}", externalStorage, "Android/obb", mPackageName);
        }
        return path;
    }

    public static string GetMainOBBPath(string filePath)
    {
        InitRuntimeAttributes();
        if (filePath == null)
        {
            return null;
        }

        // For example, version 12 and package com.example.app give
        // <dir>/main.12.com.example.app.obb. A null dir and an absent file both yield null, so
        // callers cannot tell them apart.
        string fileName = String.Format("{0}/main.{1}.{2}.obb", filePath, mVersionCode, mPackageName);
        if (!File.Exists(fileName))
        {
            return null;
        }

        return fileName;
    }

    public static string GetPatchOBBPath(string filePath)
    {
        InitRuntimeAttributes();
        if (filePath == null)
        {
            return null;
        }

        // Same naming as the main file, but with the patch prefix.
        string fileName = String.Format("{0}/patch.{1}.{2}.obb", filePath, mVersionCode, mPackageName);
        if (!File.Exists(fileName))
        {
            return null;
        }

        return fileName;
    }

    public static bool CheckLicense()
    {
        bool started = false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.android.vending.expansion.downloader.DownloaderClientMarshaller"))
        {
            // Set before the service start below.
            jc.CallStatic("setLVLCheckForce", true);
        }

        using (var player_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = player_class.GetStatic<AndroidJavaObject>("currentActivity");
            var intent = new AndroidJavaObject("android.content.Intent",
            activity, new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"));
            // The extra carries the activity's Java class name under the key unityplayer.Activity.
            intent.Call<AndroidJavaObject>("putExtra", "unityplayer.Activity", activity.Call<AndroidJavaObject>("getClass").Call<string>("getName"));

            using (var modError_class = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
            {
                started = modError_class.CallStatic<bool>("startService", activity, intent);
            }
            // A pending Java exception is logged and cleared, so later JNI calls are not made
            // while it is still pending.
            if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
            {
                Debug.LogError("Exception occurred while attempting to start DownloaderActivity - is the AndroidManifest.xml incorrect?");
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
            }
        }
        return started;
    }

    public static bool NoCheckLicense()
    {
        bool started = false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.google.android.vending.expansion.downloader.DownloaderClientMarshaller"))
        {
            // The only difference from CheckLicense is here: the license check is not forced.
            jc.CallStatic("setLVLCheckForce", false);
        }

        using (var player_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = player_class.GetStatic<AndroidJavaObject>("currentActivity");
            var intent = new AndroidJavaObject("android.content.Intent",
            activity, new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"));
            intent.Call<AndroidJavaObject>("putExtra", "unityplayer.Activity", activity.Call<AndroidJavaObject>("getClass").Call<string>("getName"));

            using (var modError_class = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
            {
                started = modError_class.CallStatic<bool>("startService", activity, intent);
            }
            if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
            {
                Debug.LogError("Exception occurred while attempting to start DownloaderActivity - is the AndroidManifest.xml incorrect?");
                AndroidJNI.ExceptionDescribe();
                AndroidJNI.ExceptionClear();
            }
        }
        return started;
    }

    public static bool IsSupportedOS()
    {
        using (var player_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = player_class.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (var useObb_class = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.ObbTools"))
                {
                    // True needs both the helper's useObb answer for this activity and an exact
                    // match with one fixed package name. If either fails, the result is false.
                    if (!useObb_class.CallStatic<bool>("useObb", activity))
                    {
                        return false;
                    }
                }
                String packageName = activity.Call<string>("getPackageName");
                if (!String.Equals(packageName, "com.lanritix.android_googleplay.dq8j"))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static bool GetObb()
    {
        // True when Application.dataPath contains .obb anywhere in it.
        string packageName = Application.dataPath;
        return (packageName.IndexOf(".obb") >= 0);
    }

    /// <summary>
    /// GetTotal, GetProgress, IsEnd and GetResultCode each read one static value from the
    /// downloader service per call, so callers poll them.
    /// </summary>
    public static long GetTotal()
    {
        long ret = 0;
        using (var service = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
        {
            ret = service.CallStatic<long>("getTotal");
        }
        return ret;
    }

    public static long GetProgress()
    {
        long ret = 0;
        using (var service = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
        {
            ret = service.CallStatic<long>("getProgress");
        }
        return ret;
    }

    public static bool IsEnd()
    {
        bool ret = false;
        using (var service = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
        {
            ret = service.CallStatic<bool>("isEnd");
        }
        return ret;
    }

    public static int GetResultCode()
    {
        // RESULT_OK is only a starting value; the service's code replaces it.
        int ret = RESULT_OK;
        using (var service = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
        {
            ret = service.CallStatic<int>("getResultCode");
        }
        return ret;
    }

    /// <summary>
    /// Starts MountObbActivity and returns at once; no result comes back to the caller.
    /// </summary>
    public static void IsMountObb()
    {
        using (var player_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = player_class.GetStatic<AndroidJavaObject>("currentActivity");
            var intent = new AndroidJavaObject("android.content.Intent",
                activity, new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.MountObbActivity"));
            activity.Call("startActivity", intent);
        }
    }

    public static bool IsDownload()
    {
        bool ret = false;
        using (var service = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.plugin.downloader.DownloaderService"))
        using (var player_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = player_class.GetStatic<AndroidJavaObject>("currentActivity");
            // The service's static IsDownload receives the current activity, and its answer is
            // returned as is.
            ret = service.CallStatic<bool>("IsDownload", activity);
        }
        return ret;
    }

}
