// Stand-in for the Android device: one Java object on the device; its fields by name.
using System.Collections.Generic;

namespace UnityEngine.AndroidDevice
{
    public class JavaObject
    {
        public readonly JavaClass Class;
        /// <summary>
        /// Any name and value can be set here, while a Java object's fields are fixed by its class.
        /// </summary>
        public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();

        public JavaObject(JavaClass javaClass)
        {
            Class = javaClass;
        }

        public object Call(string method, object[] args)
        {
            return Class.Call(this, method, args);
        }

        public object Get(string field)
        {
            object value;
            if (!Fields.TryGetValue(field, out value))
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + Class.Name + "." + field);
            }
            return value;
        }
    }
}
