/*
 * Marks one ribbon point, drawn as a cyan editor sphere, with a nonzero HackMeshWidth overriding
 * width and refreshMesh rebuilding the parent MeshGen.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public float HackMeshWidth;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position, 0.1F);
    }

    public void refreshMesh()
    {
        transform.parent.GetComponent<MeshGen>().refreshMesh();
    }
}
