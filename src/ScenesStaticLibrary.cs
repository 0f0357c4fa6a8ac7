using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public enum ESceneLoadingType { Directly, WithLoading };

/// <summary>
/// A scene of the build list: its name and its build index.
/// </summary>
public struct FGameScene
{
    public string Name;
    public int Index;

    public FGameScene(string SceneName, int SceneIndex)
    {
        Name = SceneName;
        Index = SceneIndex;
    }
}

/// <summary>
/// Opens the game's scenes. The levels are the build indices 1 to 22.
/// </summary>
public static class ScenesStaticLibrary
{
    public static readonly FGameScene LogoScene = new FGameScene("logo", 0);
    public static readonly FGameScene MainMenuScene = new FGameScene("menu", 23);
    public static readonly FGameScene LoadingScene = new FGameScene("LoadingScene", 24);
    static readonly FGameScene BlackTransitionScene = new FGameScene("LoadingBlackSceneMenu", 25);
    public static readonly FGameScene StoryScene = new FGameScene("story", 26);
    public static readonly FGameScene IntroScene0 = new FGameScene("lvl00_intro0", 27);
    public static readonly FGameScene IntroScene1 = new FGameScene("lvl00_intro1", 28);
    static readonly FGameScene CreditsScene = new FGameScene("credits", 29);

    // Level number <-> build index (the same numbers): filled here, as a level can open without the main menu (which
    // fills them only when they are empty).
    public static Dictionary<int, int> matchingBuildIndexWithIndex = Enumerable.Range(1, 22).ToDictionary(i => i);
    public static Dictionary<int, int> matchingIndexWithBuildIndex = Enumerable.Range(1, 22).ToDictionary(i => i);

    public static int CurrentSceneIndex
    {
        get
        {
            return SceneManager.GetActiveScene().buildIndex;
        }
    }

    public static void OpenScene(int SceneIndex, ESceneLoadingType LoadingType)
    {
        if (LoadingType == ESceneLoadingType.WithLoading)
        {
            // The loading scene opens the black transition scene, which opens the target.
            AutoLoadScene.SetNextScene(SceneIndex);
            SceneIndex = LoadingScene.Index;
        }
        OpenSceneDirectly(SceneIndex);
    }

    public static void OpenSceneDirectly(int SceneIndex)
    {
        SceneManager.LoadScene(SceneIndex);
    }

    public static void OpenSceneDirectly(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }

    public static void OpenSceneAsync(int SceneIndex)
    {
        SceneManager.LoadSceneAsync(SceneIndex);
    }

    public static void OpenIntroScene0()
    {
        OpenScene(IntroScene0.Index, ESceneLoadingType.WithLoading);
    }

    public static void OpenIntroScene1()
    {
        OpenScene(IntroScene1.Index, ESceneLoadingType.WithLoading);
    }

    public static void OpenStoryScene()
    {
        OpenScene(StoryScene.Index, ESceneLoadingType.WithLoading);
    }

    public static void OpenLogoIntroScene()
    {
        OpenScene(LogoScene.Index, ESceneLoadingType.Directly);
    }

    public static void OpenBlackTransitionScene()
    {
        OpenScene(BlackTransitionScene.Index, ESceneLoadingType.Directly);
    }

    public static void OnMainMenuMap()
    {
        OpenScene(MainMenuScene.Index, ESceneLoadingType.Directly);
    }

    public static void OnMainMenuMapLoading()
    {
        OpenScene(MainMenuScene.Index, ESceneLoadingType.WithLoading);
    }

    public static void OnCreditsScene()
    {
        OpenScene(CreditsScene.Index, ESceneLoadingType.Directly);
    }
}
