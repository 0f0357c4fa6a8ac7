/*
 * Waits WaitTime seconds after the scene starts, then opens another scene. A scene named WHITE
 * skips the wait and loads gongonDemo. Scenes whose lowercased name contains demo follow a chain
 * kept in the loadingDemoIndex preference. Any other scene opens the static NextScene, which
 * callers such as the demo play button set before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AutoLoadScene : MonoBehaviour {

    private static int m_NextScene;
    public static int NextScene { get { return m_NextScene; } }

    public float WaitTime = 3.0f;
    private int ActiveSceneIndex;

    // Use this for initialization
    void Start () {

        if (SceneManager.GetActiveScene().name == "WHITE")
        {
            SceneManager.LoadSceneAsync("gongonDemo");
            return;
        }
        if (SceneManager.GetActiveScene().name.ToLower().Contains("demo"))
        {
            // -100 is only a marker read by LoadNextSceneDelayed; otherwise the field keeps its
            // default 0.
            ActiveSceneIndex = -100;
        }

        StartCoroutine(LoadNextSceneDelayed());
    }

    IEnumerator LoadNextSceneDelayed()
    {
        yield return new WaitForSeconds(WaitTime);
        if (ActiveSceneIndex == -100)
        {
            int index = PlayerPrefs.GetInt("loadingDemoIndex");
            // A stored index of 15 ends the chain: build index 0 loads and this component is
            // disabled. Any other value opens the following index.
            if (index != 15)
            {
                ScenesStaticLibrary.OpenSceneDirectly(index + 1);
            }
            else
            {
                SceneManager.LoadScene(0);
                enabled = false;
            }

            yield break;
        }
        if (SceneManager.GetActiveScene().name.ToLower() == "loadingblackscenemenu")
        {
            ScenesStaticLibrary.OpenSceneAsync(NextScene);
        }
        else
        {
            ScenesStaticLibrary.OpenSceneDirectly(NextScene);
        }
    }

    /// <summary>
    /// Requests for the loading scene's own index are ignored, so this setter never stores it as
    /// the next target.
    /// </summary>
    public static void SetNextScene(int Next)
    {
        if (Next != ScenesStaticLibrary.LoadingScene.Index)
        {
            m_NextScene = Next;
        }
    }
}
