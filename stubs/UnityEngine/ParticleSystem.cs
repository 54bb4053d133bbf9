// Stand-in for the Unity engine: UnityEngine.ParticleSystem keeps its play state and counts emitted particles; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_LastDeath;

        public bool enableEmission = true;
        public bool loop = true;
        public float duration = 5f;

        public int particleCount { get; private set; }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }

        public void Play() { m_Playing = true; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Clear() { particleCount = 0; }

        /// <summary>Emits one particle that lives for lifetime seconds.</summary>
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
        {
            particleCount++;
            m_LastDeath = Mathf.Max(m_LastDeath, Time.time + lifetime);
        }

        public void Emit(int count) { particleCount += count; }

        /// <summary>Alive while playing or while an emitted particle still lives.</summary>
        public bool IsAlive() { return isPlaying || Time.time < m_LastDeath; }

        public bool IsAlive(bool withChildren) { return IsAlive(); }
    }
}
