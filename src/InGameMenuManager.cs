/*
 * Drives the in-game VR menu sphere, which serves as the pause, game-over, skip-level,
 * disconnection and quit-confirmation screen. Opening it goes through SetMenuEnabled. That call
 * parks the player inside PlayerPositionContainer after remembering where they were, either a
 * teleport point or a world position. It also turns the canvas toward the camera's heading and
 * hands input to the UI laser. ResumeGame reverses this, and LoadNextLevel saves progress before
 * choosing the next scene. The static GameIsPaused and GameIsOver flags expose the menu state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameMenuManager : MonoBehaviour
{
    public Transform PlayerPositionContainer;
    public Transform CanvasContainerTransform;
    public MeshRenderer BigSphereRenderer;
    public Material BlackMaterial;
    public Material RedMaterial;
    public GameObject PauseMenuContainer;
    public GameObject GameoverMenuContainer;
    public GameObject DisconnectionContainer;
    public GameObject SkipLevelContainer;
    public GameObject QuitGameGO;

    private static InGameMenuManager m_Instance;
    public static bool GameIsOver { get; private set; }
    public static bool GameIsPaused { get; private set; }
    /// <summary>
    /// The instance is cached in Awake. This matters because Start deactivates this object, and
    /// FindObjectOfType does not return inactive objects.
    /// </summary>
    public static InGameMenuManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                m_Instance = FindObjectOfType<InGameMenuManager>();
                return m_Instance;
            }
        }
    }
    public TeleportPointScript LastTelportPoint { get; private set; }

    public Vector3 LastPlayerPositionBeforePause { get; private set; }

    // Use this for initialization
    void Awake()
    {
        m_Instance = this;
        GameIsOver = false;
        if (!GvrDaydreamApi.IsCreated)
        {
            GvrDaydreamApi.Create();
        }
    }

    private void Start()
    {
        DisconnectionContainer.SetActive(false);
        PauseMenuContainer.SetActive(true);
        SkipLevelContainer.SetActive(false);
        GameoverMenuContainer.SetActive(false);
        // Deactivates the whole menu object, so it stays hidden until SetMenuEnabled(true) or a
        // Show method runs.
        SetMenuEnabled(false);
    }

    /// <summary>
    /// Opening or closing, the sphere is reset to black and the pause panel is shown with the
    /// disconnection panel hidden. The Show methods override panels and material after calling
    /// this. Only opening moves the player and turns on the laser and inputs.
    /// </summary>
    public void SetMenuEnabled(bool IsEnabled)
    {
        BigSphereRenderer.material = BlackMaterial;

        gameObject.SetActive(IsEnabled);
        DisconnectionContainer.SetActive(false);
        PauseMenuContainer.SetActive(true);
        GameIsPaused = IsEnabled;

        if (IsEnabled)
        {
            TeleportPlayerToPauseMenu();

            DetectionComponent.Instance.isUIScene = true;
            if (!DetectionComponent.Instance.canThrowLaser)
            {
                DetectionComponent.Instance.canThrowLaser = true;
            }

            InputsManager.SetInputsEnabled(true);
        }
    }

    #region Resume
    System.Collections.IEnumerator ResetCameraRoatation()
    {
        // We need to wait for the end of a frame in order to set position and raotation of camera and ControllerMainAvatar.
        yield return new WaitForEndOfFrame();
        DetectionComponent.Instance.ResetRotationRaySource();
    }

    /// <summary>
    /// A remembered teleport point is re-entered through OnInteractionStart. Otherwise the player
    /// is detached from the menu container and put back at the position saved when the menu opened.
    /// </summary>
    public void ResumeGame()
    {
        if (LastTelportPoint != null)
        {
            LastTelportPoint.OnInteractionStart();            
        }
        else if(MainCharacterBase.Instance != null)
        {
            MainCharacterBase.Instance.transform.parent = null;
            MainCharacterBase.Instance.transform.position = LastPlayerPositionBeforePause;
        }
        else
        {
            MainCharacterBase.Instance.transform.parent = null;
            MainCharacterBase.Instance.transform.position = LastPlayerPositionBeforePause;
        }


        DetectionComponent.Instance.isUIScene = false;
        gameObject.SetActive(false);
        GameIsPaused = false;
    }
    #endregion

    #region Common buttons
    public void BackToMainMenu()
    {
        // main menu.
        ScenesStaticLibrary.OnMainMenuMap();
    }

    public void BackToOculusMenu()
    {
        // Disconnect from the Headset.
        DisconnectionContainer.SetActive(false);

        QuitGame(true);

    }

    /// <summary>
    /// With yes, the game leaves to the system VR home and loads the logo intro scene. With no, the
    /// confirmation closes and the pause panel returns.
    /// </summary>
    public void QuitGame(bool yes)
    {
        if (yes)
        {
            GvrDaydreamApi.LaunchVrHome();
            ScenesStaticLibrary.OpenLogoIntroScene();
            QuitGameGO.SetActive(false);
        }
        else
        {
            QuitGameGO.SetActive(false);
            PauseMenuContainer.SetActive(true);
            DisconnectionContainer.SetActive(false);
            GameoverMenuContainer.SetActive(false);
        }
    }

    public void ShowConfirmQuitMenu()
    {
        QuitGameGO.SetActive(true);
        PauseMenuContainer.SetActive(false);
        DisconnectionContainer.SetActive(false);
        GameoverMenuContainer.SetActive(false);
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    #endregion

    #region GameOver functions

    /// <summary>
    /// DeathCount persists in PlayerPrefs. In scenes whose name contains 13 or 18, counts 1 to 3
    /// show the red game-over panel. Count 4 resets the counter to 0 and offers the skip-level
    /// panel on a black sphere. Other scenes always show game over but still increment the count.
    /// </summary>
    public void ShowGameOverMenu()
    {
        if (!PlayerPrefs.HasKey("DeathCount"))
        {
            PlayerPrefs.SetInt("DeathCount", 0);
        }
        PlayerPrefs.SetInt("DeathCount", PlayerPrefs.GetInt("DeathCount") + 1);

        GameIsOver = true;

        // Then show GameOverMenu.
        SetMenuEnabled(true);

        // Teleport player to menu position.
        if (MainCharacterBase.Instance != null)
        {
            // This second teleport keeps the saved position, because the player's parent is now
            // PlayerPositionContainer and neither storing branch runs.
            TeleportPlayerToPauseMenu();
        }
        if ((SceneManager.GetActiveScene().name.Contains("13") || SceneManager.GetActiveScene().name.Contains("18")))
        {
            if (PlayerPrefs.GetInt("DeathCount") >= 4)
            {
                PlayerPrefs.SetInt("DeathCount", 0);

                PauseMenuContainer.SetActive(false);
                DisconnectionContainer.SetActive(false);
                GameoverMenuContainer.SetActive(false);
                SkipLevelContainer.SetActive(true);

                BigSphereRenderer.material = BlackMaterial;
            }
            else
            {
                PauseMenuContainer.SetActive(false);
                DisconnectionContainer.SetActive(false);
                GameoverMenuContainer.SetActive(true);
                SkipLevelContainer.SetActive(false);

                BigSphereRenderer.material = RedMaterial;
            }

        }
        else
        {
            PauseMenuContainer.SetActive(false);
            DisconnectionContainer.SetActive(false);
            GameoverMenuContainer.SetActive(true);
            SkipLevelContainer.SetActive(false);

            BigSphereRenderer.material = RedMaterial;
        }

    }
    #endregion

    #region disconnection functions
    /// <summary>
    /// Show DisconnectionMenu
    /// </summary>
    public void ShowDisconnectionMenu()
    {
        SetMenuEnabled(true);

        if (MainCharacterBase.Instance != null)
        {
            TeleportPlayerToPauseMenu();
        }

        PauseMenuContainer.SetActive(false);
        GameoverMenuContainer.SetActive(false);
        DisconnectionContainer.SetActive(true);

        BigSphereRenderer.material = BlackMaterial;
    }
    #endregion

    /// <summary>
    /// The first branch remembers a teleport point the player is parented to; the second remembers
    /// a free position. When the player is already in the menu container, neither runs, so the
    /// values saved earlier survive repeated calls.
    /// </summary>
    private void TeleportPlayerToPauseMenu()
    {
        // Store current player position.
        if (MainCharacterBase.Instance.transform.parent != null && MainCharacterBase.Instance.transform.parent.GetComponent<TeleportPointScript>())
        {
            LastTelportPoint = MainCharacterBase.Instance.transform.parent.GetComponent<TeleportPointScript>();
            LastPlayerPositionBeforePause = MainCharacterBase.Instance.transform.position;
        }
        else if (MainCharacterBase.Instance.transform.parent != PlayerPositionContainer)
        {
            LastTelportPoint = null;
            LastPlayerPositionBeforePause = MainCharacterBase.Instance.transform.position;
        }        
        MainCharacterBase.Instance.transform.parent = PlayerPositionContainer;
        MainCharacterBase.Instance.transform.localPosition = Vector3.zero;

        // Only the camera's yaw is used, so the canvas faces where the player looks while staying
        // upright.
        Vector3 CanvasRotationVector = new Vector3(0, Camera.main.transform.rotation.eulerAngles.y, 0);
        CanvasContainerTransform.rotation = Quaternion.Euler(CanvasRotationVector);
    }

    /// <summary>
    /// Demo scenes store which demo to continue in loadingDemoIndex and open the demo loading
    /// scene. The stored value is 15 for a name containing 15, and otherwise the build index. Intro
    /// scenes are tested before the level range. Levels 1, 14 and 22 have special successors; any
    /// other level n saves n + 1 as reached and loads it, so level 5 opens 6.
    /// </summary>
    public void LoadNextLevel()
    {
        int SceneIndex = ScenesStaticLibrary.CurrentSceneIndex;
        if (SceneManager.GetActiveScene().name.ToLower().Contains("demo"))
        {
            if (SceneManager.GetActiveScene().name.Contains("15"))
            {
                PlayerPrefs.SetInt("loadingDemoIndex", 15);
            }
            else
            {
                PlayerPrefs.SetInt("loadingDemoIndex", SceneManager.GetActiveScene().buildIndex);
            }
            ScenesStaticLibrary.OpenSceneDirectly("LoadingSceneDemo");
        }
        else if (SceneIndex == ScenesStaticLibrary.IntroScene0.Index)
        {
            // Finishing intro 0 also marks the first launch as done, then opens level 1.
            SavingSystemStaticLibrary.SetIntro0Finshed(true);
            SavingSystemStaticLibrary.SetFirstLaunchPerformed(true);
            ScenesStaticLibrary.OpenScene(1, ESceneLoadingType.WithLoading);
        }
        else if (SceneIndex == ScenesStaticLibrary.IntroScene1.Index)
        {
            SavingSystemStaticLibrary.SetIntro1Finshed(true);
            ScenesStaticLibrary.OpenScene(15, ESceneLoadingType.WithLoading);
        }
        else if (SceneIndex > 0 && SceneIndex <= 22)
        {
            if (SceneIndex == 1)
            {
                SavingSystemStaticLibrary.SetFirstLevelFinished(true);
                SavingSystemStaticLibrary.SetReachedLevelIndex(2);
                ScenesStaticLibrary.OpenScene(2, ESceneLoadingType.WithLoading);
            }
            else if (SceneIndex == 14)
            {
                // Open Intro 1.
                SavingSystemStaticLibrary.SetReachedLevelIndex(15);
                ScenesStaticLibrary.OpenIntroScene1();
            }
            else if (SceneIndex == 22)
            {
                // Open credits.
                SavingSystemStaticLibrary.SetReachedLevelIndex(SceneIndex);
                ScenesStaticLibrary.OnCreditsScene();
            }
            else
            {
                SavingSystemStaticLibrary.SetReachedLevelIndex(SceneIndex + 1);
                ScenesStaticLibrary.OpenScene(SceneIndex + 1, ESceneLoadingType.WithLoading);
            }
        }
    }
}
