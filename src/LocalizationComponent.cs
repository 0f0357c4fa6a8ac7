/*
 * Base for the localization components; EntryIndex is the 1-based table row that the text
 * localizers pass to LocalizationManager.GetEntryText.
 */
using UnityEngine;

public class LocalizationComponent : MonoBehaviour
{
    public int EntryIndex;
}
