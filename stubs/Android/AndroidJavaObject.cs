// Stand-in for the Android device: Unity's Java bridge object. This machine holds no Java
// classes yet, so every call behaves as on a device without the named class.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) { }

        public T Call<T>(string methodName, params object[] args) { return default(T); }

        public void CallStatic(string methodName, params object[] args) { }

        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }

        public T Get<T>(string fieldName) { return default(T); }

        public T GetStatic<T>(string fieldName) { return default(T); }

        public void SetStatic<T>(string fieldName, T value) { }

        public IntPtr GetRawObject() { return IntPtr.Zero; }

        public IntPtr GetRawClass() { return IntPtr.Zero; }

        public void Dispose() { }
    }
}
