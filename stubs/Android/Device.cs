// Stand-in for the Android device: the Java classes it holds and what they answer on this machine.
// Readings come from settings (StandIns.StandInSettings: an environment variable, else device.ini
// in the data folder): ANDROID_PACKAGE_NAME, ANDROID_VERSION_CODE, ANDROID_VERSION_NAME,
// BATTERY_LEVEL (0..1), BATTERY_STATE (0 not charging, 1 charging), DEPTH_BITS, GLES_EXTENSIONS,
// EXTERNAL_STORAGE_STATE, USE_OBB. External storage is the folder ExternalStorage in the data
// folder, and free space is that of the data folder's drive. The game's own plugins (battery,
// depth bits, free space, downloader, ObbTools, MountObbActivity, campaign) are held under any
// package; the downloader's licence check goes to StandIns.LicenseServer, which always refuses,
// and the campaign class to StandIns.CampaignServer.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;

namespace UnityEngine.AndroidDevice
{
    public static class Device
    {
        private static readonly object gate = new object();
        private static Dictionary<string, JavaClass> classes;
        private static Dictionary<string, JavaClass> pluginClasses;
        private static JavaObject activity;

        /// <summary>The downloader's last result codes (the game's GooglePlayDownloader numbers).</summary>
        public const int RESULT_OK = 0;
        public const int ERROR_NO_INTERNET_CONNECTION = 5;
        public const int ERROR_UNKNOWN = 6;

        public static bool BatteryReceiverRegistered { get; private set; }
        public static bool LvlCheckForce { get; private set; }
        public static bool ObbMounted { get; private set; }
        private static bool downloadEnded;
        private static int downloadResult = RESULT_OK;

        public static string PackageName { get { return StandInSettings.Get("ANDROID_PACKAGE_NAME", "com.example.game"); } }
        public static int VersionCode { get { return StandInSettings.GetInt("ANDROID_VERSION_CODE", 1); } }
        public static string VersionName { get { return StandInSettings.Get("ANDROID_VERSION_NAME", "1.0.0"); } }

        public static string ExternalStoragePath
        {
            get { return Path.Combine(Application.dataPath, "ExternalStorage"); }
        }

        /// <summary>The main expansion file the downloader delivers: Android/obb/&lt;package&gt;/main.&lt;version&gt;.&lt;package&gt;.obb.</summary>
        public static string MainObbPath
        {
            get
            {
                return string.Format("{0}/Android/obb/{1}/main.{2}.{1}.obb", ExternalStoragePath, PackageName, VersionCode);
            }
        }

        /// <summary>The main expansion file is there to read: the storage is mounted (EXTERNAL_STORAGE_STATE "mounted", or
        /// "mounted_ro") and holds it; removed or unmounted storage holds no file.</summary>
        public static bool MainObbPresent
        {
            get
            {
                string state = StandInSettings.Get("EXTERNAL_STORAGE_STATE", "mounted");
                return (state == "mounted" || state == "mounted_ro") && File.Exists(MainObbPath);
            }
        }

        /// <summary>The held class of that name, or null when the device has no such class.</summary>
        public static JavaClass FindClass(string name)
        {
            lock (gate)
            {
                if (classes == null)
                {
                    Build();
                }
                JavaClass found;
                if (classes.TryGetValue(name, out found))
                {
                    return found;
                }
                foreach (KeyValuePair<string, JavaClass> plugin in pluginClasses)
                {
                    if (Matches(name, plugin.Key))
                    {
                        return plugin.Value;
                    }
                }
                return null;
            }
        }

        /// <summary>"a.B" matches any name ending in ".a.B"; "a.*B" any class of a package ending in ".a" whose name ends in "B".</summary>
        private static bool Matches(string name, string key)
        {
            int star = key.IndexOf('*');
            if (star < 0)
            {
                return name.EndsWith("." + key, StringComparison.Ordinal);
            }
            int dot = name.LastIndexOf('.');
            return dot > 0
                && name.Substring(0, dot).EndsWith("." + key.Substring(0, star - 1), StringComparison.Ordinal)
                && name.Substring(dot + 1).EndsWith(key.Substring(star + 1), StringComparison.Ordinal);
        }

        private static void Add(Dictionary<string, JavaClass> table, JavaClass javaClass, string key)
        {
            table[key] = javaClass;
        }

        private static JavaObject NewObject(string className)
        {
            return new JavaObject(new JavaClass(className));
        }

