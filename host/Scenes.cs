// The build list and one builder a scene: each builder creates only the objects, components and
// field values that the game's scripts in that scene need, with blank placeholder art. It stands in
// for the scene file that the engine would load.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register(bool demo)
    {
        if (demo)
        {
            foreach (string name in new[] { "menu_demo_3d", "lvl_demo_01", "lvl_demo_02", "lvl_demo_15", "LoadingSceneDemo", "LoadingBlackSceneDemo", "WHITE", "gongonDemo" })
                Engine.Scenes.Add((name, () => Player()));
            return;
        }
        Engine.Scenes.Add(("logo", Splash));
        for (int level = 1; level <= 22; level++)
            Engine.Scenes.Add(("lvl" + level.ToString("00"), () => Player()));
        Engine.Scenes.Add(("menu", () => Player()));
        Engine.Scenes.Add(("LoadingScene", () => Player()));
        Engine.Scenes.Add(("LoadingBlackSceneMenu", () => Player()));
        Engine.Scenes.Add(("story", () => Player()));
        Engine.Scenes.Add(("lvl00_intro0", () => Player()));
        Engine.Scenes.Add(("lvl00_intro1", () => Player()));
        Engine.Scenes.Add(("credits", () => Player()));
    }

    // ---- helpers ----

    public static GameObject New(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        return New(name, parent, position).AddComponent<T>();
    }

    // The player's head: the main camera.
    static Camera Player()
    {
        var head = Add<Camera>("Head", New("Player").transform);
        head.tag = "MainCamera";
        return head;
    }

    // ---- scenes ----

    static void Splash()
    {
        Player();
        var logos = Add<LogoSceneManager>("LogoSceneManager");
        logos.RangiLogo = Add<SpriteRenderer>("RangiLogo", logos.transform);
        logos.LogoSpritesList = new List<SpriteRenderer>
        {
            Add<SpriteRenderer>("Logo1", logos.transform),
            Add<SpriteRenderer>("Logo2", logos.transform)
        };
        var download = Add<DownloadObbExample>("DownloadObb");
        GameObject box = New("BoxCanvas");
        download.textOUTPUT = Add<Text>("Message", box.transform);
        logos.BoxCanvas = box;
        logos.UIPLayer = New("UIPlayer");
        box.SetActive(false);
    }
}
