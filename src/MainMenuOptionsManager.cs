/*
 * Controls the options section. Two sliders read volumes from SavingSystemStaticLibrary and write
 * them back, and submenus each take the place of the options button container through scale
 * animations. Opening a submenu shrinks the button container and then grows the submenu, and
 * closing runs the reverse. CurrentActiveSubMenu records which submenu is open. Start records each
 * submenu's scale by list position, so SubMenusContainersList and SubMenusInitialScalesList stay
 * parallel. MainMenuManager calls OnActivate and OnDeactivate when the section opens and closes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuOptionsManager : MenuManagerBase
{
    private static MainMenuOptionsManager m_Instance;
    public static MainMenuOptionsManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                return m_Instance = FindObjectOfType<MainMenuOptionsManager>();
            }
        }
    }
    public GameObject OptionsButtonsContainer;
    public UISliderButton NoiseSlider;
    public UISliderButton MusicSlider;

    /// <summary>
    /// When false, OnDeactivate leaves an open submenu as it is, and OnActivate later snaps back to
    /// the buttons.
    /// </summary>
    public bool GoBackToOptionsBeforeExit = true;
    public List<GameObject> SubMenusContainersList = new List<GameObject>();
    /// <summary>
    /// Full scale of each submenu, at the same index as in SubMenusContainersList. Filled once in
    /// Start.
    /// </summary>
    private List<Vector3> SubMenusInitialScalesList = new List<Vector3>();

    public GameObject CurrentActiveSubMenu { get; private set; }

    private Vector3 OptionsButtonsInitialScale;

    [Range(0.1f, 2f)]
    public float ScaleInDuration = 1f;
    [Range(0.1f, 2f)]
    public float ScaleOutDuration = 0.5f;
    public override void Awake()
    {
        // The handlers are subscribed here and removed in OnDestroy. The slider positions are then
        // loaded from save data before base.Awake records the scale.
        NoiseSlider.OnValueChanged += OnNoiseVolumeValueChanged;
        MusicSlider.OnValueChanged += OnMusicVolumeValueChanged;
        CheckSoundSaveData();
        // True so MenuManagerBase.Start hides this section at zero scale until MainMenuManager
        // scales it in.
        ZeroScaleAtStart = true;
        m_Instance = this;        
        CurrentActiveSubMenu = null;
        base.Awake();
    
    }

    public override void Start()
    {
        // The button container's scale is captured before anything changes. Each submenu's scale
        // is recorded, and then the submenu is zeroed and deactivated.
        OptionsButtonsInitialScale = OptionsButtonsContainer.transform.localScale;
        OptionsButtonsContainer.SetActive(true);

        foreach (GameObject SubMenu in SubMenusContainersList)
        {
            SubMenusInitialScalesList.Add(SubMenu.transform.localScale);
            SubMenu.transform.localScale = Vector3.zero;
            SubMenu.SetActive(false);
        }

        base.Start();           
    }

    void Update()
    {
        
    }

    public void CheckSoundSaveData()
    {
        MusicSlider.SetSliderValue(SavingSystemStaticLibrary.CheckMusicVolumeSaveData());
        NoiseSlider.SetSliderValue(SavingSystemStaticLibrary.CheckNoiseVolumeSaveData());
    }
    private void OnNoiseVolumeValueChanged(float NewValue)
    {
        SavingSystemStaticLibrary.SetNoiseVolumeSaveData(NewValue);
    }
    /// <summary>
    /// A music change also updates the soundtrack volume right away, while a noise change is only
    /// saved.
    /// </summary>
    private void OnMusicVolumeValueChanged(float NewValue)
    {
        SavingSystemStaticLibrary.SetMusicVolumeSaveData(NewValue);
        GameSoundManager.Instance.UpdateSoundTrackAudioSourceVolume();
    }
    public void OnDestroy()
    {
        NoiseSlider.OnValueChanged -= OnNoiseVolumeValueChanged;
        MusicSlider.OnValueChanged -= OnMusicVolumeValueChanged;
    }
    /// <summary>
    /// Reloads the slider values. If a submenu was left open, it is hidden and the button container
    /// is restored at once, without animation.
    /// </summary>
    public override IEnumerator OnActivate()
    {
        CheckSoundSaveData();
        if (CurrentActiveSubMenu != null)
        {
            CurrentActiveSubMenu.transform.localScale = Vector3.zero;
            CurrentActiveSubMenu.SetActive(false);
            OptionsButtonsContainer.transform.localScale = OptionsButtonsInitialScale;
            OptionsButtonsContainer.SetActive(true);
        }
        yield break;
    }

    public override void OnReset()
    {
        base.OnReset();
        CheckSoundSaveData();
    }
    /// <summary>
    /// Closes an open submenu with KeepInputsDisabled true, so input stays off while
    /// MainMenuManager continues its close sequence, which turns input back on.
    /// </summary>
    public override IEnumerator OnDeactivate()
    {
        if (!GoBackToOptionsBeforeExit)
            yield break;
        if (CurrentActiveSubMenu != null)
        {
            yield return ToggleSubMenu(CurrentActiveSubMenu, false, true);
        }
        yield break;
    }
    public void BackToMainMenu()
    {
        // This manager is the open section, so MainMenuManager takes its same-button branch and
        // collapses it.
        MainMenuManager.Instance.SetActiveSectionManager(this);
    }
    public void OpenOptionsSubMenu(int SubMenuIndex)
    {
        StartCoroutine(ToggleSubMenu(SubMenusContainersList[SubMenuIndex], true));
    }
    public void BackToOptionsMenu()
    {
        StartCoroutine(ToggleSubMenu(CurrentActiveSubMenu, false));
    }
    /// <summary>
    /// Wipes all saved data, then calls OnReset on the main menu and each section manager so they
    /// reread it, and closes the current submenu.
    /// </summary>
    public void ClearSaveData()
    {
        SavingSystemStaticLibrary.ClearAllSavedData();
        MainMenuManager.Instance.OnReset();
        MainMenuScenesManager.Instance.OnReset();
        Instance.OnReset();
        MainMenuArtifactsManager.Instance.OnReset();
        BackToOptionsMenu();

    }

    /// <summary>
    /// When opening, CurrentActiveSubMenu is set first because SubMenuScaleAnimation reads it. When
    /// closing, it is cleared only after both animations finish.
    /// </summary>
    IEnumerator ToggleSubMenu(GameObject SubMenu, bool Activate, bool KeepInputsDisabled = false)
    {
        InputsManager.SetInputsEnabled(false);

        if (Activate)
        {
            CurrentActiveSubMenu = SubMenu;
            yield return OptionsButtonsScaleAnimation(true);
           
            yield return SubMenuScaleAnimation(true);
        }
        else
        {
            yield return SubMenuScaleAnimation(false);
            yield return OptionsButtonsScaleAnimation(false);
            CurrentActiveSubMenu = null;          
        }
        if (!KeepInputsDisabled)
            InputsManager.SetInputsEnabled(true);
    }

    private IEnumerator SubMenuScaleAnimation(bool ActivateSubMenu)
    {
        if (ActivateSubMenu)
        {
            CurrentActiveSubMenu.SetActive(true);           
        }
        int SubMenuIndex = SubMenusContainersList.IndexOf(CurrentActiveSubMenu);
        // TargetScale is the initial scale minus StartScale, which reverses direction. For a
        // submenu with initial scale (1,1,1), opening goes from 0 to 1 and closing goes from 1 to
        // 0.
        Vector3 StartScale =  ActivateSubMenu ? Vector3.zero : SubMenusInitialScalesList[SubMenuIndex];
        Vector3 TargetScale =  SubMenusInitialScalesList[SubMenuIndex] - StartScale; 

        float AnimSpeed = (1 / (ActivateSubMenu ? ScaleInDuration : ScaleOutDuration));
        float LerpAlpha = 0;

        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime * AnimSpeed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);
            CurrentActiveSubMenu.transform.localScale = Vector3.Lerp(StartScale, TargetScale, LerpAlpha);

            yield return null;
        }
        // After closing, the submenu is deactivated and its scale reset to the recorded initial
        // scale. Opening it again lerps from zero.
        if (!ActivateSubMenu)
        {
            CurrentActiveSubMenu.SetActive(false);
            CurrentActiveSubMenu.transform.localScale = StartScale;
        }
    }
    /// <summary>
    /// ActivateSubMenu refers to the submenu. True shrinks the buttons from their initial scale to
    /// zero and deactivates them at the end. False activates them first and grows them back.
    /// </summary>
    private IEnumerator OptionsButtonsScaleAnimation(bool ActivateSubMenu)
    {   
        if (!ActivateSubMenu)
        {
            OptionsButtonsContainer.SetActive(true);
        }
        Vector3 StartScale = ActivateSubMenu ? OptionsButtonsInitialScale : Vector3.zero;
        Vector3 TargetScale = OptionsButtonsInitialScale - StartScale;

        float AnimSpeed = (1 / (ActivateSubMenu ? ScaleInDuration : ScaleOutDuration));
        float LerpAlpha = 0;

        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime * AnimSpeed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);
            OptionsButtonsContainer.transform.localScale = Vector3.Lerp(StartScale, TargetScale, LerpAlpha);

            yield return null;
        }
        if (ActivateSubMenu)
        {
            OptionsButtonsContainer.SetActive(false);
        }

    }
   
}
