/*
 * Applies a fixed visibility setup: once in Start if IsStart is set, and again whenever a collider
 * tagged MainCharacter enters this object's trigger. DoIt first turns on the listed active
 * renderers and objects, then turns off the listed deactivation targets. Any item that is also in
 * the matching active list is skipped, so an item in both lists stays on.
 */
using System.Linq;
using UnityEngine;

public class OptimScript : MonoBehaviour
{
    #region VARIABLES
    public bool IsStart;
    public MeshRenderer[] ActiveMeshesList = new MeshRenderer[0];
    public GameObject[] ActiveGameObjectsList = new GameObject[0];
    public MeshRenderer[] DeactMeshesList = new MeshRenderer[0];
    public GameObject[] DeactGameObjectsList = new GameObject[0];
    #endregion

    #region METHODS
    // Use this for initialization
    void Start()
    {
        if (IsStart)
            DoIt();

    }

    void DoIt()
    {
        if (ActiveMeshesList != null && ActiveMeshesList.Length > 0)
        {
            foreach (MeshRenderer meshRenderer in ActiveMeshesList)
            {
                if (!meshRenderer.enabled)
                {
                    meshRenderer.enabled = true;
                }
            }
        }

        if (ActiveGameObjectsList != null && ActiveGameObjectsList.Length > 0)
        {
            foreach (GameObject gameObject in ActiveGameObjectsList)
            {
                // activeInHierarchy is also false under an inactive parent, and SetActive(true)
                // sets only this object's own flag, so such an object can stay hidden.
                if (!gameObject.activeInHierarchy)
                {
                    gameObject.SetActive(true);
                }
            }
        }

        if (DeactMeshesList != null && DeactMeshesList.Length > 0)
        {
            foreach (MeshRenderer meshRenderer in DeactMeshesList)
            {
                if (meshRenderer.enabled)
                {
                    // Contains is a linear search over the active list; for example, a renderer
                    // listed in both arrays keeps the enabled state set by the first pass.
                    if (!ActiveMeshesList.Contains(meshRenderer))
                    {
                        meshRenderer.enabled = false;
                    }
                }
            }
        }

        if (DeactGameObjectsList != null && DeactGameObjectsList.Length > 0)
        {
            foreach (GameObject gameObject in DeactGameObjectsList)
            {
                // An object whose parent was deactivated earlier in this loop already reads as
                // inactive here and is left with its own flag on.
                if (gameObject.activeInHierarchy)
                {
                    if (!ActiveGameObjectsList.Contains(gameObject))
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // The tag comparison is exact and case-sensitive.
        if (other.tag == "MainCharacter")
        {
            DoIt();
        }
    }
    #endregion
}
