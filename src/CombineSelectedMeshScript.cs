/*
 * Requires a MeshFilter and MeshRenderer on the same object and exposes create and clear flags and
 * a filter list; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineSelectedMeshScript : MonoBehaviour
{
    public bool Create;
    private bool Created;
    public List<MeshFilter> meshFilters;
    private CombineInstance[] combine;
    public bool Clear;

    // Use this for initialization
    void Start()
    {

    }
}
