// Stand-in for the Unity engine: UnityEngine.GameObject, a node of the object tree holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;
        /// <summary>An asset (a prefab or a loaded placeholder): not in the scene, its behaviours never run.</summary>
        internal bool m_IsAsset;
        private Transform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) EngineLoop.AddRoot(this);
        }

        /// <summary>A game object that is an asset (prefab, loaded placeholder), outside the scene.</summary>
        internal static GameObject CreateAsset(string name) { return new GameObject(name, true); }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        /// <summary>
        /// As on Component, a tag that is not defined just compares unequal here instead of raising
        /// Unity's error.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        // ---- components ----

        public Component AddComponent(Type componentType)
        {
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)a;
                foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset && c is MonoBehaviour mb)
            {
                EngineLoop.Register(mb);
                if (activeInHierarchy) mb.AwakeAndEnable();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>The component whose class has the given name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (IsAlive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && IsAlive(c)) list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t && IsAlive(c)) list.Add(t);
            return list.ToArray();
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        /// <summary>
        /// Activity is not checked on the way up, so a component on an inactive object or ancestor
        /// is still returned, whereas Unity's GetComponentInParent without includeInactive passes
        /// over inactive objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (c is T t && IsAlive(c)) list.Add(t);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.gameObject.CollectInChildren(list, includeInactive);
        }

        // ---- the shortcuts of the engine's older versions ----

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method of that name on every behaviour of this object (enabled or not); an inactive object gets no messages.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && IsAlive(mb) && mb.CallByName(methodName, value, true))
                    received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// options is ignored: each level is sent DontRequireReceiver, so no missing-receiver error
        /// is ever logged, where Unity logs one when RequireReceiver is given and nothing along the
        /// chain answers.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Here too options only travels down the recursion while each object is sent
        /// DontRequireReceiver, so a broadcast that nobody receives logs nothing, unlike Unity
        /// under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // ---- finding ----

        /// <summary>The active game object with this name, or at this path ("a/b", "/root/child").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in EngineLoop.Roots())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    if (parts.Length == 1) return root;
                    Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllSceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Any string is accepted as a tag: one the project never defined matches no object, giving
        /// an empty array here and null from FindGameObjectWithTag, where Unity throws a
        /// UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllSceneObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        // ---- life of the tree (engine side) ----

        /// <summary>Wakes every behaviour below that is now active (Awake once, then OnEnable); animations and sounds set to start by themselves start.</summary>
        internal void Activate()
        {
            if (m_IsAsset || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && IsAlive(mb)) mb.AwakeAndEnable();
                else if (c is Animation anim && anim.enabled && anim.playAutomatically && anim.clip != null) anim.Play();
                else if (c is AudioSource src && src.enabled && src.playOnAwake && src.clip != null) src.Play();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            if (m_IsAsset) return;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && IsAlive(mb)) mb.OnDeactivated();
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) child.gameObject.Deactivate();
        }

        internal void DestroyTree()
        {
            if (m_Destroyed) return;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component c in m_Components.ToArray())
                if (!(c is Transform)) c.DestroyComponent();
            m_Transform.DetachFromParent();
            EngineLoop.RemoveRoot(this);
            m_Transform.m_Destroyed = true;
            m_Destroyed = true;
        }

        /// <summary>A copy of this object and its children under parent; map gets original to copy for every object and component.</summary>
        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(name, true);
            go.m_IsAsset = false;
            go.m_ActiveSelf = m_ActiveSelf;
            go.layer = layer;
            go.tag = tag;
            map[this] = go;
            map[m_Transform] = go.m_Transform;
            go.m_Transform.CopyLocalFrom(m_Transform);
            if (parent != null) go.m_Transform.AttachTo(parent);
            foreach (Component c in m_Components)
            {
                if (c is Transform || !IsAlive(c)) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                copy.CopyEngineState(c);
                go.m_Components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) EngineLoop.Register(mb);
            }
            foreach (Transform child in m_Transform.m_Children)
                child.gameObject.CopyTree(go.m_Transform, map);
            return go;
        }
    }
}
