// Stand-in for the Android device: Unity's Java bridge handle on a Java class the device holds.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
