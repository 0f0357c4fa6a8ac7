// The texts and pictures the game localises, as the scenes carry them: the sheet's components
// (LocalizationSheet.csv, rows EN;FR;ES;DE;IT) on the main menu and the in-game menu; the tutorial
// texts (TutorialSwitchCase with the translation JSON of the system language) in the intros, the
// first levels, the artifacts gallery and the credits; and the translation tool scene (CSVReader).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The sheet's rows the main menu shows: the block labels (1..3), the option labels (4..6), the
    // clear-save question (7) and the update notice (8); the in-game menu's titles are rows 9..11.
    static void MenuTexts(Transform menu, Transform prefabs)
    {
        string[] blocks = { "Play", "Options", "Artifacts" };
        for (int i = 0; i < blocks.Length; i++)
            Add<TextMesh>("Label", menu.Find(blocks[i]), new Vector3(0, 0, -0.3f)).gameObject.AddComponent<Text3DLocalization>().EntryIndex = i + 1;
        menu.Find("Logo").gameObject.AddComponent<Sprite2DLocalization>().LocalizationSprites = PerLanguage(code => new Sprite { name = "Logo_" + code });
        Add<MeshRenderer>("Subtitle", menu, new Vector3(0, 2, 0)).gameObject.AddComponent<Mesh3DLocalization>().LocalizationMeshes = PerLanguage(code => new Material(Shader.Find("Standard")) { name = "Subtitle_" + code });

        Transform options = menu.Find("OptionsMenu/OptionsButtons");
        var above = new Vector3(0, 0.6f, 0);
        Label(options.Find("MusicSlider"), 4, above);
        Label(options.Find("NoiseSlider"), 5, above);
        Label(options.Find("ClearSave"), 6, above);
        menu.Find("OptionsMenu/ClearSaveMenu/ClearSaveText").gameObject.AddComponent<UITextLocalization>().EntryIndex = 7;
        menu.Find("UpdateNotice/UpdateText").gameObject.AddComponent<UITextLocalization>().EntryIndex = 8;
        Add<Image>("ControlsPicture", options, new Vector3(4, 0, 0)).gameObject.AddComponent<UIImageLocalization>().LocalizationImages = PerLanguage(code => new Sprite { name = "Controls_" + code });
        Add<GameObjectPrefabLocalization>("About", options, new Vector3(-4, 0, 0)).LocalizationPrefabs = PerLanguage(code => Add<Text>("About_" + code, prefabs).gameObject);

        var gallery = menu.Find("Gallery").GetComponent<MainMenuArtifactsManager>();
        Tutorial("Hint", gallery.RotationTutorialGameObject.transform, Vector3.zero, "SWIPE TO ROTATE THE ARTIFACT");
    }

    static void MenuTitles(InGameMenuManager menu)
    {
        var above = new Vector3(0, 2.4f, 3);
        Label(menu.PauseMenuContainer.transform, 9, above);
        Label(menu.GameoverMenuContainer.transform, 10, above);
        Label(menu.QuitGameGO.transform, 11, above);
    }

    static void Label(Transform parent, int entry, Vector3 position)
    {
        Add<Text>("Label", parent, position).gameObject.AddComponent<UITextLocalization>().EntryIndex = entry;
    }

    // One placeholder a language of the sheet, named by its code.
    static FLocalizationObjects PerLanguage(Func<string, UnityEngine.Object> make)
    {
        return new FLocalizationObjects { English = make("EN"), French = make("FR"), Spanish = make("ES"), German = make("DE"), Italian = make("IT") };
    }

    // The tutorial texts of a scene, in the scene's English (the wording on GearVR before translation).
    static readonly Dictionary<string, string[]> TutorialTexts = new Dictionary<string, string[]>
    {
        { "lvl00_intro0", new[] { "FOCUS ON THE WARP TO TELEPORT" } },
        { "lvl01", new[] { "YOU CAN TELEPORT TO ANY WARP YOU SEE" } },
        { "lvl04", new[] { "FOCUS ON A BLOCK TO MOVE IT", "TAP TO RELEASE THE BLOCK" } },
        { "lvl06", new[] { "HOLD THEN ROTATE THE BLOCK" } },
        { "lvl08", new[] { "HOLD THEN ROTATE THE WHEEL" } },
        { "lvl10", new[] { "HOLD THEN SHIFT THE LEVER" } },
        { "lvl00_intro1", new[] { "LOOK WHERE YOU WANT TO FLY" } }
    };

    static void Tutorials(string scene)
    {
        string[] texts;
        if (TutorialTexts.TryGetValue(scene, out texts))
            for (int i = 0; i < texts.Length; i++)
                Tutorial("Tutorial" + (i + 1), null, new Vector3(-2 + 4 * i, 2.5f, 4), texts[i]);
    }

    // A tutorial text: TutorialSwitchCase on the root, its first child the canvas with the text, the
    // press icon (kept for the head wording) and the controller icon (shown on GearVR).
    static TutorialSwitchCase Tutorial(string name, Transform parent, Vector3 position, string text)
    {
        var tutorial = Add<TutorialSwitchCase>(name, parent, position);
        Transform canvas = Add<Canvas>("Canvas", tutorial.transform).transform;
        tutorial.tutorialText = Add<Text>("Text", canvas);
        tutorial.tutorialText.text = text;
        tutorial.tutorialText.fontSize = 60;
        tutorial.tutorialText.resizeTextForBestFit = true;
        tutorial.tutorialText.resizeTextMaxSize = 80;
        tutorial.img = Add<Image>("PressIcon", canvas, new Vector3(0, -0.5f, 0));
        tutorial.img.sprite = new Sprite { name = "icon_press2" };
        tutorial.imgToshow = Add<Image>("ControllerIcon", canvas, new Vector3(0, -0.5f, 0));
        tutorial.imgToshow.sprite = new Sprite { name = "icon_controller" };
        tutorial.imgToshow.gameObject.SetActive(false);
        return tutorial;
    }

    // The credits' closing line, a standard text of the translation sheet.
    static void ThanksText()
    {
        TutorialSwitchCase thanks = Tutorial("ThanksText", null, new Vector3(0, 1.6f, 5), "THANKS FOR PLAYING!");
        thanks.tutorialText.name = "Thanks";
        thanks.specialCase = true;
    }

    // The translation tool: CSVReader reads CsvGameRangi and writes one JSON a language column.
    static void Translations()
    {
        Add<CSVReader>("CSVReader");
    }
}
