/*
 * Builds a flat ribbon mesh from this object's children, read in hierarchy order as a row of
 * points. Each pair of neighbouring children becomes one quad. The quad's far edge is pushed along
 * each point's forward direction (in this object's space) by that point's own width, or by
 * MeshWidth when its width is zero. refreshMesh rebuilds everything from scratch, so it can be
 * rerun after points move. Start runs it once, and Point.refreshMesh reaches it through the parent.
 * Every child needs a Point component, and this object needs a MeshFilter.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshGen : MonoBehaviour
{
    public float MeshWidth;

    List<GameObject> mPoints;
    List<Vector3> mVertices;
    List<int> mTriangles;
    List<Vector2> mUVs;
    int mTriIndex;


    // Use this for initialization
    void Awake()
    {
        mPoints = new List<GameObject>();
        mVertices = new List<Vector3>();
        mTriangles = new List<int>();
        mUVs = new List<Vector2>();
        mTriIndex = 0;
    }

    void Start()
    {
        refreshMesh();
    }

    public void refreshMesh()
    {
        mPoints = new List<GameObject>();
        mVertices = new List<Vector3>();
        mTriangles = new List<int>();
        mUVs = new List<Vector2>();

        mPoints.Clear();
        mVertices.Clear();
        mTriangles.Clear();
        mUVs.Clear();
        mTriIndex = 0;

        foreach (Transform child in transform)
        {
            mPoints.Add(child.gameObject);
        }


        // N children give N-1 quads, so zero or one child leaves an empty mesh; for example, 3
        // children give 8 vertices and 12 triangle indices.
        for (int i = 0; i < mPoints.Count - 1; i++)
        {
            mVertices.Add(mPoints[i].transform.localPosition);
            mVertices.Add(mPoints[i + 1].transform.localPosition);


            float width = mPoints[i + 1].GetComponent<Point>().HackMeshWidth;

            // A width of exactly zero means no override and falls back to the shared MeshWidth.
            if (width == 0)
            {
                mVertices.Add(mPoints[i + 1].transform.localPosition + mPoints[i + 1].transform.localRotation * Vector3.forward * MeshWidth);
            }
            else
            {
                mVertices.Add(mPoints[i + 1].transform.localPosition + mPoints[i + 1].transform.localRotation * Vector3.forward * width);

            }

            width = mPoints[i].GetComponent<Point>().HackMeshWidth;

            if (width == 0)
            {
                mVertices.Add(mPoints[i].transform.localPosition + mPoints[i].transform.localRotation * Vector3.forward * MeshWidth);
            }
            else
            {
                mVertices.Add(mPoints[i].transform.localPosition + mPoints[i].transform.localRotation * Vector3.forward * width);

            }
                   
            // Vertices run i, i+1, offset i+1, offset i, giving triangles (0,1,3) and (1,2,3)
            // relative to mTriIndex.
            mTriangles.AddRange(new int[] { mTriIndex, mTriIndex + 1, mTriIndex + 3, mTriIndex + 1, mTriIndex + 2, mTriIndex + 3 });

            mUVs.Add(new Vector2(0, 1));
            mUVs.Add(new Vector2(1, 1));
            mUVs.Add(new Vector2(1, 0));
            mUVs.Add(new Vector2(0, 0));

            // Quads share no vertices, so each one advances the base index by its own four.
            mTriIndex += 4;
        }

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        // Clearing first keeps old triangle indices from pointing past the end of a shorter new
        // vertex array.
        mesh.Clear();

        mesh.vertices = mVertices.ToArray();
        mesh.triangles = mTriangles.ToArray();
        mesh.uv = mUVs.ToArray();

        mesh.RecalculateNormals();
    }
    void Update()
    {

    }
}
