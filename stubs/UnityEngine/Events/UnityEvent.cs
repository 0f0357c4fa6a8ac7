// Stand-in for the Unity engine's UnityEvent: listeners added in code or by the scene, Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        // The copy a clone of its object gets: a listener on an object inside the clone calls the
        // clone's object, as the engine's persistent calls do; a lambda (a call with an argument)
        // calls the clone's objects it names.
        internal UnityEvent CloneFor(Func<object, object> remap)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in m_Listeners)
            {
                object target = remap(call.Target);
                if (ReferenceEquals(target, call.Target) && target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    target = s_MemberwiseClone.Invoke(call.Target, null);
                    foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                        f.SetValue(target, remap(f.GetValue(call.Target)));
                }
                copy.m_Listeners.Add(ReferenceEquals(target, call.Target) ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }

        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
                call();
        }
    }
}
