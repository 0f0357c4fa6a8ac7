// The demo build (--demo): 0 menu_demo_3d, the maps 1 lvl_demo_01, 2 lvl_demo_02 and 3 lvl_demo_15
// (the level layout, see Scenes.Level; the map named with 15 is the last), 4 LoadingSceneDemo,
// 5 LoadingBlackSceneDemo, 6 WHITE and 7 gongonDemo (the ending). A map's door opens the demo loading
// scene, then the black one opens the next map by build index, or the menu after the last map.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterDemo()
    {
        Engine.Scenes.Add(("menu_demo_3d", DemoMenu));
        foreach (string map in new[] { "lvl_demo_01", "lvl_demo_02", "lvl_demo_15" })
            Engine.Scenes.Add((map, LevelLayout));
        Engine.Scenes.Add(("LoadingSceneDemo", DemoLoading));
        Engine.Scenes.Add(("LoadingBlackSceneDemo", BlackTransition));
        Engine.Scenes.Add(("WHITE", BlackTransition));
        Engine.Scenes.Add(("gongonDemo", DemoEnding));
    }

    // The logo and the play button (dwell on it) in front of the player.
    static void DemoMenu()
    {
        Player();
        Managers();
        GameObject menu = New("DemoMenu", null, new Vector3(0, 1.6f, 6));
        var play = Add<DemoPlayInterractiveButtonScript>("Play", menu.transform);
        play.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.1f);
        play.gameObject.AddComponent<AudioSource>();
        play.ButtonSfx = new AudioClip { name = "DemoPlay" };
        play.PlayAnimatorHolder = play.gameObject.AddComponent<Animator>();
        play.IdleAnimationName = "Idle";
        play.InViewAnimationName = "InView";
        play.buttonPlay = Add<SpriteRenderer>("Button", play.transform);
        play.buttonPlayHighlight = Add<SpriteRenderer>("Highlight", play.transform);
        play.Logo = Add<SpriteRenderer>("Logo", menu.transform, new Vector3(0, 2, 0));
        play.Logo.gameObject.AddComponent<Animator>();
        play.ThankYouForPlaying = New("ThankYouForPlaying", null, new Vector3(0, 1.6f, 6));
        play.ThankYouForPlaying.SetActive(false);
    }

    static void DemoLoading()
    {
        Loading();
        GameObject.Find("LoadingScene").GetComponent<LoadingSceneScript>().isDemoScene = true;
    }

    // The creature's sound, then the fade and back to the demo menu.
    static void DemoEnding()
    {
        Player();
        var audio = Add<AudioController>("AudioController");
        audio.audioSrc = audio.gameObject.AddComponent<AudioSource>();
        audio.firstClip = new AudioClip { name = "DemoEndMusic" };
        audio.GonGonSound = new AudioClip { name = "GonGon" };
        Add<scriptFadingDemoScene>("FadingDemo");
    }
}
