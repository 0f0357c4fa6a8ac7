/*
 * Culls scene meshes against one camera by hand. Start collects every MeshRenderer that is enabled
 * and in an active hierarchy at that moment. Renderers that are disabled or inactive then are
 * never managed. The first Update only removes destroyed entries. Each later Update recomputes the
 * camera's frustum and enables each listed renderer whose bounds touch it, disabling the rest. In
 * the editor, OnDrawGizmos outlines every renderer found at Start in cycling colours.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomOptimizationScript : MonoBehaviour
{
    #region VARIABLES
    public Camera MainCamera;
    private List<MeshRenderer> ValidMeshes = new List<MeshRenderer>();
    Plane[] CameraPlanes;
    List<MeshRenderer> Lines;
    Color[] colors = new Color[] { Color.green, Color.red, Color.blue, Color.black, Color.yellow, Color.magenta, Color.cyan, Color.white }; //An Array Color of each Surfaces Colors
    MeshRenderer[] SceneMeshes;
    public bool isSpecialCheckApplied; //States check are applied
    #endregion

    #region METHODS
    void Start()
    {
        SceneMeshes = FindObjectsOfType<MeshRenderer>();

        foreach (MeshRenderer mesh in SceneMeshes)
        {
            if (!mesh.enabled || !mesh.gameObject.activeInHierarchy) { continue; }
            ValidMeshes.Add(mesh);
        }

    }
    //Check for nullreference for every object in the ValidMeshes List
    private void ApplySpecialCheck()
    {
        isSpecialCheckApplied = true;
        // Unity's overloaded == makes destroyed renderers compare equal to null, so this drops any
        // destroyed between Start and the first Update.
        ValidMeshes.RemoveAll(meshRenderer => meshRenderer == null);
    }

    void Update()
    {
        if (!isSpecialCheckApplied) //Runs only once, check for any empty Element in the List
        {
            ApplySpecialCheck();
        }
        else
        {
            // With no camera assigned, renderers keep whatever enabled state they last had.
            if (MainCamera == null) { return; }
            CameraPlanes = GeometryUtility.CalculateFrustumPlanes(MainCamera);
            foreach (MeshRenderer meshRenderer in ValidMeshes)
            {
                if (meshRenderer != null)
                {
                    // TestPlanesAABB is true when the bounds box is inside or crosses the frustum,
                    // so meshes that are only partly visible stay enabled.
                    if (GeometryUtility.TestPlanesAABB(CameraPlanes, meshRenderer.bounds))
                    {
                        if (!meshRenderer.enabled)
                        {
                            meshRenderer.enabled = true;
                        }
                    }
                    else
                    {
                        if (meshRenderer.enabled)
                        {
                            meshRenderer.enabled = false;
                        }
                    }
                }
                else
                {
                    continue;
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (SceneMeshes == null) { return; }
        int i = 0;
        foreach (MeshRenderer Surface in SceneMeshes)
        {

            // The modulo cycles through the eight colours, so the ninth renderer is drawn green
            // again.
            Gizmos.color = colors[i % colors.Length];
            if (Surface != null)
            {
                Gizmos.DrawWireCube(Surface.bounds.center, Surface.bounds.size);
            }

            i++;
        }
    }
    #endregion
}
