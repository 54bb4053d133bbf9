// Stand-in for the Unity engine: the player loop. The host calls Step() once a frame; it advances Time, loads a pending level,
// calls Start/Update/LateUpdate (then the cameras' OnPreRender/OnPostRender, then OnGUI once) on the behaviours, resumes coroutines and Invoke calls, and destroys what Destroy queued.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();

        private sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>Seconds a frame lasts when Step() is called without a time; Application.targetFrameRate sets it when positive.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>The project's script execution order: behaviours of a class named here run after (greater) or before
        /// (less) the others, which are 0 and keep their creation order.</summary>
        public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();

        /// <summary>True while the host drives the loop (Application.isPlaying).</summary>
        public static bool Running { get; set; }

        /// <summary>Runs one frame of FrameTime seconds (or 1/targetFrameRate).</summary>
        public static void Step()
        {
            Step(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : FrameTime);
        }

        /// <summary>Runs one frame that lasts deltaTime seconds of real time.</summary>
        public static void Step(float deltaTime)
        {
            Running = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            Application.LoadPendingLevel();

            foreach (MonoBehaviour mb in Live())
            {
                if (mb.m_Started || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Live())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RenderCameras();
            foreach (MonoBehaviour mb in Live())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "OnGUI");
            RunCoroutines(true);
            RunDestroyQueue();
        }

        /// <summary>
        /// The cameras draw, the lowest depth first (nothing is drawn): the behaviours on each camera's
        /// object hear OnPreRender before and OnPostRender after.
        /// </summary>
        private static void RenderCameras()
        {
            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera cam in cameras)
            {
                foreach (string message in new[] { "OnPreRender", "OnPostRender" })
                    foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>())
                        if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, message);
            }
        }

        /// <summary>Forgets every object, behaviour, coroutine and pending call, and sets the clock to zero (a fresh start for a host or a test).</summary>
        public static void Reset()
        {
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            Time.frameCount = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.levelLoadTime = 0f;
            Time.timeScale = 1f;
            Input.Reset();
            Application.Reset();
            Running = false;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            try
            {
                mb.CallByName(name, null, false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            MonoBehaviour[] live = s_Behaviours.ToArray();
            if (ExecutionOrder.Count > 0)
                live = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(live, b => ExecutionOrder.TryGetValue(b.GetType().Name, out int order) ? order : 0));
            foreach (MonoBehaviour mb in live)
                if (!mb.m_Destroyed && mb.m_GameObject != null) yield return mb;
        }

        // ---- the scene ----

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static GameObject[] Roots() { return s_Roots.ToArray(); }

        /// <summary>Every live game object in the scene, parents before children.</summary>
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in s_Roots.ToArray())
                foreach (GameObject go in Walk(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.m_Destroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToArray())
                foreach (GameObject g in Walk(child.gameObject))
                    yield return g;
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad (before a level loads).</summary>
        internal static void ClearScene()
        {
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroyOnLoad) Object.DestroyNow(root);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add((obj, Time.time + delay)); }

        private static void RunDestroyQueue()
        {
            var due = s_DestroyQueue.FindAll(item => item.time <= Time.time);
            s_DestroyQueue.RemoveAll(item => item.time <= Time.time);
            foreach (var item in due) Object.DestroyNow(item.obj);
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(c => ReferenceEquals(c.owner, owner) && (method == null || c.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(c => ReferenceEquals(c.owner, owner) && (method == null || c.method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(call) || call.time > Time.time) continue;
                if (call.owner.m_Destroyed) { s_Invokes.Remove(call); continue; }
                if (call.repeat > 0f) call.time += call.repeat;
                else s_Invokes.Remove(call);
                try
                {
                    if (!call.owner.CallByName(call.method, null, false))
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            co.m_StartFrame = Time.frameCount;
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && which(co)) Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        /// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.m_Done) { Finish(co); return; }
            object wait = co.m_Routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(co.m_Owner, nested, null);
            co.m_Wait = wait;
            if (wait is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (wait is Coroutine inner) return inner.m_Done;
            if (wait is AsyncOperation op) return op.isDone;
            if (wait is WWW www) return www.isDone;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || co.m_Owner.m_GameObject == null) { Finish(co); continue; }
                if (!co.m_Owner.m_GameObject.activeInHierarchy) continue;
                if (!endOfFrame && co.m_StartFrame == Time.frameCount && co.m_Wait == null) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }
    }
}
