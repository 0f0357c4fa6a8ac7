// The build list and one builder a scene: each builder creates only the objects, components and
// field values that the game's scripts in that scene need, with blank placeholder art. It stands in
// for the scene file that the engine would load.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fills Engine.Scenes in an order whose positions equal the build indices ScenesStaticLibrary
    /// uses: logo 0, lvl01 to lvl22 at 1 to 22, menu 23, LoadingScene 24, LoadingBlackSceneMenu 25,
    /// story 26, the two intros 27 and 28, credits 29, and translations last at 30. Adding, moving
    /// or removing an entry shifts every position after it.
    /// </summary>
    public static void Register(bool demo)
    {
        if (demo)
        {
            // The demo list is registered instead of the full list, not alongside it.
            RegisterDemo();
            return;
        }
        Engine.Scenes.Add(("logo", Splash));
        for (int level = 1; level <= 22; level++)
        {
            // Each pass needs its own copy, because the lambda would otherwise capture the shared
            // loop variable and every level builder would run Level(23).
            int index = level;
            // The "00" format pads to two digits, so level 3 is named lvl03.
            Engine.Scenes.Add(("lvl" + level.ToString("00"), () => Level(index)));
        }
        Engine.Scenes.Add(("menu", MainMenu));
        Engine.Scenes.Add(("LoadingScene", Loading));
        Engine.Scenes.Add(("LoadingBlackSceneMenu", BlackTransition));
        Engine.Scenes.Add(("story", Story));
        Engine.Scenes.Add(("lvl00_intro0", () => Intro(0)));
        Engine.Scenes.Add(("lvl00_intro1", () => Intro(1)));
        Engine.Scenes.Add(("credits", Credits));
        Engine.Scenes.Add(("translations", Translations));
    }

    // ---- helpers ----

    public static GameObject New(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // With worldPositionStays false the object is placed relative to its parent, so position
        // is local to the parent, or world when there is none.
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        return New(name, parent, position).AddComponent<T>();
    }

    // ---- scenes ----

    static void Splash()
    {
        Player();
        Managers();
        var logos = Add<LogoSceneManager>("LogoSceneManager");
        logos.RangiLogo = Add<SpriteRenderer>("RangiLogo", logos.transform);
        logos.LogoSpritesList = new List<SpriteRenderer>
        {
            Add<SpriteRenderer>("Logo1", logos.transform),
            Add<SpriteRenderer>("Logo2", logos.transform)
        };
        var download = Add<DownloadObbExample>("DownloadObb");
        GameObject box = New("BoxCanvas", null, new Vector3(0, 1.6f, 5));
        download.textOUTPUT = Add<Text>("Message", box.transform);
        Button("Download", box.transform, new Vector3(0, -1, 0), download.DownloadMissingData);
        logos.BoxCanvas = box;
        logos.UIPLayer = New("UIPlayer");
        box.SetActive(false);
    }
}
