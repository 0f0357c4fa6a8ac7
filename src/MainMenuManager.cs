/*
 * Runs the main menu's section switching. Clicking a section block button starts a coroutine that
 * fades the logo out, activates that button's section manager, scales the section in and slides
 * the other block buttons down by a shared offset. Clicking the same button reverses this, and
 * clicking a different one closes the open section before opening the new one. ActiveSectionButton
 * is the shared state, and null means only the logo is showing. Input is switched off through
 * InputsManager while a sequence runs. Picking the scenes section before the first level is
 * finished opens a story, intro or level scene instead of the section.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class MainMenuManager : MenuManagerBase
{
    /// <summary>
    /// Lazily cached instance. Awake assigns it, and the getter falls back to FindObjectOfType only
    /// when the cache is still empty.
    /// </summary>
    private static MainMenuManager m_Instance;
    public static MainMenuManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
               return m_Instance;
            }
            else
            {
                return m_Instance = FindObjectOfType<MainMenuManager>();
            }
        }
    }
    /// <summary>
    /// Static shortcuts to each section manager's own cached instance.
    /// </summary>
    public static MainMenuScenesManager MenuScenesManager
    {
        get { return MainMenuScenesManager.Instance; }
    }
    public static MainMenuOptionsManager MenuOptionsManager
    {
        get { return MainMenuOptionsManager.Instance; }
    }
    public static MainMenuArtifactsManager MenuArtifactsManager
    {
        get { return MainMenuArtifactsManager.Instance; }
    }
    /// <summary>
    /// The block button whose section is currently open, or null when none is open.
    /// ToggleActiveSequence sets it, and ClearActiveSectionManager resets it.
    /// </summary>
    public MenuBlockButtonScript ActiveSectionButton { get;private set; }

    public SpriteRenderer RangiLogoSprite;

    /// <summary>
    /// The Range minimum of 0.01 keeps the divisions 1/Duration finite. With 0.5, speed is 2 per
    /// second, so a fade takes about half a second of frames.
    /// </summary>
    [Range(0.01f, 2f)]
    public float LogoAphaFadingDuration = 0.5f;
    [Range(0.01f, 2f)]
    public float SectionScaleInDuration = 0.5f;
    [Range(0.01f, 2f)]
    public float SectionScaleOutDuration = 0.5f;

    public override void Awake()
    {
        // False so MenuManagerBase.Start does not shrink and hide the main menu itself, unlike the
        // section managers.
        ZeroScaleAtStart = false;
        m_Instance = this;       
        base.Awake();
    }

    public override void Start()
    {
        if (!RangiLogoSprite.gameObject.activeInHierarchy)
            RangiLogoSprite.gameObject.SetActive(true);
        // Fades the logo from alpha 0 to 1 over LogoAphaFadingDuration when the menu starts.
        StartCoroutine(LogoAlphaUpdate(true));

        base.Start();
    }
    public override IEnumerator OnActivate()
    {
        return base.OnActivate();
    }
    public override void OnReset()
    {
        base.OnReset();
    }
    public override IEnumerator OnDeactivate()
    {
        return base.OnDeactivate();
    }

    public void SetActiveSectionManager(MenuBlockButtonScript ClickedButton)
    {
        StartCoroutine(ToggleActiveSequence(ClickedButton));
    }
    /// <summary>
    /// Maps a section manager to its block button with GetBlockButton, so a section can toggle
    /// itself through the same sequence as a click.
    /// </summary>
    public void SetActiveSectionManager(MenuManagerBase SectionManager)
    {
        SetActiveSectionManager(GetBlockButton(SectionManager));
    }
    public void ColapseActiveSection()
    {
        // Passing the current button sends ToggleActiveSequence into its same-button branch, which
        // closes the section.
        StartCoroutine(ToggleActiveSequence(ActiveSectionButton));

    }

    /// <summary>
    /// Handles three cases: no section open, the open section clicked again, or another section
    /// clicked. Each yielded IEnumerator runs as a nested coroutine, so every step finishes before
    /// the next one starts.
    /// </summary>
    IEnumerator ToggleActiveSequence(MenuBlockButtonScript ClickedButton)
    {
        InputsManager.SetInputsEnabled(false);
        // Nothing is open, so this selects the button, fades the logo out, and then either hands
        // off to a scene load or activates the section and grows it from zero to its InitialScale.
        if (ActiveSectionButton == null)
        {
            ActiveSectionButton = ClickedButton;
            ActiveSectionButton.SetSelected(true);

            yield return (LogoAlphaUpdate(false));
            // The check comes after the logo fade, so the first-run scenes button fades the logo
            // and then loads a scene without opening its section.
            if (PlayButtonSpacialCasesChecked())
            {
                PerformButtonSpacialCases();
                yield break;
            }
            yield return ActiveSectionButton.MenuManagerContainer.OnActivate();
            yield return ScaleUpdate(ActiveSectionButton.MenuManagerContainer.transform, Vector3.zero, ActiveSectionButton.MenuManagerContainer.InitialScale, SectionScaleInDuration);
        }
        else
        {
            // Closing the open section runs in this order: deactivate, shrink to zero (which also
            // slides the other blocks back up), fade the logo in, then clear the active button.
            if (ActiveSectionButton == ClickedButton)
            {
                ActiveSectionButton.SetSelected(false);
                yield return ActiveSectionButton.MenuManagerContainer.OnDeactivate();

                yield return ScaleUpdate(ActiveSectionButton.MenuManagerContainer.transform, ActiveSectionButton.MenuManagerContainer.InitialScale, Vector3.zero, SectionScaleOutDuration);
                yield return (LogoAlphaUpdate(true));
                ClearActiveSectionManager();
            }
            else
            {
                // The selection flags swap at once, but the old section shrinks before
                // ActiveSectionButton is reassigned. ScaleUpdate skips whichever button is active
                // when it slides blocks, so the old one stays put while shrinking and the new one
                // stays put while growing.
                if (ActiveSectionButton != ClickedButton)
                {
                    ActiveSectionButton.SetSelected(false);
                    ClickedButton.SetSelected(true);
                    yield return ActiveSectionButton.MenuManagerContainer.OnDeactivate();

                    yield return ScaleUpdate(ActiveSectionButton.MenuManagerContainer.transform, ActiveSectionButton.MenuManagerContainer.InitialScale, Vector3.zero, SectionScaleOutDuration);
                    ActiveSectionButton = ClickedButton;
                    if (PlayButtonSpacialCasesChecked())
                    {
                        PerformButtonSpacialCases();
                        InputsManager.SetInputsEnabled(true);

                        yield break;
                    }
                    yield return ActiveSectionButton.MenuManagerContainer.OnActivate();
                    yield return ScaleUpdate(ActiveSectionButton.MenuManagerContainer.transform, Vector3.zero, ActiveSectionButton.MenuManagerContainer.InitialScale, SectionScaleInDuration);
                }
            }
        }

        InputsManager.SetInputsEnabled(true);
    }

    /// <summary>
    /// True only when the active section's manager is a MainMenuScenesManager and the save data
    /// says the first level is not finished.
    /// </summary>
    private bool PlayButtonSpacialCasesChecked()
    {
        return ((ActiveSectionButton.MenuManagerContainer as MainMenuScenesManager) != null && !SavingSystemStaticLibrary.IsFirstLevelFinished());
    }
    /// <summary>
    /// Chooses the scene: the story scene if the story is unfinished, else intro 0 if that is
    /// unfinished, else scene 1 with a loading screen.
    /// </summary>
    private void PerformButtonSpacialCases()
    {
        if (SavingSystemStaticLibrary.IsStorySceneFinished())
        {
            if (!SavingSystemStaticLibrary.IsIntro0Finshed())
                ScenesStaticLibrary.OpenIntroScene0();
            else
                ScenesStaticLibrary.OpenScene(1, ESceneLoadingType.WithLoading);
        }
        else
            ScenesStaticLibrary.OpenStoryScene();
    }
    /// <summary>
    /// Lerps TargetTransform from InitScale to EndScale and moves every non-active block button
    /// along with it. An EndScale near zero slides the buttons from their lowered position back to
    /// InitialPosition, and any other EndScale lowers them.
    /// </summary>
    IEnumerator ScaleUpdate(Transform TargetTransform, Vector3 InitScale, Vector3 EndScale, float Duration)
    {        
        // A section that starts near zero is set to InitScale and activated, so it is visible from
        // the first frame of growing.
        if (TargetTransform.localScale.magnitude <= 0.01f)
        {
            TargetTransform.localScale = InitScale;
            TargetTransform.gameObject.SetActive(true);
        }
        float InActiveButtonBlockVerticalOffset = UIButtonsManager.Instance.DisabledSectionBlockVerticalOffset;
        // With Duration 0.5, Speed is 2, so at 60 fps each frame adds about 0.033 and the loop
        // lasts about 30 frames. Clamp01 makes the last frame land exactly on EndScale.
        float Speed = (1 / Duration);
        float LerpAlpha = 0;
        while (LerpAlpha < 1)
        {
            LerpAlpha += Time.deltaTime * Speed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);
            TargetTransform.localScale = Vector3.Lerp(InitScale, EndScale, LerpAlpha);
            if (EndScale.magnitude <= 0.01f)
            {
                foreach(MenuBlockButtonScript button in MenuBlockButtonScript.MenuBlockButtonsList)
                {
                    if (button == ActiveSectionButton)
                        continue;
                    // Example: with InitialPosition y 0 and offset 1, a button moves from y -1 up
                    // to y 0 as LerpAlpha goes from 0 to 1.
                    button.transform.localPosition = Vector3.Lerp(button.InitialPosition - Vector3.up * InActiveButtonBlockVerticalOffset, button.InitialPosition,LerpAlpha);
                }
            }
            else
            {
                foreach (MenuBlockButtonScript button in MenuBlockButtonScript.MenuBlockButtonsList)
                {
                    if (button == ActiveSectionButton)
                        continue;
                    button.transform.localPosition = Vector3.Lerp(button.InitialPosition, button.InitialPosition - Vector3.up * InActiveButtonBlockVerticalOffset, LerpAlpha);
                }
            }
            yield return null;
        }
        // After shrinking, the scale snaps to exact zero and the object is deactivated.
        if (TargetTransform.localScale.magnitude <= 0.01f)
        {
            TargetTransform.localScale = Vector3.zero;
            TargetTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Back action: closes the open section if there is one, otherwise shows the quit confirmation
    /// menu.
    /// </summary>
    public void CheckIfMenuIsAppearing() {
        
        if (ActiveSectionButton != null)
        {
            StartCoroutine(HideCurrentManager());
        }
        else
        {
            GameMenusStaticLibrary.ShowConfirmQuitMenu();
        }
    }
    /// <summary>
    /// Shrinks the open section, clears the active button, and only then fades the logo back in,
    /// with input off throughout.
    /// </summary>
    public IEnumerator HideCurrentManager()
    {
        InputsManager.SetInputsEnabled(false);
        ActiveSectionButton.SetSelected(false);
        yield return StartCoroutine(ScaleUpdate(ActiveSectionButton.MenuManagerContainer.transform, ActiveSectionButton.MenuManagerContainer.InitialScale, Vector3.zero, SectionScaleOutDuration));
        ClearActiveSectionManager();
        yield return StartCoroutine(LogoAlphaUpdate(true));
        InputsManager.SetInputsEnabled(true);
    }

    /// <summary>
    /// ShowLogo true activates the sprite first and fades alpha from 0 to 1. False fades from 1 to
    /// 0 and deactivates the sprite afterwards. LerpAlpha is not clamped, but Mathf.Lerp clamps its
    /// t, so alpha stays within 0 to 1.
    /// </summary>
    IEnumerator LogoAlphaUpdate(bool ShowLogo)
    {
        if (ShowLogo)
            RangiLogoSprite.gameObject.SetActive(true);

        float StartAlpha = ShowLogo ? 0 : 1;
        float EndAlpha = 1 - StartAlpha;
        Color TempColor = RangiLogoSprite.color;
        TempColor.a = StartAlpha;
        float LerpAlpha = 0;
        float Speed = 1f / LogoAphaFadingDuration;
        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime * Speed;

            TempColor.a = Mathf.Lerp(StartAlpha, EndAlpha, LerpAlpha);
            RangiLogoSprite.color = TempColor;

            yield return null;
        }
        if (!ShowLogo)
            RangiLogoSprite.gameObject.SetActive(false);
    }
    public void ClearActiveSectionManager()
    {
        ActiveSectionButton = null;
    }

    /// <summary>
    /// Linear search by reference through the shared button list. Returns the first button whose
    /// MenuManagerContainer matches, or null.
    /// </summary>
    public MenuBlockButtonScript GetBlockButton(MenuManagerBase TargetMenuManger)
    {
        foreach(MenuBlockButtonScript button in MenuBlockButtonScript.MenuBlockButtonsList)
        {
            if (TargetMenuManger == button.MenuManagerContainer)
                return button;
        }
        return null;
    }
    
}
