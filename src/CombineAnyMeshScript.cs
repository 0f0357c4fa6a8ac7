/*
 * Declares a component that needs a MeshFilter and MeshRenderer and holds a mesh filter list and
 * two flags; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineAnyMeshScript : MonoBehaviour
{
    public bool Create = false;
    public bool Created = false;
    public List<MeshFilter> meshFilters;
    // Use this for initialization
    void Start()
    {
    }

    private CombineInstance[] combine;
}
