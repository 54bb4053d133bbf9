// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, a scripted behaviour whose Awake/Start/Update/LateUpdate/OnDestroy the player loop (EngineLoop) calls, with coroutines, Invoke and SendMessage by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public bool useGUILayout = true;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Starts the coroutine method of that name (it takes no argument or one).</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_Routine == routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        // ---- invoke ----

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }

        // ---- calling by name (engine side) ----

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>An instance method of the class or a base, any visibility, with no parameter or (when arg is given) one parameter that takes arg.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) zero = m;
                    else if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) one = m;
                    else if (ps.Length == 1 && arg == null && !ps[0].ParameterType.IsValueType) one = one ?? m;
                }
                if (arg != null && one != null) return one;
                if (zero != null) return zero;
                if (one != null) return one;
            }
            return null;
        }

        /// <summary>The engine message of that name: an instance method without parameters, of the class or a base.</summary>
        private MethodInfo FindMessage(string name)
        {
            var key = (GetType(), name, 0);
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue(key, out MethodInfo m))
                {
                    for (Type t = GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                        foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (c.Name == name && !c.IsGenericMethodDefinition && c.GetParameters().Length == 0) { m = c; break; }
                    s_Methods[key] = m;
                }
                return m;
            }
        }

        /// <summary>Calls the method of that name, if the class has it; a returned IEnumerator runs as a coroutine.</summary>
        internal bool CallByName(string name, object arg, bool passArg)
        {
            MethodInfo m = passArg ? FindMethod(GetType(), name, arg) : FindMessage(name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            object result;
            // If the called method throws, this stub passes its exception on to the caller
            // (through AwakeAndEnable, OnDeactivated or DestroyComponent as well), unlike Unity,
            // which logs an exception from a message and goes on with the other scripts.
            try
            {
                result = m.Invoke(this, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // In this stub, any method called here that returns an IEnumerator is run as a
            // coroutine, Awake and Update included, whereas Unity runs only some messages, such as
            // Start, as coroutines.
            if (result is IEnumerator routine && IsAlive(this)) EngineLoop.StartCoroutine(this, routine, name);
            return true;
        }

        /// <summary>Awake once, then OnEnable when enabled (the object has become active).</summary>
        internal void AwakeAndEnable()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                CallByName("Awake", null, false);
            }
            if (IsAlive(this) && m_Enabled && !m_OnEnableCalled && isActiveAndEnabled)
            {
                m_OnEnableCalled = true;
                CallByName("OnEnable", null, false);
            }
        }

        internal void OnDeactivated()
        {
            EngineLoop.StopCoroutines(this, c => true);
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallByName("OnDisable", null, false);
            }
        }

        internal override void OnEnabledChanged()
        {
            if (m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && !m_GameObject.m_IsAsset) AwakeAndEnable();
            else if (!m_Enabled && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallByName("OnDisable", null, false);
            }
        }

        internal override void DestroyComponent()
        {
            if (m_Destroyed) return;
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallByName("OnDisable", null, false);
            }
            if (m_Awoken) CallByName("OnDestroy", null, false);
            EngineLoop.StopCoroutines(this, c => true);
            EngineLoop.CancelInvoke(this, null);
            base.DestroyComponent();
        }
    }
}
