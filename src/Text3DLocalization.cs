/*
 * Sets this object's TextMesh to the table entry at EntryIndex for the system language when it
 * starts.
 */
using UnityEngine;

public class Text3DLocalization : LocalizationComponent
{
    TextMesh TextMeshRenderer;

    void Awake()
    {
        TextMeshRenderer = GetComponent<TextMesh>();
    }

    // Use this for initialization
    void Start ()
    {
        TextMeshRenderer.text = LocalizationManager.GetEntryText(EntryIndex);
	}
}
