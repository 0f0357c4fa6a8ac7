// The story, loading, black transition, intro and credits scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Loading()
    {
        // The player's body receives the in-game menu and the manager prefabs, the same as in a
        // level.
        InGameMenu(Player().transform.parent.gameObject);
        var loading = Add<LoadingSceneScript>("LoadingScene");
        loading.GongonContainer = New("Gongons", loading.transform, new Vector3(0, 0, 5));
        loading.GongonAudioSource = Add<AudioSource>("GongonSound", loading.GongonContainer.transform);
        loading.GongonAudioSource.gameObject.AddComponent<AudioSourceAutoVolume>();
        // Three setups, 20 apart along x. Entry i of GongonsList, GongonAudioClipsList,
        // playerPositions and demoGongonsSetup all refer to the same setup, so the four
        // collections must stay in step.
        loading.playerPositions = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject setup = New("Setup" + i, loading.GongonContainer.transform, new Vector3(i * 20, 0, 0));
            loading.GongonsList.Add(New("Gongon", setup.transform));
            loading.GongonAudioClipsList.Add(new AudioClip { name = "GongonHuhu" + i });
            loading.playerPositions[i] = New("PlayerPosition" + i, loading.transform, new Vector3(i * 20, 0, 0)).transform;
            loading.demoGongonsSetup.Add(setup);
            // Each setup starts inactive; the loading script decides which one to show.
            setup.SetActive(false);
        }
        var music = Add<AudioSource>("LoadingMusic");
        music.clip = new AudioClip { name = "LoadingMusic" };
        music.loop = true;
        // The music is tagged MUSIC, while the Gongon source's AutoVolume keeps its default sound
        // type.
        music.gameObject.AddComponent<AudioSourceAutoVolume>().AudioSourceType = ESoundType.MUSIC;
        var text = Add<LoadingScreenTextAnimator>("LoadingCanvas", null, new Vector3(0, 1, 5));
        text.loadingTextObject = Add<Text>("LoadingText", text.transform);
    }

    /// <summary>
    /// Only the player rig and AutoLoadScene, which moves on to the next scene.
    /// </summary>
    static void BlackTransition()
    {
        Player();
        Add<AutoLoadScene>("AutoLoadScene");
    }

    static void Story()
    {
        Player();
        Managers();
        var story = Add<StorySequenceScript>("Story", null, new Vector3(0, 1.6f, 5));
        story.ColoredStorySpriteRenderer = Add<SpriteRenderer>("Colored", story.transform);
        story.GrayscaleStorySpriteRenderer = Add<SpriteRenderer>("Grayscale", story.transform);
        // The sprites are assigned by index, so both lists must already have at least three slots.
        for (int i = 0; i < 3; i++)
        {
            story.ColoredSpritesList[i] = new Sprite { name = "Story" + i };
            story.GrayscaleSpritesList[i] = new Sprite { name = "StoryGrey" + i };
        }
        story.StoryTextPart1 = Add<Text>("Text1", story.transform);
        story.StoryTextPart2 = Add<Text>("Text2", story.transform);
        story.StoryAnimator = story.gameObject.AddComponent<Animator>();
        // the story clip's events turn to the next picture every 8 s
        story.StoryAnimator.Events["Story_Animation"] = new[] { 8f, 16f, 24f }.Select(t => new AnimationEvent { time = t, functionName = "NextSequence" }).ToArray();
        story.SkipButtonContainer = New("Skip", story.transform, new Vector3(0, -1, 0));
        var skip = Add<UIButtonEventTrigger>("SkipButton", story.SkipButtonContainer.transform);
        skip.gameObject.AddComponent<Canvas>();
        skip.gameObject.AddComponent<BoxCollider>();
        skip.ClickEvent = new UnityEngine.Events.UnityEvent();
        // Clicking the skip button calls OnSkipClicked on the story.
        skip.ClickEvent.AddListener(story.OnSkipClicked);
        story.AutoLoadSceneGO = New("AutoLoadScene");
        story.AutoLoadSceneGO.AddComponent<AutoLoadSceneScript>().IsStoryScene = true;
        // The story's AutoLoadScene holder starts inactive, with IsStoryScene set, until the story
        // switches it on.
        story.AutoLoadSceneGO.SetActive(false);
    }

    // The intros are small levels: the level layout, whose door finishes the intro.
    static void Intro(int number)
    {
        LevelLayout();
        // Tutorials runs after the layout exists; Intro(2) uses "lvl00_intro2".
        Tutorials("lvl00_intro" + number);
    }

    static void Credits()
    {
        InGameMenu(Player().transform.parent.gameObject);
        Add<CreditsSceneScript>("Credits");
        // Builds a canvas at (0,0,5) with a CreditsText child that carries CreditsScrollUpdate and
        // a Text showing "Credits".
        Add<CreditsScrollUpdate>("CreditsText", New("CreditsCanvas", null, new Vector3(0, 0, 5)).transform).gameObject.AddComponent<Text>().text = "Credits";
        var music = Add<AudioSource>("CreditsMusic");
        music.clip = new AudioClip { name = "CreditsMusic" };
        music.loop = true;
        music.gameObject.AddComponent<AudioSourceAutoVolume>().AudioSourceType = ESoundType.MUSIC;
        var noise = Add<AudioSource>("CreditsNoise");
        noise.clip = new AudioClip { name = "CreditsNoise" };
        noise.loop = true;
        // The looping noise keeps the default sound type; only the music is tagged MUSIC.
        noise.gameObject.AddComponent<AudioSourceAutoVolume>();
        ThanksText();
    }
}
