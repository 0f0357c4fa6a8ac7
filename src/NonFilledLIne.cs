/*
 * Merges the meshes of flagged colored lines into one combined mesh on a generated "NonFilledLine"
 * object and hides the source renderers. The registry lives in static fields: the filter list, the
 * generated object and the nfl instance. Awake resets them and builds the first merge. Every
 * static method reads nfl, so Awake must have run before any of them. Adding or removing a filter
 * rebuilds the whole combined mesh. Two recursive helpers check whether a line's or mixer's source
 * chain holds no real source.
 */
using System.Collections.Generic;
using UnityEngine;

public class NonFilledLine : MonoBehaviour
{
    public static NonFilledLine nfl;
    public Material mat;
    public List<MeshFilter> allLine = new List<MeshFilter>();
    public List<MeshFilter> allNonColoredLine = new List<MeshFilter>();
    public List<MeshFilter> allColoredLine = new List<MeshFilter>();

    public static List<MeshFilter> meshFilters = new List<MeshFilter>();
    public bool useMERGINGLINETOOL = true;
    private static GameObject obj = null;

    private void Awake()
    {
        // Static fields survive scene loads in Unity, so they are cleared here before being filled
        // again.
        meshFilters = new List<MeshFilter>();
        allLine = new List<MeshFilter>();
        allNonColoredLine = new List<MeshFilter>();
        allColoredLine = new List<MeshFilter>();
        obj = null;
        nfl = this;
        GetNonFilledLine();
    }

    public static void GetNonFilledLine()
    {
        if (!nfl.useMERGINGLINETOOL)
            return;
        Debug.Log(nfl.allColoredLine.Count);
        var allLines = FindObjectsOfType<ColoredLineComponent>();
        foreach (var cl in allLines)
        {
            if (cl.useNFL)
            {
                meshFilters.Add(cl.gameObject.GetComponent<MeshFilter>());
                // The first flagged line's shared material becomes the material for the whole
                // merged mesh.
                if (nfl.mat == null)
                {
                    nfl.mat = cl.GetComponent<MeshRenderer>().sharedMaterial;
                }
                nfl.allNonColoredLine.Add(cl.gameObject.GetComponent<MeshFilter>());
            }
        }
        CreateMesh();
    }

    /// <summary>
    /// Follows Source through chained line components. For example, A with source line B and B with
    /// no source gives true; a source that is not a line component gives false.
    /// </summary>
    public static bool isLineSourceLineEmpty(ColoredLineComponent cl)
    {
        if (cl == null)
            return true;
        if (cl.Source == null)
            return true;
        if (cl.Source != null && (cl.Source as ColoredLineComponent) != null)
        {
            return isLineSourceLineEmpty((cl.Source as ColoredLineComponent));
        }
        return false;
    }

    /// <summary>
    /// Returns true only when every input's source is null, or is a mixer whose own inputs are all
    /// empty by the same test. A null mixer counts as not empty.
    /// </summary>
    public static bool isMixerLineswEmpty(MixerScript mixer)
    {
        Debug.Log("MIXER " + mixer);
        if (mixer == null) return false;
        foreach (var input in mixer.Inputs)
        {
            if (input.Source == null)
                continue;
            if (input.Source != null && (input.Source as MixerScript) == null)
            {
                return false;
            }
            if (isMixerLineswEmpty((input.Source as MixerScript)) == false)
            {
                return false;
            }
        }
        return true;

    }


    public static void RemoveNonFilledLine(MeshFilter lineMeshFilter)
    {
        if (!nfl.useMERGINGLINETOOL)
            return;
        // The Contains check keeps duplicates out and skips a rebuild when nothing changes;
        // AddNonFilledLine mirrors it.
        if (lineMeshFilter != null && meshFilters.Contains(lineMeshFilter))
        {
            meshFilters.Remove(lineMeshFilter);
            CreateMesh();
        }
    }

    public static void AddNonFilledLine(MeshFilter lineMeshFilter)
    {
        if (!nfl.useMERGINGLINETOOL)
            return;
        if (lineMeshFilter != null && !meshFilters.Contains(lineMeshFilter))
        {
            meshFilters.Add(lineMeshFilter);
            CreateMesh();
        }
    }

    public static void CreateMesh()
    {
        if (!nfl.useMERGINGLINETOOL)
            return;
        if (obj == null)
        {
            obj = new GameObject("NonFilledLine");
            obj.AddComponent<MeshFilter>();
            obj.AddComponent<MeshRenderer>();
            obj.transform.position = Vector3.zero;
        }

        int i = 0;

        // Each entry stores the line's local-to-world matrix, so the merged vertices are in world
        // space, matching the generated object placed at the origin.
        CombineInstance[] combine = new CombineInstance[meshFilters.Count];

        while (i < meshFilters.Count)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            i++;
        }

        // The previous combined mesh is destroyed before a new one is assigned, so each rebuild
        // does not leave an orphaned mesh behind.
        Destroy(obj.GetComponent<MeshFilter>().sharedMesh);
        obj.GetComponent<MeshFilter>().mesh = new Mesh();
        obj.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        obj.GetComponent<MeshRenderer>().sharedMaterial = nfl.mat;
        foreach (var mf in meshFilters)
        {
            mf.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
