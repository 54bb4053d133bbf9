// Stand-in for the Android device: Unity's Java bridge object. The device (AndroidDevice) holds
// the Java classes the game names; a class, method or field it does not hold throws
// AndroidJavaException, as on a device without it.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine.AndroidDevice;

namespace UnityEngine
{
    /// <summary>
    /// Calls and fields go to the device's JavaClass and JavaObject tables in C# instead of through
    /// JNI, so a missing class, method or field throws AndroidJavaException at once.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private static long lastHandle;

        protected readonly string className;
        internal JavaClass javaClass;
        internal JavaObject javaObject;
        private IntPtr handle;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            javaObject = javaClass.New(Unwrap(args));
        }

        /// <summary>A handle on a class only (AndroidJavaClass); no instance is made.</summary>
        protected AndroidJavaObject(string className)
        {
            this.className = className.Replace('/', '.');
            javaClass = Device.FindClass(this.className);
            if (javaClass == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + this.className);
            }
            handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        internal AndroidJavaObject(JavaObject obj)
        {
            className = obj.Class.Name;
            javaClass = obj.Class;
            javaObject = obj;
            handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        public void Call(string methodName, params object[] args)
        {
            Instance().Call(methodName, Unwrap(args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Instance().Call(methodName, Unwrap(args)));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            javaClass.CallStatic(methodName, Unwrap(args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(javaClass.CallStatic(methodName, Unwrap(args)));
        }

        public T Get<T>(string fieldName)
        {
            return Convert<T>(Instance().Get(fieldName));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Convert<T>(javaClass.GetStatic(fieldName));
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            javaClass.SetStatic(fieldName, Unwrap(new object[] { value })[0]);
        }

        /// <summary>
        /// The handle is only a number from a shared counter, unlike Unity, where it is a JNI
        /// object reference that AndroidJNI calls can use.
        /// </summary>
        public IntPtr GetRawObject() { return handle; }

        public IntPtr GetRawClass() { return javaClass != null ? handle : IntPtr.Zero; }

        /// <summary>
        /// Dispose only zeroes the handle, unlike Unity, which releases the Java reference.
        /// </summary>
        public void Dispose()
        {
            handle = IntPtr.Zero;
        }

        private JavaObject Instance()
        {
            if (javaObject == null)
            {
                throw new AndroidJavaException("java.lang.NullPointerException: " + className + " is a class, not an object");
            }
            return javaObject;
        }

        private static object[] Unwrap(object[] args)
        {
            if (args == null)
            {
                return new object[0];
            }
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject wrapper = args[i] as AndroidJavaObject;
                if (wrapper == null)
                {
                    result[i] = args[i];
                }
                else if (wrapper.javaObject != null)
                {
                    result[i] = wrapper.javaObject;
                }
                else
                {
                    result[i] = wrapper.javaClass;
                }
            }
            return result;
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            JavaObject obj = value as JavaObject;
            if (obj != null)
            {
                return (T)(object)new AndroidJavaObject(obj);
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
