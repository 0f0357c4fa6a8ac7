/*
 * Base behaviour for objects that react to the player's focus or controller. A caller reports
 * focus through ObjectInView, UpdateHitPosition and ObjectOutOfView. Update counts continuous
 * focus time and, for non-Touch types, starts the interaction once it passes a threshold while a
 * fill bar is shown. Touch types start through TouchInteraction instead. While IsInUse, Update
 * calls the OnUpdate hook each frame. Starting and ending an interaction toggles the outline, the
 * fill bar and the static held flag read by InputsManager, and shows or hides input lines from
 * ConnectorScript components through NonFilledLine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region << Enumerations AND CLASSES >>
public enum EInterractionType { Auto, Touch , LookAtSensitive, Both};

#endregion

public class InteractiveObject : MonoBehaviour {

    public EInterractionType InteractionType;
    public bool CanSuspendInteractionWithTouch;
    public bool isFastPossessed;
    public GameObject OutlineGameObject;
    /// <summary>
    /// Shared by every instance: whichever object last started or ended an interaction sets it, and
    /// InputsManager reads it to decide whether to track swipes.
    /// </summary>
    public static bool isAnyInteractifObjectHolded = false;
    public bool IsInUse { get; protected set; }
    public bool IsInView { get; protected set; }
    public bool IsInteractionSuspended { get; protected set; }
    public float InterractionSuspensionTime = 1f;
    public float TotalInteractionTime { get; protected set; }
    public float MinTimeToInterract = 1f;
    public float ControllerMinTimeToInteract = 0.1f;
    public Vector3 HitPosition { get; protected set; }
    protected Coroutine SuspensionCoroutine;
    protected bool mergeLineOnInteractionEnd = true;
    /// <summary>
    /// These three lists are filled together in Start, so the same index refers to the same
    /// connector line in each; the loops below rely on that alignment.
    /// </summary>
    private List<MeshFilter> inputLinecl = new List<MeshFilter>();
    private List<MeshRenderer> inputLineMeshRenderer = new List<MeshRenderer>();
    private List<ColoredLineComponent> cl = new List<ColoredLineComponent>();


    public virtual void Awake () {

        IsInteractionSuspended  = false;
        IsInView                = false;
        TotalInteractionTime    = 0f;
        IsInUse                 = false;

    }


    public virtual void Start()
    {
        UpdateOutlineColor(true);
        SetOulineActive(false);

        foreach (ConnectorScript connector in GetComponents<ConnectorScript>())
        {
            // Only connectors with an InputLine flagged useNFL are added, which keeps the three
            // lists the same length.
            if (connector.InputLine != null)
                if (connector.InputLine.useNFL == true)
                {
                    ////////////////////NFL START////////////////
                    cl.Add(connector.InputLine);
                    inputLinecl.Add(connector.InputLine.gameObject.GetComponent<MeshFilter>());
                    inputLineMeshRenderer.Add(connector.InputLine.gameObject.GetComponent<MeshRenderer>());
                    ////////////////////NFL END////////////////
                }
        }

        StartCoroutine(DelayedTimeSetup());
    }

    /// <summary>
    /// After 2 s this replaces MinTimeToInterract with 0.5 on Daydream or 1 otherwise, overriding
    /// inspector values and any value a subclass set in its own Start.
    /// </summary>
    IEnumerator DelayedTimeSetup()
    {
        yield return new WaitForSeconds(2);

        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
            MinTimeToInterract = 0.5f;
        else
            MinTimeToInterract = 1f;

        ControllerMinTimeToInteract = 0.2f;

    }

    public virtual void Update () {

        // A suspended object does nothing at all this frame, not even OnUpdate.
        if (IsInteractionSuspended) return;

        // Unfocused with an already-cleared counter: nothing to reset or run.
        if (!IsInView && TotalInteractionTime <= 0f)  return;

        //Set TotalInteractionTime counter
        if (IsInView)
        {
            TotalInteractionTime += Time.deltaTime;
            if (InteractionType != EInterractionType.Touch && !IsInUse)
            {
                // The bar duration is stretched by 1/0.9, e.g. a 1 s threshold gives about 1.11 s.
                DetectionComponent.Instance.SetFillBarActive(true, MinTimeToInterract / 0.9f);
            }
        }
        else
        {
            if (!IsInView && TotalInteractionTime > 0f)
            {
                // Losing focus clears the counter, so the threshold needs one unbroken stretch of
                // focus.
                TotalInteractionTime = 0f;
                if (InteractionType != EInterractionType.Touch)
                {
                }
            }
        }

        float CurrentMinTimeToInteract = 0;

        // Objects flagged fast-possessed need only 0.1 s on Daydream, whatever MinTimeToInterract
        // holds.
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM && isFastPossessed)
        {
            CurrentMinTimeToInteract = 0.1f;
        }
        else
            CurrentMinTimeToInteract = MinTimeToInterract;

        if (TotalInteractionTime >= CurrentMinTimeToInteract && !IsInUse && InteractionType != EInterractionType.Touch) AutoInteraction ();

        // OnUpdate runs only while the object is in use.
        if(!IsInUse)
        {
            return; 
        }

        OnUpdate(); 



    }

    //Handle all in update while in use
    public virtual void OnUpdate () { }

    //Call this when the focus falls on this object
    public virtual void ObjectInView (Vector3 startHitposition) {

        HitPosition = startHitposition;
        IsInView    = true;
    }

    //Call this when the focus is lost
    public virtual void ObjectOutOfView () {

        DetectionComponent.Instance.ResetRotationRaySource();

        // Only an object that was in view gets OnInteractionEnd, so repeated out-of-view calls do
        // not end it twice.
        if (IsInView)
        {
            OnInteractionEnd();

        }

        IsInView = false;
        IsInUse = false;
        

        if (IsInteractionSuspended)
        {
            IsInteractionSuspended = false;
            StopCoroutine(SuspensionCoroutine);
        }

    }

    //Call this with the new Hitposition when the focused object remains the same
    public virtual void UpdateHitPosition (Vector3 NewHitPosition) {

        HitPosition = NewHitPosition;

    }

    //Call this function is hold trigger is pressed
    public void TouchInteraction () {

        // Auto-only objects ignore touch, and an object already in use is not restarted.
        if (IsInUse || InteractionType == EInterractionType.Auto) return;

        DetectionComponent.Instance.LookAtTarget(transform);

        OnInteractionStart();
    }

    //Call this function when time is passed to trigger auto interaction
    public void AutoInteraction () {

        if (IsInUse || InteractionType == EInterractionType.Touch) return;

        OnInteractionStart();

    }

    //Handle all that should happened when any kind of interaction starts
    public virtual void OnInteractionStart () {

        SetOulineActive(true);
        DetectionComponent.Instance.SetFillBarActive(false, MinTimeToInterract);
    

        IsInUse = true;

        //Interactifs connections
        isAnyInteractifObjectHolded = true;
        int i = 0;
        // Lines are shown again only when the merging tool exists and is on; each flagged line is
        // taken out of NonFilledLine and its renderer enabled.
        if (cl.Count > 0 && NonFilledLine.nfl != null && NonFilledLine.nfl.useMERGINGLINETOOL)
        {
            ////////////////////NFL START////////////////


            foreach (var item in inputLineMeshRenderer)
            {
                if (cl[i].useNFL)
                {
                    item.enabled = true;

                    NonFilledLine.RemoveNonFilledLine(inputLinecl[i]);
                    inputLineMeshRenderer[i].enabled = true;
                }
                i++;
            }
        }
        ////////////////////NFL END////////////////
    }

    //Handle all that should happened when any kind of interaction ends
    public virtual void OnInteractionEnd () {

        SetOulineActive(false);
        DetectionComponent.Instance.SetFillBarActive(false, MinTimeToInterract);

        DetectionComponent.Instance.ResetRotationRaySource();

        //Interactifs connections
        isAnyInteractifObjectHolded = false;
        // Subclasses can clear mergeLineOnInteractionEnd to leave input lines visible after the
        // interaction ends.
        if (mergeLineOnInteractionEnd)
            MergeLines();

    }

    protected virtual void MergeLines()
    {
        if (cl.Count > 0 && NonFilledLine.nfl != null && NonFilledLine.nfl.useMERGINGLINETOOL)
        {
            int i = 0;
            foreach (var item in inputLineMeshRenderer)
            {
                // Only lines with no Source are hidden and handed to NonFilledLine; connected
                // lines stay rendered.
                if (cl[i].Source == null && cl[i].useNFL)
                {
                    item.enabled = false;

                    NonFilledLine.AddNonFilledLine(inputLinecl[i]);
                    inputLineMeshRenderer[i].enabled = false;
                }
                i++;
            }
        }
    }

    //Used to suspend interaction for a while
    protected IEnumerator SuspendInteractionCoroutine () {

        // ObjectOutOfView runs before the suspended flag is set, so it does not stop this
        // coroutine itself.
        ObjectOutOfView();
        TotalInteractionTime = 0f;
        IsInteractionSuspended = true;

        // The suspension lasts MinTimeToInterract.
        yield return new WaitForSeconds(MinTimeToInterract);

        IsInteractionSuspended = false;

    }

    protected void SetOulineActive (bool IsActive) {

        if (OutlineGameObject != null)
        {
            OutlineGameObject.SetActive (IsActive);
        }

    }

    protected void UpdateOutlineColor (bool IsFocused) {

        if (OutlineGameObject == null) return;

        // Reading .material gives this renderer its own material instance, so the tint changes
        // only this outline.
        OutlineGameObject.GetComponent<MeshRenderer>().material.SetColor
        (
            "_TintColor",
            IsFocused ? AssetsContainer.Instance.CubeOutlineColors.Focus : AssetsContainer.Instance.CubeOutlineColors.FocusLost
        );
    }
}