        private static void Build()
        {
            classes = new Dictionary<string, JavaClass>();
            pluginClasses = new Dictionary<string, JavaClass>();

            JavaObject classObject = new JavaObject(new JavaClass("java.lang.Class")
                .Method("getName", (self, a) => "com.unity3d.player.UnityPlayerActivity"));
            JavaObject packageManager = new JavaObject(new JavaClass("android.app.ApplicationPackageManager")
                .Method("getPackageInfo", (self, a) => PackageInfo((string)a[0])));
            activity = new JavaObject(new JavaClass("com.unity3d.player.UnityPlayerActivity")
                .Method("getPackageName", (self, a) => PackageName)
                .Method("getPackageManager", (self, a) => packageManager)
                .Method("getClass", (self, a) => classObject)
                .Method("startActivity", (self, a) => StartActivity((JavaObject)a[0])));

            Add(classes, new JavaClass("com.unity3d.player.UnityPlayer").StaticField("currentActivity", activity), "com.unity3d.player.UnityPlayer");
            Add(classes, new JavaClass("android.content.pm.PackageManager").StaticField("GET_META_DATA", 0x80), "android.content.pm.PackageManager");
            Add(classes, new JavaClass("android.os.Build").StaticField("MODEL", "stand-in"), "android.os.Build");

            JavaClass file = new JavaClass("java.io.File").Method("getPath", (self, a) => self.Fields["path"]);
            Add(classes, new JavaClass("android.os.Environment")
                .Static("getExternalStorageState", a => StandInSettings.Get("EXTERNAL_STORAGE_STATE", "mounted"))
                .Static("getExternalStorageDirectory", a =>
                {
                    Directory.CreateDirectory(ExternalStoragePath);
                    JavaObject dir = new JavaObject(file);
                    dir.Fields["path"] = ExternalStoragePath;
                    return dir;
                }), "android.os.Environment");

            Add(classes, new JavaClass("android.content.Intent")
                .Constructor((self, a) =>
                {
                    JavaClass target = a.Length == 2 ? a[1] as JavaClass : null;
                    if (target == null) return false;
                    self.Fields["component"] = target.Name;
                    return true;
                })
                .Method("putExtra", (self, a) => { self.Fields["extra:" + a[0]] = a[1]; return self; }), "android.content.Intent");

            Add(classes, new JavaClass("com.unity3d.plugin.downloader.UnityDownloaderService")
                .StaticField("BASE64_PUBLIC_KEY", null)
                .StaticField("SALT", null), "com.unity3d.plugin.downloader.UnityDownloaderService");
            Add(classes, new JavaClass("com.google.android.vending.expansion.downloader.DownloaderClientMarshaller")
                .Static("setLVLCheckForce", a => { LvlCheckForce = (bool)a[0]; return null; }),
                "com.google.android.vending.expansion.downloader.DownloaderClientMarshaller");

            // The game's own plugins, held under whatever package the game names them in.
            Add(pluginClasses, new JavaClass("battery.BatteryAPIAndroid")
                .Static("Regist", a => { BatteryReceiverRegistered = true; return null; })
                .Static("UnRegist", a => { BatteryReceiverRegistered = false; return null; })
                .Static("GetBatteryStatus", a => StandInSettings.GetInt("BATTERY_STATE", 0))
                .Static("GetBatteryLevel", a => StandInSettings.GetFloat("BATTERY_LEVEL", 1.0f)), "battery.BatteryAPIAndroid");
            Add(pluginClasses, new JavaClass("depthbits.DepthBitsAPIAndroid")
                .Method("DepthBufferIs24Bits", (self, a) => StandInSettings.GetInt("DEPTH_BITS", 24) >= 24)
                .Method("GetGLESExtensions", (self, a) => StandInSettings.Get("GLES_EXTENSIONS", string.Empty)), "depthbits.DepthBitsAPIAndroid");
            // Megabytes: the game keeps the answer in an int.
            Add(pluginClasses, new JavaClass("freespace.FreeSpaceAPIAndroid")
                .Method("GetAvailableFreeSpaceAndroid", (self, a) => FreeSpaceBytes() / (1024L * 1024L)), "freespace.FreeSpaceAPIAndroid");
            Add(pluginClasses, new JavaClass("plugin.downloader.DownloaderService")
                .Static("startService", a => StartDownloaderService())
                .Static("getTotal", a => 0L)
                .Static("getProgress", a => 0L)
                .Static("isEnd", a => downloadEnded)
                .Static("getResultCode", a => downloadResult)
                .Static("IsDownload", a => MainObbPresent), "plugin.downloader.DownloaderService");
            Add(pluginClasses, new JavaClass("plugin.downloader.ObbTools")
                .Static("useObb", a => StandInSettings.GetBool("USE_OBB", false)), "plugin.downloader.ObbTools");
            Add(pluginClasses, new JavaClass("plugin.downloader.MountObbActivity"), "plugin.downloader.MountObbActivity");
            // The campaign plugin: the class named ...MarketEx in the game's plugin package.
            Add(pluginClasses, CampaignPlugin.Create("plugin.*MarketEx"), "plugin.*MarketEx");
        }

        private static JavaObject PackageInfo(string packageName)
        {
            if (packageName != PackageName)
            {
                throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + packageName);
            }
            JavaObject info = NewObject("android.content.pm.PackageInfo");
            info.Fields["packageName"] = PackageName;
            info.Fields["versionCode"] = VersionCode;
            info.Fields["versionName"] = VersionName;
            return info;
        }

        private static object StartActivity(JavaObject intent)
        {
            string component = (string)intent.Get("component");
            if (component.EndsWith(".plugin.downloader.MountObbActivity", StringComparison.Ordinal))
            {
                // Mounting makes the main expansion file's contents readable; it must be there.
                ObbMounted = MainObbPresent;
            }
            return null;
        }

        private static long FreeSpaceBytes()
        {
            string dir = Application.dataPath;
            Directory.CreateDirectory(dir);
            return new DriveInfo(Path.GetFullPath(dir)).AvailableFreeSpace;
        }

        /// <summary>
        /// Starts the expansion-file download when the main file is missing. With the licence check
        /// forced the licence server is asked first; it refuses, so the service does not start.
        /// Without it the service starts but finds no download server on this machine.
        /// </summary>
        private static bool StartDownloaderService()
        {
            if (MainObbPresent)
            {
                return false;
            }
            if (LvlCheckForce)
            {
                JavaClass service = FindClass("com.unity3d.plugin.downloader.UnityDownloaderService");
                int answer = LicenseServer.Check(PackageName, VersionCode,
                    (string)service.GetStatic("BASE64_PUBLIC_KEY"), (byte[])service.GetStatic("SALT"));
                if (!LicenseServer.IsLicensed(answer))
                {
                    downloadEnded = true;
                    downloadResult = ERROR_UNKNOWN;
                    return false;
                }
            }
            downloadEnded = true;
            downloadResult = ERROR_NO_INTERNET_CONNECTION;
            return true;
        }
    }
}
