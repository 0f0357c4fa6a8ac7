// The main menu scene: the logo and three block buttons that open their sections (level tiles in
// two worlds, options with the volume sliders and the clear-save sub-menu, the artifacts gallery),
// and the update notice for old players. The player stands at the origin and looks along +z.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The artifact pieces and the levels they lie in (ELEPHANT, KNIFE, MASK; three pieces each).
    public static readonly int[] ArtifactLevels = { 3, 5, 7, 10, 12, 16, 18, 20, 21 };

    /// <summary>
    /// Builds the artifact table from ArtifactLevels: entry i becomes artifact i / 3 and piece i %
    /// 3, so each run of three entries forms one artifact. For example, i = 4 gives artifact 1,
    /// piece 1, in level 12.
    /// </summary>
    public static ArtifactsManager Artifacts()
    {
        var artifacts = Add<ArtifactsManager>("ArtifactsManager");
        artifacts.ArtifactPiecesInfoList = new List<FArtifactPieceInfo>();
        // The enum values come only from the index, so reordering ArtifactLevels changes which
        // piece lies in which level, not which pieces exist.
        for (int i = 0; i < ArtifactLevels.Length; i++)
            artifacts.ArtifactPiecesInfoList.Add(new FArtifactPieceInfo { ArtifactType = (EArtifactType)(i / 3), ArtifactPieceType = (EArtifactPieceType)(i % 3), LevelIndex = ArtifactLevels[i] });
        return artifacts;
    }

    /// <summary>
    /// Builds the player, the managers and the artifact table first, then the menu, whose three
    /// blocks each carry the section they open.
    /// </summary>
    static void MainMenu()
    {
        Player();
        Managers();
        Artifacts();
        // A large flat collider 30 units ahead of the player, facing the menu.
        New("Room", null, new Vector3(0, 0, 30)).AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
        var ambience = Add<AudioSource>("Ambience");
        ambience.clip = new AudioClip { name = "MenuAmbience" };
        ambience.loop = true;
        ambience.gameObject.AddComponent<AudioSourceAutoVolume>();

        // The tile template built under this object stays inactive, so it never shows in the menu
        // itself.
        GameObject prefabs = New("MenuPrefabs");
        prefabs.SetActive(false);

        var menu = Add<MainMenuManager>("Menu", null, new Vector3(0, 1.6f, 10));
        menu.RangiLogoSprite = Add<SpriteRenderer>("Logo", menu.transform, new Vector3(0, 3, 0));

        // The update notice starts hidden, and its OK button calls the checker's UpdateButton.
        var old = Add<OldPlayerCheck>("OldPlayerCheck", menu.transform);
        old.updateObject = New("UpdateNotice", menu.transform, new Vector3(-7, 3, -1));
        Add<Text>("UpdateText", old.updateObject.transform);
        Button("UpdateOk", old.updateObject.transform, new Vector3(0, -1, 0), old.UpdateButton);
        old.updateObject.SetActive(false);

        // The three blocks sit at local x -4, 0 and 4, one row below the menu, and each is paired
        // with the section it opens.
        Block("Play", menu.transform, -4, LevelSection(menu.transform, prefabs.transform));
        Block("Options", menu.transform, 0, OptionsSection(menu.transform));
        Block("Artifacts", menu.transform, 4, GallerySection(menu.transform));
        MenuTexts(menu.transform, prefabs.transform);
    }

    /// <summary>
    /// Places a button 3 units below the menu's origin with a 3 × 1.5 × 0.5 collider;
    /// MenuManagerContainer is the section that this button opens.
    /// </summary>
    static void Block(string name, Transform menu, float x, MenuManagerBase section)
    {
        var block = Add<MenuBlockButtonScript>(name, menu, new Vector3(x, -3, 0));
        block.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 0.5f);
        block.HighlightMeshMesh = Add<MeshRenderer>("Highlight", block.transform);
        block.MenuManagerContainer = section;
    }

    static MainMenuScenesManager LevelSection(Transform menu, Transform prefabs)
    {
        // Builds the level section: the tile template, the sprites for every level, and one pivot
        // per world with its title, tile container and placeholder images.
        var levels = Add<MainMenuScenesManager>("Levels", menu, new Vector3(0, 0.5f, 0));

        var tile = Add<LevelSelectionButtonScript>("LevelTile", prefabs);
        tile.gameObject.AddComponent<Canvas>();
        tile.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.1f);
        tile.ButtonImagesList.Add(tile.gameObject.AddComponent<Image>());
        tile.ArtifactCanvas = Add<Canvas>("ArtifactCanvas", tile.transform);
        tile.ArtifactTextImage = New("ArtifactBadge", tile.ArtifactCanvas.transform);
        tile.LevelNumberContainer = New("LevelNumber", tile.transform);
        tile.SceneIndexText = Add<Text>("Number", tile.LevelNumberContainer.transform);
        levels.LevelSelectionButtonPrefab = tile;

        // Adds 22 sprite pairs in level order, with zero-padded names. For example, level 7 gets
        // "Level07" and "Level07Grey", at list index 6.
        for (int level = 1; level <= 22; level++)
            levels.LevelSelectionButtonSpritesList.Add(new FLevelSelectionButtonSprite
            {
                NormalSprite = new Sprite { name = "Level" + level.ToString("00") },
                GrayscaleSprite = new Sprite { name = "Level" + level.ToString("00") + "Grey" }
            });

        // world 1: levels 1..14, world 2: levels 15..22
        for (int world = 0; world < 2; world++)
        {
            Transform pivot = New("World" + (world + 1), levels.transform).transform;
            levels.WorldsPivotsList.Add(pivot);
            levels.WorldsTitlesTexList.Add(Add<Text>("Title" + (world + 1), pivot, new Vector3(0, 2, 0)));
            Transform tiles = New("Tiles", pivot).transform;
            levels.WorldSelectionButtonsContainersList.Add(tiles);
            // World 1 gets levels 1 to 14 and world 2 gets levels 15 to 22. All four per-world
            // lists are filled in the same order, so index 0 means world 1 in each of them.
            int first = world == 0 ? 1 : 15, last = world == 0 ? 14 : 22;
            for (int level = first; level <= last; level++)
            {
                // Lays the tiles out in rows of 7 from x = -3 to 3, with rows 1.2 apart. For
                // example, level 9 (i = 8) lands at (-2, -0.6), and level 22 (i = 7 in world 2)
                // lands at (-3, -0.6).
                int i = level - first;
                Add<Image>(level.ToString(), tiles, new Vector3(-3 + i % 7, 0.6f - 1.2f * (i / 7), 0));
            }
        }
        // Only world 1 has a "next" button, on its right, and only world 2 has a "previous"
        // button, on its left.
        Button("NextWorld", levels.WorldsPivotsList[0], new Vector3(5, 0, 0), levels.ShowNextWorldButtons);
        Button("PreviousWorld", levels.WorldsPivotsList[1], new Vector3(-5, 0, 0), levels.ShowPreviousWorldButtons);
        return levels;
    }

    static MainMenuOptionsManager OptionsSection(Transform menu)
    {
        // The two sliders sit at y 1 and -0.2, with the ClearSave button below them at -1.4.
        var options = Add<MainMenuOptionsManager>("OptionsMenu", menu, new Vector3(0, 0.5f, 0));
        options.OptionsButtonsContainer = New("OptionsButtons", options.transform);
        options.MusicSlider = Slider("Music", options.OptionsButtonsContainer.transform, 1f);
        options.NoiseSlider = Slider("Noise", options.OptionsButtonsContainer.transform, -0.2f);
        // OpenOptionsSubMenu(0) refers to the first entry of SubMenusContainersList, which is the
        // confirm menu added further down. Any sub-menu added before it would shift that index.
        Button("ClearSave", options.OptionsButtonsContainer.transform, new Vector3(0, -1.4f, 0), () => options.OpenOptionsSubMenu(0));

        GameObject confirm = New("ClearSaveMenu", options.transform);
        Add<Text>("ClearSaveText", confirm.transform, new Vector3(0, 1, 0));
        // Yes clears the save data, and No returns to the options buttons.
        Button("ClearSaveYes", confirm.transform, new Vector3(-1, 0, 0), options.ClearSaveData);
        Button("ClearSaveNo", confirm.transform, new Vector3(1, 0, 0), options.BackToOptionsMenu);
        options.SubMenusContainersList.Add(confirm);
        return options;
    }

    // A slider: its track from NameMin to NameMax, and the knob (NameKnob) on a handle moved along
    // it; while the knob is selected, a wide box around it keeps the gaze on the slider.
    static UISliderButton Slider(string name, Transform parent, float y)
    {
        // The track runs from local x -2 to 2, so it is 4 units long, and the knob's handle starts
        // at its centre.
        Transform slider = New(name + "Slider", parent, new Vector3(0, y, 0)).transform;
        Transform start = New(name + "Min", slider, new Vector3(-2, 0, 0)).transform;
        Transform end = New(name + "Max", slider, new Vector3(2, 0, 0)).transform;
        Transform handle = New(name + "Handle", slider).transform;
        var knob = Add<UISliderButton>(name + "Knob", handle);
        knob.gameObject.AddComponent<Canvas>();
        knob.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.01f);
        knob.ButtonImagesList.Add(knob.gameObject.AddComponent<Image>());
        knob.SliderStart = start;
        knob.SliderEnd = end;
        // The wide collider sits two levels below the knob, under "Track". At 10 units wide
        // against the knob's 0.5, it keeps the gaze on the slider while the knob is selected.
        knob.SelectedBoxCollider = New("Wide", New("Track", knob.transform).transform).AddComponent<BoxCollider>();
        knob.SelectedBoxCollider.size = new Vector3(10, 1, 0.01f);
        return knob;
    }

    static MainMenuArtifactsManager GallerySection(Transform menu)
    {
        // Builds one container per artifact at x -4, 0 and 4, each holding a count text and three
        // piece meshes under a pivot.
        var gallery = Add<MainMenuArtifactsManager>("Gallery", menu, new Vector3(0, 0.5f, 0));
        gallery.RotationTutorialGameObject = New("RotationTutorial", gallery.transform, new Vector3(0, 2, 0));
        gallery.TransparentMaterial = new Material(Shader.Find("Standard")) { name = "Transparent" };
        gallery.ArtifactContainersList = new List<FArtifactMenuContainer>();
        gallery.ArtifactPiecesList = new List<FArtifactPieces>();
        string[] names = { "Elephant", "Knife", "Mask" };
        for (int i = 0; i < 3; i++)
        {
            var container = Add<ArtifactMenuContainer>(names[i], gallery.transform, new Vector3(-4 + 4 * i, 0, 0));
            container.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.5f);
            container.HighlightMeshMesh = Add<MeshRenderer>("Highlight", container.transform);
            container.MeshPivotTransform = New("MeshPivot", container.transform).transform;
            container.CollectedArtifactsText = Add<Text>(names[i] + "Count", container.transform, new Vector3(0, -1.5f, 0));
            var pieces = new GameObject[3];
            for (int p = 0; p < 3; p++)
            {
                var piece = Add<MeshRenderer>(names[i] + "Piece" + (p + 1), container.MeshPivotTransform);
                // Each piece gets its own material, named after its artifact.
                piece.sharedMaterial = new Material(Shader.Find("Standard")) { name = names[i] };
                pieces[p] = piece.gameObject;
            }
            // ArtifactPiecesList and ArtifactContainersList are filled in step, so index i in both
            // lists refers to the same artifact. StartPosition is cast from i, so container i
            // starts at enum position i.
            gallery.ArtifactPiecesList.Add(new FArtifactPieces { Pieces = pieces });
            gallery.ArtifactContainersList.Add(new FArtifactMenuContainer { StartPosition = (EArtifactPosition)i, ContainerScript = container });
        }
        return gallery;
    }
}
