using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Examples;
using Xunit;

// Localised texts and assets (J27), tutorial and story texts by language (J28), soundtracks and
// sounds (J29) and the translation files made from the sheet (J30).
public class TextAndSoundTests
{
    // A new run on a save past the first level (so the menu opens plainly) with these volumes.
    static Host Run(string scene, string language = "English", float music = 1f, float noise = 1f, string device = "daydream")
    {
        TutStrings.initialized = false; // loaded once a run of the program
        Play.Start("--scene", "menu");
        PlayerPrefs.SetInt("FirstLevelFinished", 1);
        PlayerPrefs.SetInt("OldPlayer", 1);
        SavingSystemStaticLibrary.SetMusicVolumeSaveData(music);
        SavingSystemStaticLibrary.SetNoiseVolumeSaveData(noise);
        return Play.Restart("--scene", scene, "--lang", language, "--device", device);
    }

    static T Get<T>(string path) where T : Component
    {
        return Play.Find(path).GetComponent<T>();
    }

    // J27: the menu's texts show their sheet entry in French; the sprite, material, image and prefab follow.
    [Fact]
    public void MenuTextsAndAssetsFollowTheSheetInTheSystemLanguage()
    {
        Run("menu", "French").Do("wait 2", "controller on", "look Menu/Options", "click", "wait 2");
        Assert.Equal("JOUER", Get<TextMesh>("Menu/Play/Label").text);
        Assert.Equal("Logo_FR", Get<SpriteRenderer>("Menu/Logo").sprite.name);
        Assert.Equal("Subtitle_FR", Get<MeshRenderer>("Menu/Subtitle").sharedMaterial.name);
        const string options = "Menu/OptionsMenu/OptionsButtons/";
        Assert.Equal("MUSIQUE", Get<Text>(options + "MusicSlider/Label").text);
        Assert.Equal("Controls_FR", Get<Image>(options + "ControlsPicture").sprite.name);
        Assert.NotNull(Play.Find(options + "About/About_FR(Clone)"));
    }

    // J27: the sheet's last cell is the last language of the last row; outside it, the error text.
    [Fact]
    public void EntriesOutsideTheSheetShowTheError()
    {
        Application.systemLanguage = SystemLanguage.Italian;
        Assert.Equal("USCIRE DAL GIOCO?", LocalizationManager.GetEntryText(11));
        Assert.Equal("Localization Error !", LocalizationManager.GetEntryText(12));
        Assert.Equal("Localization Error !", LocalizationManager.GetEntryText(0));
    }

