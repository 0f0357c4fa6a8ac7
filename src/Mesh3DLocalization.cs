/*
 * Swaps this object's MeshRenderer material for the one set for the system language when it
 * starts; the slot must hold a Material or be empty, or the cast throws.
 */
using UnityEngine;

public class Mesh3DLocalization : LocalizationComponent
{
    [SerializeField] public FLocalizationObjects LocalizationMeshes;

    MeshRenderer TargetMeshRenderer;

    void Awake()
    {
        TargetMeshRenderer = GetComponent<MeshRenderer>();
    }

    // Use this for initialization
    void Start ()
    {
        TargetMeshRenderer.material = (Material)LocalizationMeshes.GetObjectByLanguage(LocalizationManager.GetSystemLanguage());
	}
}
