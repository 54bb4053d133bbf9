// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object (name, id, "destroyed means null", Instantiate as a copy, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceID;

        private int m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
        private string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DontDestroyOnLoad;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        /// <summary>True for a live object: a destroyed object counts as null, as in the engine.</summary>
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xa = IsAlive(x), ya = IsAlive(y);
            if (!xa || !ya) return xa == ya;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            if (!ReferenceEquals(other, null) && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Destroys the object once t seconds have passed (at the end of that frame).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        /// <summary>
        /// The allowDestroyingAssets argument is ignored and the object is destroyed either way.
        /// Unity refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (!IsAlive(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            else obj.m_Destroyed = true;
        }

        /// <summary>Keeps a root object (and its children) alive across Application.LoadLevel.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (!IsAlive(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            else target.m_DontDestroyOnLoad = true;
        }

        // ---- lookup ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>All live objects of the type in the scene: game objects and components of active objects.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array arr = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        // ---- copying ----

        public static Object Instantiate(Object original)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return CloneObject(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return CloneObject(original, (position, rotation));
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        private static Object CloneObject(Object original, (Vector3, Quaternion)? placement)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
                copy.m_DontDestroyOnLoad = false;
                copy.m_Name = original.m_Name + "(Clone)";
                copy.OnCopied();
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = srcGo.CopyTree(null, map);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) CopySerializedFields(pair.Key, c, map);
            if (placement.HasValue)
            {
                root.transform.localPosition = placement.Value.Item1;
                root.transform.localRotation = placement.Value.Item2;
            }
            EngineLoop.AddRoot(root);
            root.Activate();
            return original is GameObject ? root : map[original];
        }

        /// <summary>Called on a plain copy of a non-scene object (material, mesh ...) to copy what it must not share.</summary>
        internal virtual void OnCopied() { }

        /// <summary>Copies the fields the engine would save (public or [SerializeField], of a type it saves) from src to dst;
        /// references into the copied tree point at the copies. Other fields keep the values the new object starts with.</summary>
        internal static void CopySerializedFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                CopyFieldsOf(t, src, dst, map, 0);
        }

        private static void CopyFieldsOf(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                if (!IsSerializable(f.FieldType, depth)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        /// <summary>Whether the engine saves values of this type: numbers, enums, strings, its own structs, objects, [Serializable] types, and arrays or lists of these.</summary>
        private static bool IsSerializable(Type t, int depth)
        {
            if (depth > 7) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1) && !t.GetElementType().IsArray;
            // A list is accepted whenever its element type passes, so a list of lists, or an array
            // of lists, counts as saved and gets copied. Unity saves neither.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            // Every struct from the engine's own assembly counts as saved here, RaycastHit
            // included. Unity saves only some of its structs, such as vectors, colors and rects.
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] plain class stays null in the copy. Unity saves
            // such a field as an instance with default values, so its clone gets a non-null object
            // there.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array arr)
            {
                Array res = (Array)arr.Clone();
                for (int i = 0; i < res.Length; i++) res.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return res;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList res = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) res.Add(CopyValue(item, map, depth + 1));
                return res;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            // a saved plain class or struct: a new one with its saved fields copied
            object made = t.IsValueType ? Activator.CreateInstance(t)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                CopyFieldsOf(bt, value, made, map, depth + 1);
            return made;
        }
    }
}