    // J27: an empty cell keeps every later entry in its own language.
    [Fact]
    public void AnEmptyCellKeepsTheLaterEntriesInTheirLanguage()
    {
        File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "SheetWithGap.csv"), "PLAY;;JUGAR;SPIELEN;GIOCA\nOPTIONS;OPTIONS;OPCIONES;OPTIONEN;OPZIONI\n");
        FieldInfo cache = typeof(LocalizationManager).GetField("m_LocalizationFile", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            LocalizationManager.LocalizationFileFullPath = "SheetWithGap";
            cache.SetValue(null, null);
            LocalizationManager.Initialize();
            Application.systemLanguage = SystemLanguage.Spanish;
            Assert.Equal("OPCIONES", LocalizationManager.GetEntryText(2));
        }
        finally
        {
            LocalizationManager.LocalizationFileFullPath = "LocalizationSheet";
            cache.SetValue(null, null);
            LocalizationManager.Initialize();
        }
    }

    // J28: tutorial texts show the head wording of the language, with the sizes of its script, also
    // with the Daydream controller, and the controller wording on GearVR; story and credits texts
    // show their translation.
    [Fact]
    public void TutorialAndStoryTextsShowTheWordingOfTheLanguage()
    {
        Run("lvl00_intro0").Do("wait 1");
        var text = Get<Text>("Tutorial1/Canvas/Text");
        Assert.Equal(TutStrings.dicStringsHead["FOCUS ON THE WARP"], text.text);
        Assert.Contains("FOCUS ON THE WARP TO TELEPORT", text.text);
        Assert.True(text.resizeTextForBestFit);
        Assert.Equal(60, text.fontSize);

        Run("lvl00_intro0", "Japanese").Do("wait 1", "controller on", "wait 1");
        text = Get<Text>("Tutorial1/Canvas/Text");
        Assert.Equal("ワープを見つめてテレポートしよう", text.text);
        Assert.False(text.resizeTextForBestFit);
        Assert.Equal(116, text.fontSize);
        Assert.True(Get<Image>("Tutorial1/Canvas/PressIcon").enabled);

        Run("lvl00_intro0", "Japanese", device: "Oculus").Do("wait 1");
        Assert.Equal(TutStrings.dicStrings["FOCUS ON THE WARP"], Get<Text>("Tutorial1/Canvas/Text").text);
        Assert.NotEqual(TutStrings.dicStringsHead["FOCUS ON THE WARP"], Get<Text>("Tutorial1/Canvas/Text").text);
        Assert.True(Play.Find("Tutorial1/Canvas/ControllerIcon").activeSelf);

        Run("credits", "Japanese").Do("wait 0.5");
        Assert.Equal("遊んでくれてありがとう!", Get<Text>("ThanksText/Canvas/Thanks").text);
        Assert.Equal(300, Get<Text>("ThanksText/Canvas/Thanks").resizeTextMaxSize);
        Run("story", "French").Do("wait 0.5");
        Assert.StartsWith("Écoute. Entends-tu le rythme ?", Get<Text>("Story/Text1").text);
        TutStrings.initialized = false;
    }

    // J28: a tutorial text five characters longer than its key shows the key's wording too.
    [Fact]
    public void ATutorialTextFiveCharactersLongerThanItsKeyIsTranslated()
    {
        Application.systemLanguage = SystemLanguage.French;
        TutStrings.TutStringsInit();
        var text = new GameObject("Tip").AddComponent<Text>();
        text.text = "FOCUS ON THE WARP HERE";
        TutStrings.GetTranslationOf(text);
        Assert.Equal("VISE LE PORTAIL ET CLIQUE POUR TE TÉLÉPORTER", text.text);
        TutStrings.initialized = false;
    }

    // J29: each scene plays its soundtrack at the saved music volume, levels 14 and 22 none, level 9
    // AudioController's; buttons and gameplay play at the saved noise volume (squared).
    [Fact]
    public void ScenesPlayTheirSoundtrackAndSoundsAtTheSavedVolumes()
    {
        Run("menu", music: 0.5f, noise: 0.6f).Do("wait 2", "controller on", "look Menu/Options", "click", "wait 2", "look ClearSave", "click");
        var track = Get<AudioSource>("GameSoundManager/SoundTrack");
        Assert.Equal("MainMenuMusic", track.clip.name);
        Assert.True(track.isPlaying);
        Assert.Equal(0.5f * 0.761f, track.volume, 3);
        var ui = Get<AudioSource>("GameSoundManager/OneShot");
        Assert.Equal("ButtonClick", ui.lastOneShot.name);
        Assert.Equal(0.36f, ui.lastOneShotVolumeScale, 3);

        Play.Restart("--scene", "lvl03").Do("wait 2", "look Pads/Pad2", "wait 1.5");
        track = Get<AudioSource>("GameSoundManager(Clone)/SoundTrack");
        Assert.Equal("Map03", track.clip.name);
        Assert.True(track.isPlaying);
        Assert.Equal(0.5f * 0.761f, track.volume, 3);
        AudioSource pad = Get<Spawner>("Pads/Pad2").AS;
        Assert.Equal("Teleport", pad.lastOneShot.name);
        Assert.Equal(0.36f, pad.volume, 3);

        foreach (string silent in new[] { "lvl14", "lvl22" })
        {
            Play.Restart("--scene", silent).Do("wait 1");
            Assert.False(Get<AudioSource>("GameSoundManager(Clone)/SoundTrack").isPlaying);
        }

        // the flying level's music is AudioController's alone, at the saved music volume
        Play.Restart("--scene", "lvl09").Do("wait 1");
        Assert.False(Get<AudioSource>("GameSoundManager(Clone)/SoundTrack").isPlaying);
        Assert.Equal(0.5f, AudioController.instance.audioSrc.volume, 3);
    }

    // J30: the translation tool writes one JSON a language column into Resources, which TutStrings
    // loads; the English one is the ControllerTranslate the tool reads.
    [Fact]
    public void CsvReaderWritesOneJsonPerLanguageColumn()
    {
        string resources = Path.Combine(Application.dataPath, "Resources");
        string[] languages = File.ReadAllLines(Path.Combine(resources, "CsvGameRangi.csv"))[0].Split(';');
        Assert.Equal(10, languages.Length);
        foreach (string language in languages)
            File.Delete(Path.Combine(resources, language + ".json"));
        Play.Start("--scene", "translations").Do("wait 0.1");
        foreach (string language in languages)
            Assert.True(File.Exists(Path.Combine(resources, language + ".json")), language);
        Assert.Equal(File.ReadAllText(Path.Combine(resources, "ControllerTranslate.json")), File.ReadAllText(Path.Combine(resources, "English.json")));

        Application.systemLanguage = SystemLanguage.French;
        TutStrings.TutStringsInit();
        Assert.Equal("VISE LE PORTAIL ET CLIQUE POUR TE TÉLÉPORTER", TutStrings.dicStrings["FOCUS ON THE WARP"]);
        TutStrings.initialized = false;
    }

    // J30: a head row naming two keys, a plain row repeating a head row, an empty cell, quotes, a
    // backslash and Windows line ends leave every value in its column and each file readable.
    [Fact]
    public void CsvReaderKeepsEachValueInItsColumn()
    {
        string resources = Path.Combine(Application.dataPath, "Resources"), csv = Path.Combine(resources, "CsvGameRangi.csv");
        string original = File.ReadAllText(csv);
        string[][] cells = original.TrimEnd('\n').Split('\n').Select(row => row.Split(';')).ToArray();
        cells[1][0] += " YOU CAN TELEPORT";
        cells[24][2] = cells[1][2];
        cells[25][1] = "";
        cells[19][1] += " \"Chúkwú\" \\o/";
        try
        {
            File.WriteAllText(csv, string.Join("\r\n", cells.Select(row => string.Join(";", row))) + "\r\n");
            Play.Start("--scene", "translations").Do("wait 0.1");
            Func<string, TranslateJsonValues> read = language => JsonUtility.FromJson<TranslateJsonValues>(File.ReadAllText(Path.Combine(resources, language + ".json")));
            Assert.Equal(cells[1][2], read("Spanish").gameValuesStandardTranslate[5]);
            Assert.Equal(new[] { cells[19][1], "" }, new[] { read("French").gameValuesStandardTranslate[0], read("French").gameValuesStandardTranslate[6] });
            Assert.Equal(cells[25][9], read("Chinese").gameValuesStandardTranslate[6]);
        }
        finally
        {
            File.WriteAllText(csv, original);
            Play.Start("--scene", "translations").Do("wait 0.1");
        }
    }
}
