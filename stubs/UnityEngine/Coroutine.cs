// Stand-in for the Unity engine's coroutines and yield instructions: yield return null, WaitForSeconds,
// WaitForEndOfFrame, nested enumerators and coroutines, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, which also has progress, priority, allowSceneActivation and a
    /// completed event, this stub keeps only isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly IEnumerator m_Root;
        internal bool m_Done;
        object m_Wait;
        float m_WaitUntil;
        int m_StartFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
            m_StartFrame = Time.frameCount;
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        bool Ready(Engine.Phase phase)
        {
            switch (m_Wait)
            {
                case null:
                    return phase == Engine.Phase.Start || (phase == Engine.Phase.Update && Time.frameCount > m_StartFrame);
                case WaitForSeconds _:
                    return phase == Engine.Phase.Update && Time.time >= m_WaitUntil - 0.00001f;
                case WaitForEndOfFrame _:
                    return phase == Engine.Phase.EndOfFrame;
                case Coroutine co:
                    return co.m_Done && phase == Engine.Phase.Update;
                case AsyncOperation op:
                    return op.isDone && phase == Engine.Phase.Update;
                default:
                    return phase == Engine.Phase.Update && Time.frameCount > m_StartFrame;
            }
        }

        internal void Step(Engine.Phase phase)
        {
            if (m_Done || !Ready(phase))
                return;
            if (phase != Engine.Phase.Start)
                m_Wait = null;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.ReportException(e, m_Owner, "coroutine");
                    Stop();
                    return;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = current;
                m_StartFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                    m_WaitUntil = Time.time + w.m_Seconds;
                if (current is Coroutine co && co.m_Done)
                    continue;
                return;
            }
        }
    }
}
