/*
 * Keeps a single object alive across scene loads that quits the app when Escape, the Android back
 * key, is released. Awake keeps the first instance and destroys later copies.
 */
using UnityEngine;

public class QuitGameIFReturnClicked : MonoBehaviour {
    private static QuitGameIFReturnClicked Instance;

    private bool isQuittingMenuActive = false;

	void Awake () {
        // if the singleton hasn't been initialized yet
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Prevent this game object from dissapearing at the start of a new scene. By default, a game object will be destroyed at a scene change event.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Quit();
        }
	}

    // Active quitting
    public void Quit()
    {
        Debug.Log("Quitting App");
        // Application.Quit has no effect in the editor, so the log line is the only visible sign
        // there.
        Application.Quit();
    }
}
