/*
 * Loads a per-language JSON text asset from Resources into TranslateJsonValues and builds two
 * dictionaries keyed by the tutorial strings, mapping to controller and head wording.
 * TutStringsInit must run before GetTranslationOf or the dictionaries and translationValues are
 * read. GetTranslationOf rewrites a UI Text in place, first against the tutorial keys, then
 * against standard game values with control tags stripped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists pair by index: entry i of tutoStrings matches entry i of tutoStringsController and
/// tutoStringsHead, and gameValuesStandard pairs likewise with gameValuesStandardTranslate.
/// </summary>
[Serializable]
public class TranslateJsonValues
{
    public List<string> tutoStrings;
    public List<string> tutoStringsController;
    public List<string> tutoStringsHead;
    public List<string> gameValuesStandard;
    public List<string> gameValuesStandardTranslate;
}

public static class TutStrings
{
    public static Dictionary<string,string> dicStrings = new Dictionary<string, string>();
    public static Dictionary<string,string> dicStringsHead = new Dictionary<string, string>();
    public static bool initialized = false;
    public static string systemLang = Application.systemLanguage.ToString();
    public static TranslateJsonValues translationValues;
    static TextAsset txt;

    public static void TutStringsInit(bool forceControllerTranslate = false)
    {
        systemLang = Application.systemLanguage.ToString();
        // All three Chinese variants share one asset named Chinese.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage==SystemLanguage.ChineseTraditional)
            systemLang = "Chinese";

        txt = Resources.Load<TextAsset>(systemLang);

        // Falls back to English when no asset matches the system language name.
        if (txt == null)
            txt = Resources.Load<TextAsset>("English");
        
        // Forcing controller text overrides the language choice entirely.
        if (forceControllerTranslate)
            txt = Resources.Load<TextAsset>("ControllerTranslate");

        DeserializeInto(txt);
        SetDictionary();
        initialized = true;
        Debug.Log("SH");
    }

    public static void SetDictionary()
    {
        dicStrings = new Dictionary<string, string>();
        dicStringsHead = new Dictionary<string, string>();

        // Dictionary.Add throws on a duplicate key, so tutoStrings entries must be distinct and
        // the controller and head lists at least as long.
        for (int i=0; i<translationValues.tutoStrings.Count; i++)
        {
            dicStrings.Add(translationValues.tutoStrings[i], translationValues.tutoStringsController[i]);
            dicStringsHead.Add(translationValues.tutoStrings[i], translationValues.tutoStringsHead[i]);
        }
    }

    static void DeserializeInto(TextAsset txt)
    {
        translationValues = JsonUtility.FromJson<TranslateJsonValues>(txt.text);
    }

    public static void GetTranslationOf(UnityEngine.UI.Text key, bool checkOnlyContainedChar = false)
    {
        bool foundInTutorial = false;

        // A key matches when the text contains it case-insensitively and is exactly as long or 5
        // characters longer; a 12-character key matches 12- or 17-character text. Each match
        // overwrites the text, and later keys test the replaced text.
        foreach (string s in dicStrings.Keys)
        {
            if(key.text.ToLower().Contains(s.ToLower()))
            {
                if(key.text.Length==s.Length || key.text.Length == s.Length+5 || key.text.Length == s.Length-5)
                {
                    key.text = dicStrings[s];
                    foundInTutorial = true;
                }
            }
        }

        if(!foundInTutorial)
        {
            foreach (string s in translationValues.gameValuesStandard)
            {
                string tempS = s;

                // Tags are removed before comparing so tagged entries match plain text, while the
                // translation lookup still uses the untouched entry, whose first occurrence
                // IndexOf returns.
                if (tempS.Contains("[HANDCONTROL]"))
                {
                    tempS = tempS.Replace("[HANDCONTROL]", string.Empty);
                }

                if (tempS.Contains("[HEADCONTROLLER]"))
                {
                    tempS = tempS.Replace("[HEADCONTROLLER]", string.Empty);
                }

                if (!checkOnlyContainedChar)
                {
                    if (key.text.ToLower() == tempS.ToLower())
                    {
                        key.text = translationValues.gameValuesStandardTranslate[translationValues.gameValuesStandard.IndexOf(s)];
                    }
                }

                else
                {
                    // Loose mode compares only the first 20 characters: the entry must exceed 20
                    // characters and the text have at least 20.
                    if(tempS.Length>20 && key.text.Length>=20 && key.text.ToLower().Substring(0,20).Contains(tempS.ToLower().Substring(0,20)))
                    {
                        key.text = translationValues.gameValuesStandardTranslate[translationValues.gameValuesStandard.IndexOf(s)];
                    }
                }

            }
        }

    }

   


}
