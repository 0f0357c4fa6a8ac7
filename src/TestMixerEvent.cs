/*
 * Exposes FireEvent, which writes a fixed message to the Unity console.
 */
using UnityEngine;

public class TestMixerEvent : MonoBehaviour {

	public TestMixerEvent () {
		
	}
	
	public void FireEvent()
    {
        Debug.Log("Event color filled fired");
    }
}
