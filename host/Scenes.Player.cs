// The player as the scenes carry it: the body (MainCharacterScript, InputsManager, PlatformDetector),
// the head (main camera with DetectionComponent, its reticle, fill bar and fade, the VR set-up), the
// Daydream wand and the VRDeviceManager; and the managers most scenes carry.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public static partial class Scenes
{
    // Builds the player at the origin and returns its head; the body is head.transform.parent.
    public static Camera Player()
    {
        GameObject body = New("Player");
        body.tag = "MainCharacter";
        body.AddComponent<MainCharacterScript>().ManagersPrefabsList = new List<GameObject>();
        body.AddComponent<PlatformDetector>();

        var head = Add<Camera>("Head", body.transform, new Vector3(0, 1.6f, 0));
        head.tag = "MainCamera";
        var laserSound = head.gameObject.AddComponent<AudioSource>();
        laserSound.clip = new AudioClip { name = "LaserStart" };
        laserSound.playOnAwake = false;
        head.gameObject.AddComponent<Reticle>().ReticleTransform = New("Reticle", head.transform).transform;
        // the VR set-up: the reticle's canvas above all others, recentring on pause, the VR layer on
        typeof(VRCameraUI).GetField("m_Canvas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(head.gameObject.AddComponent<VRCameraUI>(), head.GetComponent<Reticle>().ReticleTransform.gameObject.AddComponent<Canvas>());
        head.gameObject.AddComponent<VRTrackingReset>();
        Add<VRDeviceManager>("VRDeviceManager");
        var detection = head.gameObject.AddComponent<DetectionComponent>();
        detection.laserStart = head.GetComponent<AudioSource>().clip;
        detection.RayPTf = New("RaySource", head.transform).transform;
        detection.colorStates = new[] { Color.white, Color.white, Color.cyan, Color.cyan };

        detection.FadingEffect = Add<Animation>("Fade", head.transform);
        foreach (string clip in new[] { "FadingEffect", "StartFadingEffect", "EndFadingEffect", "EndFadingEffectWhite" })
            detection.FadingEffect.AddClip(new AnimationClip { name = clip }, clip);

        detection.FillBarGO = New("FillBar", head.transform);
        detection.FillBar = detection.FillBarGO.AddComponent<Image>();
        detection.InterractionAnimation = detection.FillBarGO.AddComponent<Animator>();
        // the fill clip (1 s at speed 1) ends with its event, which hides the bar
        detection.FillBarGO.AddComponent<ReticuleEffectScript>();
        detection.InterractionAnimation.DefaultState = "Fill";
        detection.InterractionAnimation.Events["Fill"] = new[] { new AnimationEvent { time = 1f, functionName = "DisableReticuleEffect" } };
        detection.FillBarGO.SetActive(false);

        detection.wandAnchorPoint = New("WandAnchor", body.transform, new Vector3(0.2f, 1.1f, 0.3f)).transform;
        detection.wandAnchorPointLEFT = New("WandAnchorLeft", body.transform, new Vector3(-0.2f, 1.1f, 0.3f)).transform;
        detection.wandObject = New("Wand", body.transform, detection.wandAnchorPoint.localPosition);
        Add<MeshRenderer>("WandMesh", detection.wandObject.transform);
        detection.idleEffect = Add<ParticleSystem>("IdleEffect", detection.wandObject.transform);
        detection.onEffect = Add<ParticleSystem>("OnEffect", detection.wandObject.transform);
        detection.onEffect.gameObject.SetActive(false);

        // the laser prefab, kept out of the scene
        GameObject prefabs = New("PlayerPrefabs");
        prefabs.SetActive(false);
        detection.DetectionLaser = New("DetectionLaser", prefabs.transform);
        detection.DetectionLaser.AddComponent<LineRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Add<ParticleSystemRenderer>("HitEffect", detection.DetectionLaser.transform);
        // the inputs update after the detection, so what they open is hovered from its next frame
        body.AddComponent<InputsManager>();
        return head;
    }

    // The managers the game's scripts reach in most scenes: sound (placeholder clips at the saved
    // volumes), buttons, assets, the in-game menu (pause, game over, quit confirmation) and the back key.
    public static void Managers()
    {
        var sound = Add<GameSoundManager>("GameSoundManager");
        sound.DefaultAudioSource = Add<AudioSource>("DefaultAudioSource", sound.transform);
        sound.SoundTrackAudioSource2D = Add<AudioSource>("SoundTrack", sound.transform);
        sound.SoundTrackAudioSource2D.loop = true;
        sound.OneShotAudioSource2D = Add<AudioSource>("OneShot", sound.transform);
        var maps = new AudioClip[22];
        for (int i = 0; i < maps.Length; i++)
            maps[i] = new AudioClip { name = "Map" + (i + 1).ToString("00") };
        sound.SoundTracks = new FGameSoundTracks
        {
            Logo = new AudioClip { name = "LogoMusic" },
            MainMenu = new AudioClip { name = "MainMenuMusic" },
            Story = new AudioClip { name = "StoryMusic" },
            Intro0 = new AudioClip { name = "Intro0Music" },
            Intro1 = new AudioClip { name = "Intro1Music" },
            Maps = maps
        };
        sound.UISounds = new FUISoundEffects
        {
            ButtonClick = new AudioClip { name = "ButtonClick" },
            ButtonHover = new AudioClip { name = "ButtonHover" },
            ButtonError = new AudioClip { name = "ButtonError" }
        };
        var sfx = new FGameplaySoundEffects();
        object boxed = sfx;
        foreach (var field in typeof(FGameplaySoundEffects).GetFields())
            field.SetValue(boxed, new AudioClip { name = field.Name });
        sound.GamePlaySFX = (FGameplaySoundEffects)boxed;
        sound.gongonSounds = new FGonGonHUHU { ClipGonGon = new List<AudioClip> { new AudioClip { name = "GonGon" } } };

        Add<UIButtonsManager>("UIButtonsManager");
        Add<AssetsContainer>("AssetsContainer").LineFX = LineFx();
        Add<QuitGameIFReturnClicked>("QuitGameIFReturnClicked");

        var menu = Add<InGameMenuManager>("InGameMenu", null, new Vector3(0, 100, 0));
        menu.PlayerPositionContainer = New("PlayerPosition", menu.transform, new Vector3(0, 0, 0)).transform;
        menu.CanvasContainerTransform = New("Canvas", menu.transform).transform;
        menu.BigSphereRenderer = Add<MeshRenderer>("BigSphere", menu.transform);
        menu.BlackMaterial = new Material(Shader.Find("Standard")) { name = "Black" };
        menu.RedMaterial = new Material(Shader.Find("Standard")) { name = "Red" };
        menu.PauseMenuContainer = New("Pause", menu.CanvasContainerTransform);
        menu.GameoverMenuContainer = New("GameOver", menu.CanvasContainerTransform);
        menu.DisconnectionContainer = New("Disconnection", menu.CanvasContainerTransform);
        menu.SkipLevelContainer = New("SkipLevel", menu.CanvasContainerTransform);
        menu.QuitGameGO = New("QuitGame", menu.CanvasContainerTransform);
        menu.QuitGameGO.SetActive(false);
        Button("Resume", menu.PauseMenuContainer.transform, new Vector3(0, 1.6f, 3), menu.ResumeGame);
        Button("QuitYes", menu.QuitGameGO.transform, new Vector3(-1, 1.6f, 3), () => menu.QuitGame(true));
        Button("QuitNo", menu.QuitGameGO.transform, new Vector3(1, 1.6f, 3), () => menu.QuitGame(false));
        MenuTitles(menu);
    }

    // A world-space UI button whose scene event calls the action when clicked.
    public static UIButtonEventTrigger Button(string name, Transform parent, Vector3 position, UnityAction action)
    {
        var button = Add<UIButtonEventTrigger>(name, parent, position);
        button.ButtonCanvas = button.gameObject.AddComponent<Canvas>();
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.5f, 0.1f);
        button.ButtonImagesList.Add(button.gameObject.AddComponent<Image>());
        button.ClickEvent = new UnityEvent();
        button.ClickEvent.AddListener(action);
        return button;
    }
}
