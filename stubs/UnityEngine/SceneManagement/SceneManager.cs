// Stand-in for the Unity engine's SceneManager: scenes of the host's build list, loaded at the end of
// the frame that asks for them.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined here; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int buildIndex
        {
            get { return m_Handle; }
        }

        public string name
        {
            get { return m_Handle >= 0 && m_Handle < Engine.Scenes.Count ? Engine.Scenes[m_Handle].Name : ""; }
        }
    }

    public static class SceneManager
    {
        internal static int s_ActiveHandle = -1;
        static int s_Pending = -1;
        static AsyncOperation s_PendingOperation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(s_ActiveHandle);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index outside the build list throws here, as does a name not in it, because
            // FindIndex gives -1; Unity instead logs an error and loads nothing.
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scenes.Count)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not in the build list.");
            s_Pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.Scenes.FindIndex(s => s.Name == sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            s_PendingOperation = new AsyncOperation();
            return s_PendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(Engine.Scenes.FindIndex(s => s.Name == sceneName));
        }

        internal static void EndOfFrame()
        {
            if (s_Pending < 0)
                return;
            int index = s_Pending;
            AsyncOperation op = s_PendingOperation;
            s_Pending = -1;
            s_PendingOperation = null;
            Engine.LoadScene(index);
            if (op != null)
                op.isDone = true;
        }

        internal static void RaiseSceneLoaded()
        {
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_ActiveHandle = -1;
            sceneLoaded = null;
            s_Pending = -1;
            s_PendingOperation = null;
        }
    }
}
