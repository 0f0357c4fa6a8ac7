/*
 * Steps through GOToShow on left clicks, showing one object at a time and writing its name to the
 * optional Text. Start first disables every MonoBehaviour on the objects of the listed scripts and
 * hides all showcase objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShowNextObjects : MonoBehaviour
{
    public List<GameObject> GOToShow;
    private int nextIndex = 0;
    public Text t;
    public List<MonoBehaviour> scriptsToDisable;
    void Start ()
    {
		foreach(MonoBehaviour mn in scriptsToDisable)
        {
            // Every MonoBehaviour on that object is disabled, not only the listed one.
            MonoBehaviour[] mnList = mn.gameObject.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour m in mnList)
            {
                m.enabled = false;
            }
            mn.enabled = false;
        }
        foreach(GameObject go in GOToShow)
        {
            go.SetActive(false);
            nextIndex = 0;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Each click hides all objects and shows the next one; after the last, a click shows
            // all and resets. With three objects, clicks one to three show each alone, click four
            // shows all, click five shows the first again.
            if (nextIndex < GOToShow.Count)
            {
                hideGameObjects();
                GOToShow[nextIndex].SetActive(true);
                if(t!=null)
                    t.text = GOToShow[nextIndex].name;
                nextIndex++;
            }
            else
            {
                nextIndex = 0;
                foreach(GameObject go in GOToShow)
                {
                    go.SetActive(true);
                }
            }
        }
    }

    private void hideGameObjects()
    {
        foreach(GameObject go in GOToShow)
        {
            go.SetActive(false);
        }
    }
}
