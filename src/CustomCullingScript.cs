using UnityEngine;

public class CustomCullingScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if (GetComponent<MeshFilter>())
		{
			GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 100);
		}
		else if (GetComponent<SkinnedMeshRenderer>())
		{
			GetComponent<SkinnedMeshRenderer>().localBounds = new Bounds(Vector3.zero, Vector3.one * 100);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
