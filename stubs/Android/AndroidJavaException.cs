// Stand-in for the Android device: Unity's Java bridge reports a Java exception (a class or
// method the device does not have) by throwing this.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}
