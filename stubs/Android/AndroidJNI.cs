// Stand-in for the Android device: Unity's raw JNI calls. No Java exception is ever pending here.
using System;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }

        public static void ExceptionDescribe() { }

        public static void ExceptionClear() { }
    }
}
