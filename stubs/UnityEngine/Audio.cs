// Stand-in for the Unity engine's audio: AudioClip (a placeholder with a length) and AudioSource (a
// holder for its settings and its playing state). Nothing is heard: Play sets isPlaying and the clip,
// PlayOneShot records the last one-shot and counts them.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    // A placeholder clip; the host makes it (new AudioClip { name = "...", length = 2f }) or
    // Resources.Load returns one with the default length.
    public sealed class AudioClip : Object
    {
        float m_Length = 1f;

        // Seconds; default 1.
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        // The playing state lives in its own object behind a readonly field, so Instantiate (which
        // copies fields but skips readonly ones) gives a clone the settings but not the playing state.
        sealed class PlayState
        {
            public bool Playing;
            public bool Paused;
            public float Start;
            public float PausedAt;
            public bool SeenEnabled;
            public AudioClip LastOneShot;
            public float LastOneShotVolumeScale = 1f;
            public int OneShotCount;
        }

        readonly PlayState m_State = new PlayState();

        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        bool m_Loop;
        bool m_PlayOnAwake = true;
        float m_SpatialBlend;
        float m_MinDistance = 1f;
        float m_MaxDistance = 500f;
        float m_Spread;
        AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
        int m_Priority = 128;

        // Setting another clip stops the one playing, as in the engine.
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                Sync();
                if (!ReferenceEquals(m_Clip, value))
                {
                    m_State.Playing = false;
                    m_State.Paused = false;
                }
                m_Clip = value;
            }
        }

        // Clamped to 0..1 as in the engine.
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set
            {
                Sync();
                m_Loop = value;
            }
        }

        // Default true: the clip starts when the source is enabled in an active object (the holder
        // notices it on the next use of the source, since the engine sends no messages to it).
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set
            {
                Sync();
                m_PlayOnAwake = value;
            }
        }

        // Clamped to 0..1 as in the engine.
        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        public float minDistance
        {
            get { return m_MinDistance; }
            set { m_MinDistance = Mathf.Max(0f, value); }
        }

        public float maxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = Mathf.Max(0f, value); }
        }

        // Degrees, clamped to 0..360 as in the engine.
        public float spread
        {
            get { return m_Spread; }
            set { m_Spread = Mathf.Clamp(value, 0f, 360f); }
        }

        public AudioRolloffMode rolloffMode
        {
            get { return m_RolloffMode; }
            set { m_RolloffMode = value; }
        }

        // Clamped to 0..256 as in the engine.
        public int priority
        {
            get { return m_Priority; }
            set { m_Priority = Mathf.Clamp(value, 0, 256); }
        }

        // True from Play (or PlayDelayed, or play on awake) until Stop, a change of clip, the
        // source being disabled, or - for a clip that does not loop - its end (length / |pitch|).
        public bool isPlaying
        {
            get
            {
                Sync();
                return m_State.Playing && !m_State.Paused;
            }
        }

        // The last clip given to PlayOneShot, its volume scale and how many one-shots were played.
        public AudioClip lastOneShot
        {
            get { return m_State.LastOneShot; }
        }

        public float lastOneShotVolumeScale
        {
            get { return m_State.LastOneShotVolumeScale; }
        }

        public int oneShotCount
        {
            get { return m_State.OneShotCount; }
        }

        // A disabled source or one without a clip does not play, as in the engine.
        public void Play()
        {
            Sync();
            if (isActiveAndEnabled && m_Clip != null)
                Begin(Time.time);
        }

        public void PlayDelayed(float delay)
        {
            Sync();
            if (isActiveAndEnabled && m_Clip != null)
                Begin(Time.time + Mathf.Max(0f, delay));
        }

        public void Stop()
        {
            Sync();
            m_State.Playing = false;
            m_State.Paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        // A disabled source or a null clip plays nothing, as in the engine.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sync();
            if (!isActiveAndEnabled || clip == null)
                return;
            m_State.LastOneShot = clip;
            m_State.LastOneShotVolumeScale = volumeScale;
            m_State.OneShotCount++;
        }

        void Begin(float start)
        {
            m_State.Playing = true;
            m_State.Paused = false;
            m_State.Start = start;
        }

        // Seconds of the clip played by the given time (may run past the clip's length).
        float Position(float now)
        {
            float at = m_State.Paused ? m_State.PausedAt : now;
            return Mathf.Max(0f, at - m_State.Start) * Mathf.Abs(m_Pitch);
        }

        internal override void EnabledChanged()
        {
            Sync();
        }

        // Notices, on each use, what the engine would have told an AudioSource: that it has been
        // enabled (play on awake) or disabled (it stops); and ends a non-looping clip that is over.
        void Sync()
        {
            bool on = m_EnableCalled && !m_Destroyed;
            if (on && !m_State.SeenEnabled)
            {
                m_State.SeenEnabled = true;
                if (m_PlayOnAwake && m_Clip != null)
                    Begin(Time.time);
            }
            else if (!on && m_State.SeenEnabled)
            {
                m_State.SeenEnabled = false;
                m_State.Playing = false;
                m_State.Paused = false;
            }
            if (m_State.Playing && !m_Loop && m_Clip != null && Position(Time.time) >= m_Clip.length)
            {
                m_State.Playing = false;
                m_State.Paused = false;
            }
        }
    }
}
