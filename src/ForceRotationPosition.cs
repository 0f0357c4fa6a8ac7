using UnityEngine;

public class ForceRotationPosition : MonoBehaviour {
    public Transform parToFollow;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // position + rotation
        transform.position = parToFollow.position;
        transform.rotation = parToFollow.rotation;

    }
}
