/*
 * Shows updateObject once, on the first run without the "OldPlayer" key and only if the first
 * level is already finished. UpdateButton hides it again.
 */
using UnityEngine;

public class OldPlayerCheck : MonoBehaviour {

    public GameObject updateObject;

	// Use this for initialization
	void Start ()
    {
        CheckInit();
    }

    private void CheckInit()
    {
        if(!PlayerPrefs.HasKey("OldPlayer"))
        {
            // Set before the level check, so players who haven't finished it never see the notice
            // later.
            PlayerPrefs.SetInt("OldPlayer", 1);
            if(SavingSystemStaticLibrary.IsFirstLevelFinished())
            {
                updateObject.SetActive(true);
                PlayerPrefs.SetInt("OldPlayer", 1);
            }
        }
    }

    public void UpdateButton()
    {
        updateObject.SetActive(false);
    }

}
