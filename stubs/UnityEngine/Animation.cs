// Stand-in for the Unity engine's animation: Animator (a holder for its parameters and the state
// played; there is no state graph) and the legacy Animation with its AnimationState and
// AnimationClip (a holder for the clip played). Nothing moves.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // What GetNextAnimatorStateInfo answers: the states the animator is moving to.
    public struct AnimatorStateInfo
    {
        readonly string[] m_Names;

        internal AnimatorStateInfo(string[] names)
        {
            m_Names = names;
        }

        public bool IsName(string name)
        {
            return m_Names != null && m_Names.Contains(name);
        }
    }

    public class Animator : Behaviour
    {
        // Parameters and state played live behind readonly fields, so Instantiate (which copies
        // fields but skips readonly ones) starts a clone afresh, as the engine does.
        sealed class PlayState
        {
            public string CurrentState;
            public int PlayCount;
        }

        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly PlayState m_State = new PlayState();

        float m_Speed = 1f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        // The name of the state last played by name (null if none, or if played by hash).
        public string CurrentState
        {
            get { return m_State.CurrentState; }
        }

        // The animation events of each state's clip, as the scene's animator controller holds them
        // (set by the host): they are sent to the object's scripts when the state starts playing.
        public readonly Dictionary<string, AnimationEvent[]> Events = new Dictionary<string, AnimationEvent[]>();

        // The state the controller enters first, which Play by hash starts (set by the host).
        public string DefaultState = "";

        void StartState(string stateName)
        {
            if (!Events.TryGetValue(stateName, out AnimationEvent[] events))
                return;
            int play = m_State.PlayCount;
            foreach (AnimationEvent e in events)
            {
                Engine.After(e.time / m_Speed, () =>
                {
                    if (this && isActiveAndEnabled && m_State.PlayCount == play)
                        Engine.SendMessage(gameObject, e.functionName);
                });
            }
        }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            m_Bools[name] = value;
            if (value && !was)
            {
                m_State.PlayCount++;
                StartState(name);
            }
        }

        // An unknown parameter answers false.
        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State.CurrentState = stateName;
            m_State.PlayCount++;
            StartState(stateName);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State.CurrentState = null;
            m_State.PlayCount++;
            StartState(DefaultState);
        }

        // With no state graph, each bool parameter that is true stands for a transition into the
        // state of the same name: the info answers IsName(name) for those states.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_Bools.Where(p => p.Value).Select(p => p.Key).ToArray());
        }
    }

    // An event of an animation clip: the script method called at its time.
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // A placeholder clip; the host makes it (new AnimationClip { name = "..." }).
    public sealed class AnimationClip : Object
    {
    }

    // A state of a legacy Animation: its clip (null if the Animation has no clip of that name) and speed.
    public sealed class AnimationState
    {
        float m_Speed = 1f;
        float m_Time;
        float m_Since;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; }

        public AnimationClip clip { get; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                m_Time = time;
                m_Since = Time.time;
                m_Speed = value;
            }
        }

        // Seconds into the clip since it was played, at the state's speed.
        internal float time
        {
            get { return m_Time + (Time.time - m_Since) * m_Speed; }
        }

        internal void Rewind()
        {
            m_Time = 0f;
            m_Since = Time.time;
        }
    }

    public sealed class Animation : Behaviour
    {
        // The clips and their names are settings, copied by Instantiate; the states and what is
        // playing live behind readonly fields, so a clone starts afresh.
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        List<string> m_ClipNames = new List<string>();
        AnimationClip m_Clip;

        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> m_Playing = new List<AnimationState>(1);
        readonly List<string> m_Played = new List<string>(1);

        // The host gives the Animation its clips, as the engine's inspector does.
        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.Add(clip);
            m_ClipNames.Add(newName);
            m_States.Remove(newName);
        }

        // The state of that name; made on demand (without a clip if the Animation has none of that
        // name) so the game's settings are kept.
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState(name, FindClip(name));
                    m_States[name] = state;
                }
                return state;
            }
        }

        // The name of the state last played (null if none).
        public string LastPlayed
        {
            get { return m_Played.Count > 0 ? m_Played[0] : null; }
        }

        // Records the state played and rewinds it; false when the Animation has no clip of that name.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            m_Played.Clear();
            m_Played.Add(animation);
            m_Playing.Clear();
            m_Playing.Add(state);
            state.Rewind();
            return state.clip != null;
        }

        public void Stop()
        {
            m_Playing.Clear();
        }

        AnimationClip FindClip(string name)
        {
            for (int i = m_ClipNames.Count - 1; i >= 0; i--)
            {
                if (m_ClipNames[i] == name)
                    return m_Clips[i];
            }
            if (m_Clip != null && m_Clip.name == name)
                return m_Clip;
            return null;
        }
    }
}
