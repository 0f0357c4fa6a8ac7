using System.Linq;
using UnityEngine;
using VRStandardAssets.Examples;

public class TeleportPointsManager : MonoBehaviour
{
    public static bool isCutsceneEvent = false;

    static Spawner[] sceneSpawners = null;
    public static Spawner[] SceneSpawners
    {
        get
        {
            return sceneSpawners != null ? sceneSpawners : FindObjectsOfType<Spawner>(); // Returns all spawners in predefined points or, in case of None, the ones, that were found by FindObjectsOfType()
        }
    }

    static Spawner startSpawner;
    public static Spawner StartSpawner
    {
        get
        {
            if (startSpawner == null)
            {
                CheckStartSpawner();
            }

            return startSpawner;
        }
    }

    void Awake()
    {
        sceneSpawners = FindObjectsOfType<Spawner>();

        if (SceneSpawners == null || SceneSpawners.Length <= 0)
        {
            return;
        }

        CheckStartSpawner();

        Initialization();
    }

    /// <summary>
    //Scene beginning initilaization
    /// </summary>
    static void CheckStartSpawner()
    {
        bool Checked = false;

        //Find Gameobject and get the spanwer componenet of it.Also Check for duplicates.
        for (int i = 0; i < SceneSpawners.Length; i++)
        {
            if (SceneSpawners[i].startSpawner && !Checked)
            {
                startSpawner = SceneSpawners[i];
                Checked = true;
            }
            else if (SceneSpawners[i].startSpawner && Checked)
            {
                SceneSpawners[i].startSpawner = false;
            }
        }

        if (!Checked)
        {
            //Set new default spawner if there is no start spawner in the scene
            startSpawner = SceneSpawners[0];
            startSpawner.startSpawner = true;
        }
    }


    static void Initialization()
    {
        for (int i = 0; i < SceneSpawners.Length; i++)
        {

            //Disable all participating spawners.
            if (SceneSpawners[i].startSpawner)
            {
                continue;
            }

            SceneSpawners[i].gameObject.SetActive(false);
        }

        //enable all teleport points connected to start spawner
        foreach (GameObject go in startSpawner.visibleSpawners)
        {
            if (go == null)
            {
                continue;
            }

            go.SetActive(true);
        }
    }

    public static void EnableSpawner(Spawner CurrentSpawner)
    {
        CurrentSpawner.gameObject.SetActive(true);

        foreach (Spawner s in SceneSpawners)
        {
            if (s == CurrentSpawner)
            {
                continue;
            }
            // if the given spawner contains the other spawner as the "seelctible spawner", than it assigns..
            if (CurrentSpawner.visibleSpawners.Contains(s.gameObject))
            {
                s.gameObject.SetActive(true);
            }
            else
            {
                s.gameObject.SetActive(false);
            }
        }
    }
}
