/*
 * Forwards VR clicks to the GameManager singleton with this object's name, so buttons are told
 * apart by GameObject name.
 */
using UnityEngine;

public class ButtonTestings : MonoBehaviour {

	// Use this for initialization
	void Awake ()
    {
        GetComponent<VRStandardAssets.Utils.VRInteractiveItem>().OnClick += onButtonClick;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void onButtonClick()
    {
        Singleton<GameManager>.Instance.onButtonClicked(gameObject.name);
    }
}
