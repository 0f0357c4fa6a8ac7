// Stand-in for the Unity engine's player loop: the frame (Start, FixedUpdate, Update, coroutines,
// LateUpdate, end of frame, destruction), the messages of activation and destruction, and the
// scene list whose builders stand in for the scene files. The host drives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { Start, Update, EndOfFrame }

        internal class Invocation
        {
            public string Method;
            public float Time;
            public float Rate;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<(Object obj, float time)> s_ToDestroy = new List<(Object, float)>();
        static readonly List<(float time, Action action)> s_Timers = new List<(float, Action)>();
        static int s_Building;

        // The build list: scene names and the builders that stand in for the scene files.
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();

        // Raised when game code throws inside a message; the host prints it.
        public static Action<Exception, string> OnException = (e, where) => Console.WriteLine("Exception in " + where + ": " + e);

        internal static void ReportException(Exception e, Object context, string message)
        {
            OnException(e, context.GetType().Name + "." + message);
        }

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void RegisterBehaviour(Behaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return s_GameObjects.Where(g => !g.m_Destroyed).ToArray();
        }

        // ---- activation ----

        // Awake and OnEnable for every component of an object that has become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (s_Building > 0 || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
                ActivateComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                Activate(child.gameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (s_Building > 0 || !(c is Behaviour b) || b.m_Destroyed || !b.gameObject.activeInHierarchy)
                return;
            var mb = b as MonoBehaviour;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                mb?.CallMessage("Awake");
            }
            if (b.enabled && !b.m_EnableCalled && b.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                mb?.CallMessage("OnEnable");
            }
        }

        // OnDisable for every enabled component of an object that is no longer active; its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    if (mb.m_EnableCalled)
                    {
                        mb.m_EnableCalled = false;
                        mb.CallMessage("OnDisable");
                    }
                }
                else if (c is Behaviour b)
                    b.m_EnableCalled = false;
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                    Deactivate(child.gameObject);
            }
        }

        // ---- destruction ----

        internal static void DestroyLater(Object obj, float time)
        {
            s_ToDestroy.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                    DestroyNow(child.gameObject);
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (Component c in go.m_Components.ToArray())
                    DestroyComponent(c);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_GameObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_EnableCalled)
                {
                    b.m_EnableCalled = false;
                    (b as MonoBehaviour)?.CallMessage("OnDisable");
                }
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
                obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken)
                    mb.CallMessage("OnDestroy");
            }
            c.m_Destroyed = true;
            if (c is Behaviour b)
                s_Behaviours.Remove(b);
        }

        // ---- scenes ----

        internal static void LoadScene(int buildIndex)
        {
            // everything but the objects kept with DontDestroyOnLoad goes
            foreach (GameObject go in s_GameObjects.Where(g => g.transform.parent == null && !g.m_DontDestroy).ToArray())
                DestroyNow(go);
            s_ToDestroy.RemoveAll(d => d.obj.m_Destroyed);
            SceneManagement.SceneManager.s_ActiveHandle = buildIndex;
            s_Building++;
            try
            {
                Scenes[buildIndex].Build();
            }
            finally
            {
                s_Building--;
            }
            foreach (GameObject go in s_GameObjects.Where(g => g.transform.parent == null && g.m_SceneHandle == buildIndex).ToArray())
                Activate(go);
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        // ---- the frame ----

        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();

            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.m_EnableCalled && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    (b as MonoBehaviour)?.CallMessage("Start");
                }
            }

            // FixedUpdate and the physics step run exactly once per frame here, whatever the
            // frame's length; Unity runs them zero or more times a frame to keep pace with its
            // fixed time step.
            CallAll("FixedUpdate");
            Physics.Step();
            CallAll("Update");
            RunInvokes();
            foreach (var timer in s_Timers.ToArray())
            {
                if (timer.time <= Time.time)
                {
                    s_Timers.Remove(timer);
                    timer.action();
                }
            }
            RunCoroutines(Phase.Update);
            CallAll("LateUpdate");
            RunCoroutines(Phase.EndOfFrame);

            float now = Time.time;
            foreach (var d in s_ToDestroy.ToArray())
            {
                if (d.time <= now)
                {
                    s_ToDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            SceneManagement.SceneManager.EndOfFrame();
        }

        static void CallAll(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_EnableCalled && b.isActiveAndEnabled && b is MonoBehaviour mb)
                    mb.CallMessage(message);
            }
        }

        // Runs an action after some game time (the engine's own timed work, e.g. animation events).
        internal static void After(float seconds, Action action)
        {
            s_Timers.Add((Time.time + seconds, action));
        }

        // Calls a method by name on every script of the object, as SendMessage does.
        internal static void SendMessage(GameObject go, string methodName)
        {
            foreach (Component c in go.m_Components.ToArray())
                (c as MonoBehaviour)?.CallMessage(methodName);
        }

        static void RunInvokes()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!(b is MonoBehaviour mb) || mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
                    continue;
                foreach (Invocation inv in mb.m_Invokes.ToArray())
                {
                    if (inv.Time > Time.time)
                        continue;
                    if (inv.Rate > 0f)
                        inv.Time += inv.Rate;
                    else
                        mb.m_Invokes.Remove(inv);
                    mb.CallMessage(inv.Method);
                }
            }
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b is MonoBehaviour mb)
                {
                    foreach (Coroutine co in mb.m_Coroutines.ToArray())
                        co.Step(phase);
                }
            }
        }

        // Sends a message to every MonoBehaviour of the active objects, as the engine does for OnApplicationPause.
        public static void Broadcast(string message, object arg)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                    mb.CallMessage(message, new[] { arg });
            }
        }

        // Finds an object by name or path from its root, active or not.
        public static GameObject FindAny(string path)
        {
            foreach (GameObject go in AllGameObjects())
            {
                string full = go.name;
                for (Transform p = go.transform.parent; p != null; p = p.parent)
                    full = p.name + "/" + full;
                if (full == path.TrimStart('/') || go.name == path)
                    return go;
            }
            return null;
        }

        // Runs frames for the given game time.
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.s_Step));
            for (int i = 0; i < frames && !Application.s_Quit; i++)
                Frame();
        }

        // Starts the game at a scene of the build list, as the player does.
        public static void Start(int buildIndex)
        {
            LoadScene(buildIndex);
        }

        // Clears every object, as a new run of the program would; the host calls it before a new start.
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_ToDestroy.Clear();
            s_Timers.Clear();
            Scenes.Clear();
            Time.Reset();
            Input.Reset();
            Application.s_Quit = false;
            SceneManagement.SceneManager.Reset();
            Physics.Reset();
            VR.VRSettings.enabled = false;
            VR.InputTracking.RecenterCount = 0;
        }
    }
}
