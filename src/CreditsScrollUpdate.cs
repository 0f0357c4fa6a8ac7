/*
 * Scrolls its object upward at Speed world units per second. In scenes whose name contains menu,
 * it jumps back to the start once the anchored height reaches 3100, looping the roll.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static ScenesStaticLibrary;

public class CreditsScrollUpdate : MonoBehaviour {

    bool IsInitialized = false;
    Vector3 InitialLocation;

    public float Speed = 50.0f;
    
    string activeSceneName;

    // Start is called before the first frame update
    void Start() {
        // OnEnable runs before Start on the first activation, so the flag stops OnEnable from
        // restoring a location not yet recorded; later re-enables restart the scroll from the top.
        if (IsInitialized == false) {
            InitialLocation = transform.position;
            IsInitialized = true;
            activeSceneName = SceneManager.GetActiveScene().name.ToLower();
        }
    }

    void OnEnable() {
        if(IsInitialized == true) {
            transform.position = InitialLocation;
        }
    }

    // Update is called once per frame
    void Update() {
        transform.position += Vector3.up * Speed * Time.deltaTime;
        if (activeSceneName.Contains("menu")) {
            if (GetComponent<RectTransform>().anchoredPosition.y >= 3100.0f) {
                transform.position = InitialLocation;
            }
        }
        
    }
}
