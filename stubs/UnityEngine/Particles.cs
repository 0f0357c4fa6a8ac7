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
            // null until Play is called: until then playOnAwake decides.
            public bool? Playing;
        }

        readonly PlayState m_State = new PlayState();

        // When true, the system plays once its object is active.
        public bool playOnAwake = true;

        public bool loop { get; set; } = true;

        public float playbackSpeed { get; set; } = 1f;

        // Playing needs an active object. A system that does not loop never ends by itself here:
        // there is no simulation, so it plays on.
        public bool isPlaying
        {
            get { return gameObject.activeInHierarchy && (m_State.Playing ?? playOnAwake); }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_State.Playing = true;
            }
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
