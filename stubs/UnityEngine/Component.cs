// Stand-in for the Unity engine: UnityEngine.Component, a part attached to a GameObject.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.transform; } }

        /// <summary>The name of the game object it is on.</summary>
        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return m_GameObject?.tag; }
            set { if (m_GameObject != null) m_GameObject.tag = value; }
        }

        /// <summary>
        /// Tags are compared as plain strings, so a tag the project never defined just gives false
        /// here, where Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_GameObject != null && m_GameObject.tag == tag; }

        public Component GetComponent(Type type) { return m_GameObject?.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject != null ? m_GameObject.GetComponent<T>() : default(T); }
        public Component GetComponent(string type) { return m_GameObject?.GetComponent(type); }
        public Component[] GetComponents(Type type) { return m_GameObject?.GetComponents(type); }
        public T[] GetComponents<T>() { return m_GameObject?.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return m_GameObject?.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return m_GameObject != null ? m_GameObject.GetComponentInChildren<T>() : default(T); }
        public T GetComponentInParent<T>() { return m_GameObject != null ? m_GameObject.GetComponentInParent<T>() : default(T); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject?.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject?.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return m_GameObject?.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject?.GetComponentsInChildren(type, includeInactive); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        public void SendMessage(string methodName) { m_GameObject?.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject?.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject?.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject?.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject?.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject?.BroadcastMessage(methodName, parameter, options); }

        /// <summary>Takes the component off its object (OnDestroy for behaviours) and marks it destroyed.</summary>
        internal virtual void DestroyComponent()
        {
            if (m_Destroyed) return;
            m_Destroyed = true;
            m_GameObject?.m_Components.Remove(this);
        }

        /// <summary>Copies the engine-side state of an engine component (camera settings, materials ...) from src.</summary>
        internal virtual void CopyEngineState(Component src)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t.Assembly != typeof(Component).Assembly || t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue; // the copy keeps its own lists
                    object v = f.GetValue(src);
                    if (v is Array a) v = a.Clone();
                    f.SetValue(this, v);
                }
            }
        }
    }
}
