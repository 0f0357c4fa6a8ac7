/*
 * Holds per-language asset slots and a lazily loaded text table for localization. The table file
 * is read from Resources, split into a flat cell array, and indexed by entry row and system
 * language. The language enum's order fixes both the slot picked by index and the table column,
 * with five cells per row.
 */
using UnityEngine;

/// <summary>
/// Values 0 to 4 in this order double as the table column offsets and as the ints accepted by
/// GetObjectByIndex.
/// </summary>
public enum EGameLanguage { ENGLISH, FRENCH, SPANISH, GERMAN, ITALIAN };

[System.Serializable] public struct FLocalizationObjects
{
    public Object English;
    public Object French;
    public Object Spanish;
    public Object German;
    public Object Italian;

    public Object GetObjectByLanguage(EGameLanguage GameLanguage)
    {
        switch (GameLanguage)
        {
            case EGameLanguage.ENGLISH:
                return English;
            case EGameLanguage.FRENCH:
                return French;
            case EGameLanguage.SPANISH:
                return Spanish;
            case EGameLanguage.GERMAN:
                return German;
            case EGameLanguage.ITALIAN:
                return Italian;

            // Values outside the enum, such as GetObjectByIndex(7), fall back to English.
            default:
                return English;
        }
    } 

    public Object GetObjectByIndex(int Index)
    {
        return GetObjectByLanguage((EGameLanguage)Index);
    }
}

[System.Serializable] public struct LocalizationManager
{
    /// <summary>
    /// Must equal both the number of cells per table row and the number of enum values, since
    /// GetEntryText multiplies by it.
    /// </summary>
    static public readonly int LanguagesCount = 5;
    static public string LocalizationFileFullPath = "LocalizationSheet";

    static private TextAsset m_LocalizationFile;
    [SerializeField]
    static private string[] m_TableArray;
    /// <summary>
    /// Loads once and caches the result; if the asset is absent it returns null and tries again on
    /// the next read.
    /// </summary>
    public static TextAsset LocalizationFile
    {
        get
        {
            TextAsset Output;
            if (m_LocalizationFile != null)
                Output = m_LocalizationFile;
            else
            {
                Output = (TextAsset)Resources.Load(LocalizationFileFullPath); 
                m_LocalizationFile = Output;
            }

            return Output;
        }
    }

    /// <summary>
    /// Runs Initialize whenever the array is null or empty, so it can still return null when the
    /// file is missing.
    /// </summary>
    public static string[] TableArray
    {
        get
        {
            if (!IsValid())
            {
                Initialize();
            }
            return m_TableArray;
        }
    }

    public static void Initialize()
    {
        if (LocalizationFile != null)
        {
            Debug.Log("Initialized");
            // Both ';' and '\n' end a cell, so the table becomes one flat array with no row
            // structure; only trailing newlines are trimmed.
            m_TableArray = LocalizationFile.text.TrimEnd('\n').Split(new char[] { ';', '\n' });
        }
    }

    public static bool IsValid() { return ((m_TableArray != null) && (m_TableArray.Length > 0)); }

    public static bool IsValidIndex(int Index)
    {
        if (!IsValid())
            Initialize();

        if (!IsValid())
            return false;

        return (Index >= 0) && (Index < TableArray.Length);
    }

    /// <summary>
    /// Only French, Spanish, German and Italian map to their own language; every other system
    /// language uses English.
    /// </summary>
    public static EGameLanguage GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return EGameLanguage.FRENCH;
            case SystemLanguage.Spanish:
                return EGameLanguage.SPANISH;
            case SystemLanguage.German:
                return EGameLanguage.GERMAN;
            case SystemLanguage.Italian:
                return EGameLanguage.ITALIAN;

            default:
                return EGameLanguage.ENGLISH;
        }
    }

    public static int GetSystemLanguageIndex()
    {
        return (int)GetSystemLanguage();
    }

    public static string GetEntryText(int EntryIndex)
    {
        // Rows are 1-based with five cells each: EntryIndex 3 in French (1) reads cell (3 - 1) * 5
        // + 1 = 11, while EntryIndex 0 gives a negative index and the error text.
        int ArrayIndex = (EntryIndex - 1) * LanguagesCount + GetSystemLanguageIndex();

        if(IsValidIndex(ArrayIndex))
        {
            return TableArray[ArrayIndex];
        }

        return "Localization Error !";
    }
}
