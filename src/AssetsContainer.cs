/*
 * Gives scene-wide access to shared effect objects, layer masks and outline colors through one
 * component. Its accessor returns the cached instance, or searches the scene once and caches the
 * result.
 */
using UnityEngine;

[System.Serializable]
public struct OutlineColors
{
    public Color Focus;
    public Color FocusLost;
}

public class AssetsContainer : MonoBehaviour
{
    private static AssetsContainer instance;
    public LayerMask FxRaycastIgnoredLayers;
    public LineFillFXScript LineFX;

    public GameObject DustFXTwoOneAndHalf;

    public OutlineColors CubeOutlineColors;
    public GameObject[] BlockEffectsContainer;

    public static AssetsContainer Instance
    {
        get
        {
            if (instance != null)
                return instance;
            var obj = FindObjectOfType<AssetsContainer>();
            instance = obj;
            return obj;
        }
    }

    private void Awake()
    {
        // Runs on every scene start that holds this component, forcing quality level 0 and
        // applying the change at once.
        QualitySettings.SetQualityLevel(0, true);

        instance = this;
    }
}
