// Stand-in for the Unity engine: ParticleSystem (remembers whether it plays; nothing is drawn).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_Playing;

        public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false;
        }

    }
}
