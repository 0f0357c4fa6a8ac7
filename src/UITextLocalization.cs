/*
 * Sets this object's UI Text to the table entry at EntryIndex for the system language when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLocalization : LocalizationComponent
{
    Text TargetText;

    void Awake()
    {
        TargetText = GetComponent<Text>();
    }

    // Use this for initialization
    void Start ()
    {
        TargetText.text = LocalizationManager.GetEntryText(EntryIndex);
	}
}
