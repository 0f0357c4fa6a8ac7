// Stand-in for the Unity engine's ParticleSystem and ParticleSystemRenderer: holders of the play
// state and settings; no particles are simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // The play state lives in its own object behind a readonly field, which Object.Instantiate
        // does not copy: a clone starts afresh, as from its prefab.
        sealed class PlayState
        {
            // null until Play, Pause or Stop is called: until then playOnAwake decides.
            public bool? Playing;
            public bool Paused;
        }

        readonly PlayState m_State = new PlayState();

        // When true, the system plays once its object is active (and until Stop or Pause).
        public bool playOnAwake = true;

        public bool loop { get; set; } = true;

        public float playbackSpeed { get; set; } = 1f;

        // Playing needs an active object. A system that does not loop never ends by itself here:
        // there is no simulation, so it plays until Stop.
        public bool isPlaying
        {
            get { return gameObject.activeInHierarchy && (m_State.Playing ?? playOnAwake); }
        }

        public bool isPaused
        {
            get { return m_State.Paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !m_State.Paused; }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_State.Playing = true;
                ps.m_State.Paused = false;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying)
                    ps.m_State.Paused = true;
                ps.m_State.Playing = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_State.Playing = false;
                ps.m_State.Paused = false;
            }
        }

        // There are no particles to remove.
        public void Clear(bool withChildren = true)
        {
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
