/*
 * Declares a component whose Start and Update methods are empty.
 */
using UnityEngine;

public class SourceLineSwitcher : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
