/*
 * Reads the Daydream controller touchpad each frame and turns it into a swipe direction measured
 * from where the touch started. The swipe is tracked only while an interactive object is held. The
 * app button opens a menu chosen from the active scene's name, and holding Space long enough opens
 * the global menu. The static InputsEnabled flag gates all of this; it is cleared in Awake and set
 * after InitialDelayToEnableInputs by a coroutine, and other scripts can also switch it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputsManager : MonoBehaviour {

    private static InputsManager m_Instance;

    public float PressTimeToLoadGlobalMenu = 2f;
    public float InitialDelayToEnableInputs = 1.5f;
    /// <summary>
    /// The Started/Succeeded pair lets OnEnable tell that the enabling delay began but was cut off,
    /// since Unity stops coroutines when the object is disabled.
    /// </summary>
    private bool CoroutineStarted;
    private bool CoroutineSucceeded;

    public static bool InputsEnabled { get; private set; }

    public Vector2 CurrentSwipeVector;
    public Vector2 CurrentSwipeDirection;

    private Vector2 TouchStartPosition;
    private Vector2 lastTouchPos;
    public float TouchPressTime { get; private set; }

    public float BackPressTime { get; private set; }
    private float NextSwipeDetectTime;
    public bool debugEnable;

    public static InputsManager Instance {

        get {
            // Covers access before this object's Awake has run; Awake overwrites the cache anyway.
            if (m_Instance == null)
                m_Instance = FindObjectOfType<InputsManager>();
            return m_Instance;
        }
    }

    void Awake () {

        m_Instance = this;
        CurrentSwipeVector = Vector2.zero;
        CurrentSwipeDirection = Vector2.zero;
        CoroutineStarted = false;
        CoroutineSucceeded = false;
        TouchPressTime = 0f;
        BackPressTime = 0f;
        SetInputsEnabled (false);

    }

    void Start () {

        StartCoroutine (EnabledInputsDelayed(InitialDelayToEnableInputs));

    }
    public void OnEnable()
    {
        // On the very first enable CoroutineStarted is still false because OnEnable runs before
        // Start, so only a later re-enable after an interrupted delay restarts the wait here.
        if (CoroutineStarted && !CoroutineSucceeded)
        {
            StartCoroutine(EnabledInputsDelayed(InitialDelayToEnableInputs));
        }
    }
    public void ResetSwipePosition()
    {
        TouchPressTime = 0f;
        // Zero is the "no start point yet" marker, so after this Update records a fresh start
        // point once the press passes 0.05 s again.
        TouchStartPosition = Vector3.zero;
    }


    void Update () {

        debugEnable = InputsEnabled;

        if (!InputsEnabled) return;
        
        // CurrentSwipeVector follows any touch, but start point and direction are tracked only
        // while some InteractiveObject is held.
        bool IsTouching = (GvrController.IsTouching) && InteractiveObject.isAnyInteractifObjectHolded;
        if (GvrController.IsTouching)
        {
            CurrentSwipeVector = GvrController.TouchPos;
        }
        else
        {
            CurrentSwipeVector = Vector2.zero;
        }

        if(IsTouching)
        {
           
            if (TouchStartPosition == Vector2.zero && TouchPressTime > 0.05f )
            {
                TouchStartPosition = GvrController.TouchPos;
            }

            // Direction is relative to the recorded start, e.g. start (0.3, 0.5) and current (0.6,
            // 0.5) give (0.3, 0), whose positive x Switcher reads as a right swipe; the 0.06 s
            // gate comes after the 0.05 s start capture.
            if (TouchPressTime > 0.06f)
            {
                CurrentSwipeDirection = CurrentSwipeVector - TouchStartPosition;
            }

            TouchPressTime += Time.deltaTime;
        }
        else
        {
            TouchStartPosition = Vector2.zero;
            CurrentSwipeDirection = Vector2.zero;
            lastTouchPos = Vector2.zero;
            TouchPressTime = 0f;
        }

        if(GvrController.AppButtonUp)
        {
            string CurrentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower();
            // Checks run in order, so a scene name containing "menu" always goes to the main menu
            // even if it also matches a later test.
            if (CurrentSceneName.Contains("menu"))
            {
                MainMenuManager.Instance.CheckIfMenuIsAppearing();
            }
            else if (CurrentSceneName.Contains("lvl00") || CurrentSceneName.Contains("story") || (CurrentSceneName.Contains("15") && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower().Contains("demo")))
            {
                GameMenusStaticLibrary.ShowConfirmQuitMenu();
            }
            else
            {
                GameMenusStaticLibrary.OpenInGameMenu();
            }
        }

        if (Input.GetKey(KeyCode.Space))
            BackPressTime += Time.deltaTime;

        if (Input.GetKeyUp(KeyCode.Space))
            BackPressTime = 0f;


        // With the default 2 s, holding Space for 2 s opens the global menu once; resetting the
        // counter stops it reopening every frame while the key stays down.
        if(BackPressTime >= PressTimeToLoadGlobalMenu)
        {
            GameMenusStaticLibrary.OpenGlobalMenu();

            BackPressTime = 0f;
            return;
        }
    }

    public static void SetInputsEnabled (bool IsEnabled) {

        InputsEnabled = IsEnabled;
    }

    IEnumerator EnabledInputsDelayed (float Delay) {
        
        CoroutineStarted = true;
        yield return new WaitForSeconds(Delay);

        SetInputsEnabled(true);
        CoroutineSucceeded = true;
    }
}
