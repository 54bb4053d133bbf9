// Stand-in for the Unity engine: UnityEngine.Behaviour, a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        /// <summary>Enabled and on an active object.</summary>
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }
}
