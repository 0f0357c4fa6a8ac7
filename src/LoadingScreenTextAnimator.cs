/*
 * Cycles the label through one, two and three trailing dots every 0.8 seconds, starting at once.
 */
using UnityEngine;

public class LoadingScreenTextAnimator : MonoBehaviour {

    private string loadingText;
    public UnityEngine.UI.Text loadingTextObject;
    int counter;

	// Use this for initialization
	void Start()
    {
        counter = 0;
        loadingText = "Loading";
        InvokeRepeating("LoadingTextAnim", 0.0f, 0.8f);
    }

    void LoadingTextAnim()
    {
        switch (counter)
        {
            case 0:
                loadingText = "Loading.";
                break;
            case 1:
                loadingText = "Loading..";
                break;
            case 2:
                loadingText = "Loading...";
                break;
            default:
                break;
        }
        loadingTextObject.text = loadingText;
        counter++;

        // Wraps the counter as 0, 1, 2, 0, so only the three cases are ever hit.
        if( counter > 2)
        {
            counter = 0;
        }
    }
}
