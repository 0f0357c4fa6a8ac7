/*
 * Prepares a tutorial UI Text at Start: ensures TutStrings is loaded, applies font sizing per
 * system language, then either translates once (specialCase) or swaps text and icons for the
 * current control scheme. Update watches PlatformDetector's scheme and reruns the conversion
 * whenever it changes. GearText keeps the text from Start, so leaving GearVR restores it before
 * looking up head-control wording.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSwitchCase : MonoBehaviour {
    public Text tutorialText;
    private string GearText;
    public Image img, imgToshow;
    public bool showOnlyForController, showOnlyForGear;
    /// <summary>
    /// Scheme last applied, compared in Update to detect changes.
    /// </summary>
    EOControlScheme state;
    public bool specialCase, forceBestFit,checkOnlyCharacter;

	void Start () {
        // Shared static data is initialised once across all instances.
        if(!TutStrings.initialized)
        {
            TutStrings.TutStringsInit();
        }

        // Fixed font sizes replace best-fit; objects whose name contains "story" get the smaller
        // size 52.
        if (Application.systemLanguage==SystemLanguage.Japanese)
        {
            tutorialText.resizeTextForBestFit = false;
            tutorialText.fontSize = 116;
            tutorialText.resizeTextMaxSize = 116;

            if (name.ToLower().ToLower().Contains("story"))
            {
                tutorialText.fontSize = 52;
                
            }
        }

        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            tutorialText.resizeTextForBestFit = false;
            tutorialText.fontSize = 116;
            tutorialText.resizeTextMaxSize = 300;

            if (name.ToLower().ToLower().Contains("story"))
            {
                tutorialText.fontSize = 52;
            }
        }

        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Korean)
        {
            tutorialText.resizeTextForBestFit = false;
            tutorialText.fontSize = 140;
            tutorialText.resizeTextMaxSize = 300;

            if (name.ToLower().ToLower().Contains("story"))
            {
                tutorialText.fontSize = 52;
            }
        }

        // forceBestFit turns auto-sizing back on after the language overrides.
        if(forceBestFit)
        {
            tutorialText.resizeTextForBestFit = forceBestFit;
        }


        if(tutorialText.name=="Thanks")
        {
            tutorialText.resizeTextMaxSize = 300;
        }

        // Snapshot taken before any conversion rewrites the text.
        GearText = tutorialText.text;
        
        // Special-case text is translated once with no scheme handling; Update skips it too.
        if(specialCase)
        {
            TutStrings.GetTranslationOf(tutorialText,checkOnlyCharacter);
            return;
        }

        StartTutoConversion();
    }

    void StartTutoConversion()
    {
        // Each run starts visible; later branches may hide it again.
        ShowTuto();
        state = PlatformDetector.Instance.currentControlScheme;

        // On GearVR, objects marked showOnlyForGear skip this branch and reach the final one,
        // which hides them.
        if (PlatformDetector.Instance.currentControlScheme== EOControlScheme.GearVR && !showOnlyForGear)
        {
            //Caso já tenha sido setado na imagem o sprite, é preciso DISABLE a imagem antes de alterar o texto
            if (img != null && img.sprite!=null && img.sprite.name == "icon_press2")
            {
                img.enabled = false;
            }

            if(imgToshow!=null)
            {
                imgToshow.gameObject.SetActive(true);
            }

            bool foundInTutorial = false;

            // Any contained key replaces the whole text, with no length check unlike
            // GetTranslationOf.
            foreach (string s in TutStrings.dicStrings.Keys)
            {
                if (tutorialText.text.ToLower().Contains(s.ToLower()))
                {
                    tutorialText.text = TutStrings.dicStrings[s];
                    foundInTutorial = true;
                }
            }

            if (!foundInTutorial)
            {
                foreach (string s in TutStrings.translationValues.gameValuesStandard)
                {
                    string tempS = s;

                    if (tempS.Contains("[HANDCONTROL]"))
                    {
                        tempS = tempS.Replace("[HANDCONTROL]", string.Empty);
                    }

                    if (tempS.Contains("[HEADCONTROLLER]"))
                    {
                        tempS = tempS.Replace("[HEADCONTROLLER]", string.Empty);
                    }

                    // Exact case-insensitive match after tags are stripped.
                    if (tutorialText.text.ToLower() == tempS.ToLower())
                    {
                        tutorialText.text = TutStrings.translationValues.gameValuesStandardTranslate[TutStrings.translationValues.gameValuesStandard.IndexOf(s)];
                    }
                }
            }

        }

        else if (img!=null && img.sprite!=null && img.sprite.name =="icon_press2" && PlatformDetector.Instance.currentControlScheme != EOControlScheme.GearVR)
        {
            // Controller-only objects are hidden off GearVR when this icon is present.
            if (showOnlyForController)
            {
                HideTuto();
                return;
            }

            // Restores the Start text, since an earlier GearVR pass may have replaced it.
            if(GearText!=tutorialText.text)
            {
                tutorialText.text = GearText;
            }

            img.enabled = true;
            if (imgToshow != null)
            {
                imgToshow.gameObject.SetActive(false);
            }

            bool foundInTutorial = false;

            foreach (string s in TutStrings.dicStringsHead.Keys)
            {
                if (tutorialText.text.ToLower().Contains(s.ToLower()))
                {
                    tutorialText.text = TutStrings.dicStringsHead[s];
                    foundInTutorial = true;
                }
            }

            if (!foundInTutorial)
            {
                foreach (string s in TutStrings.translationValues.gameValuesStandard)
                {
                    string tempS = s;
                    
                    if (tempS.Contains("[HANDCONTROL]"))
                    {
                        tempS = tempS.Replace("[HANDCONTROL]", string.Empty);
                    }

                    if (tempS.Contains("[HEADCONTROLLER]"))
                    {
                        tempS = tempS.Replace("[HEADCONTROLLER]", string.Empty);
                    }


                    if (tutorialText.text.ToLower() == tempS.ToLower())
                    {
                        tutorialText.text = TutStrings.translationValues.gameValuesStandardTranslate[TutStrings.translationValues.gameValuesStandard.IndexOf(s)];
                    }
                }
            }

        }

        else if (showOnlyForGear)
        {
            HideTuto();
        }
        
    }

    /// <summary>
    /// Toggles only the first child, so the object needs at least one child.
    /// </summary>
    public void HideTuto()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowTuto()
    {
       transform.GetChild(0).gameObject.SetActive(true);
    }

    void Update () {
        if(specialCase)
            return;

        if (PlatformDetector.Instance.currentControlScheme != state)
        {
            state = PlatformDetector.Instance.currentControlScheme;
            StartTutoConversion();
        }
	}
}
