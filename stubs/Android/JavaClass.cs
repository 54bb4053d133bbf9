// Stand-in for the Android device: one Java class the device holds, with its static fields and
// methods, its constructor and the methods of its instances.
using System;
using System.Collections.Generic;

namespace UnityEngine.AndroidDevice
{
    public class JavaClass
    {
        public readonly string Name;
        private readonly Dictionary<string, object> staticFields = new Dictionary<string, object>();
        private readonly Dictionary<string, Func<object[], object>> staticMethods = new Dictionary<string, Func<object[], object>>();
        private readonly Dictionary<string, Func<JavaObject, object[], object>> methods = new Dictionary<string, Func<JavaObject, object[], object>>();
        private Func<JavaObject, object[], bool> constructor;

        public JavaClass(string name)
        {
            Name = name;
        }

        public JavaClass StaticField(string name, object value) { staticFields[name] = value; return this; }

        public JavaClass Static(string name, Func<object[], object> body) { staticMethods[name] = body; return this; }

        public JavaClass Method(string name, Func<JavaObject, object[], object> body) { methods[name] = body; return this; }

        /// <summary>The constructor fills the new instance; returning false means no such constructor.</summary>
        public JavaClass Constructor(Func<JavaObject, object[], bool> body) { constructor = body; return this; }

        public JavaObject New(object[] args)
        {
            JavaObject obj = new JavaObject(this);
            if (constructor == null ? args.Length != 0 : !constructor(obj, args))
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + Name + " for " + args.Length + " arguments");
            }
            return obj;
        }

        public object GetStatic(string field)
        {
            object value;
            if (!staticFields.TryGetValue(field, out value))
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + Name + "." + field);
            }
            return value;
        }

        public void SetStatic(string field, object value)
        {
            if (!staticFields.ContainsKey(field))
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + Name + "." + field);
            }
            staticFields[field] = value;
        }

        public object CallStatic(string method, object[] args)
        {
            Func<object[], object> body;
            if (!staticMethods.TryGetValue(method, out body))
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + Name + "." + method);
            }
            return body(args);
        }

        /// <summary>
        /// Methods are found by name alone, with one body per name and no check of the arguments,
        /// unlike Unity's bridge, which looks a method up by name and argument types, so a wrong
        /// argument list fails there but reaches the body here.
        /// </summary>
        public object Call(JavaObject self, string method, object[] args)
        {
            Func<JavaObject, object[], object> body;
            if (!methods.TryGetValue(method, out body))
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + Name + "." + method);
            }
            return body(self, args);
        }
    }
}
