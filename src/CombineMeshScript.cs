/*
 * Declares a component that needs a MeshFilter and MeshRenderer and holds mesh filter and colored
 * line lists; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshScript : MonoBehaviour
{
    public bool Create = false;
    private bool Created = false;
    public List<MeshFilter> meshFilters;
    public List<ColoredLineComponent> cl;

    private CombineInstance[] combine;
    void Start()
    {
    }
}
