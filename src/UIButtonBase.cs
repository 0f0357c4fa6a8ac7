using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonBase : MenuButtonScript
{
    /// <summary>
    /// Gets the initial (local) position of this button. Initialized on Start().
    /// </summary>
    public Vector3 InitialPosition { get; protected set; }

    /// <summary>
    /// Gets the initial (local) scale of this button. Initialized on Start().
    /// </summary>
    public Vector3 InitialScale { get; protected set; }
    /// <summary>
    /// An array of all images attached to this button.
    /// </summary>
    public List<Image> ButtonImagesList = new List<Image>();

    public Canvas ButtonCanvas;	// By default will be initialized in Start() to be the Canvas sitting on this gameobject. If Assigned explicetly then will use the one assigned.

    public bool useSortingLayer = true;

    /// <summary>
    /// Saves a handle to the Zoom In/ Out Corountine, to be able to stop it if required.
    /// </summary>
    private Coroutine ActiveZoomCorountine;

    public UIButtonsManager btnManager;

    public override void Awake()
    {
        base.Awake();
        ActiveZoomCorountine = null;
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        if (btnManager == null)
        {
            btnManager = GetComponent<UIButtonsManager>();
        }

        if (ButtonCanvas == null)
        {
            // First one found
            ButtonCanvas = GetComponent<Canvas>();
        }

        // Save initial location and scale to be able to return to it later
        InitialPosition = transform.localPosition;
        InitialScale = transform.localScale;

        if (useSortingLayer)
        {
            ButtonCanvas.sortingOrder = UIButtonsManager.Instance.NormalButtonLayerOrder;
        }

        // Hande normal button color
        if (btnManager != null)
        {
            foreach (Image Image in ButtonImagesList)
            {
                Image.color = btnManager.NormalColor;
            }
        }
        else
        {
            foreach (Image Image in ButtonImagesList)
            {
                Image.color = UIButtonsManager.Instance.NormalColor;
            }
        }
    }

    protected override void OnClicked()
    {
        // Play Click sound
        GameSoundManager.Instance.PlayUIButtonClick();
    }

    #region Button Logic
    /// <summary>
    /// Called when the mouse/vr reticle first came into contact with this button.
    /// </summary>
    public override void OnOverStart()
    {
        base.OnOverStart();

        // Play Over sound
        GameSoundManager.Instance.PlayUIButtonOver();

        PlayZoomAnimation(true);
    }

    /// <summary>
    /// Called when the mouse/vr reticle is staying in contact with this button.
    /// </summary>
    /// <param name="HitPosition">The hit location on the collider this script is attached to.</param>
    public override void OnOverUpdate(Vector3 HitPosition)
    {
        base.OnOverUpdate(HitPosition);
    }

    /// <summary>
    /// Called when the mouse/vr reticle last contacted this button.
    /// </summary>
    public override void OnOverEnd()
    {
        base.OnOverEnd();
        PlayZoomAnimation(false);
    }
    #endregion

    #region Zooming
    /// <summary>
    /// Plays the zoom in or out effect on this button.
    /// </summary>
    /// <param name="IsOverButton">true for a zoom in, or false for zoom out.</param>
    protected void PlayZoomAnimation(bool IsOverButton)
    {
        if (ActiveZoomCorountine != null)
        {
            StopCoroutine(ActiveZoomCorountine);
        }
        if (!enabled || !isActiveAndEnabled)
        {
            return;
        }
        // Necessary to be able to return to initial scale if this button is clicked between the zoom in and zoom out phases.
        ActiveZoomCorountine = StartCoroutine(ZoomInOutAnimation(IsOverButton));
    }


    /// <summary>
    /// Zooms in or out this object.
    /// </summary>
    /// <param name="IsOverButton">Is over the button.</param>
    /// <returns></returns>
    protected IEnumerator ZoomInOutAnimation(bool IsOverButton)
    {
        // Raise/ Lower this button above the others.
        if (useSortingLayer)
        {
            ButtonCanvas.sortingOrder = IsOverButton ? UIButtonsManager.Instance.HighlightedLayerOrder : UIButtonsManager.Instance.NormalButtonLayerOrder;
        }

        // This button's own btnManager settings, or the global ones in case no btnManager was found
        UIButtonsManager ZoomManager = btnManager != null ? btnManager : UIButtonsManager.Instance;
        Vector3 DefualtZoomOffset = ZoomManager.ZoomOffset;
        float DefaultDuration = IsOverButton ? ZoomManager.ZoomInTime : ZoomManager.ZoomOutTime;
        float DefualtScaleRatio = ZoomManager.HighlightedScaleRatio;

        Vector3 StartPosition = transform.localPosition;		// Set as current position to handle the case of interruption.
        Vector3 TargetPosition = IsOverButton ? InitialPosition + DefualtZoomOffset : InitialPosition;

        Vector3 StartScale = transform.localScale;	// Set as current position to handle the case of interruption.
        Vector3 TargetScale = IsOverButton ? InitialScale * DefualtScaleRatio : InitialScale;

        // Button Color
        Color TargetColor;
        if (btnManager != null)
        {
            TargetColor = IsOverButton ? btnManager.HighlightedColor : btnManager.NormalColor;
        }
        else
        {
            TargetColor = IsOverButton ? UIButtonsManager.Instance.HighlightedColor : UIButtonsManager.Instance.NormalColor;
        }

        // An adjusted duration value in case this button need to travel a shorter path durring this effect
        float CurrentZoomDuration = DefaultDuration * (StartPosition - TargetPosition).magnitude / (DefualtZoomOffset.magnitude);
        // A min value to avoid zero and negative values which then means division by zero
        CurrentZoomDuration = Mathf.Max(CurrentZoomDuration, 0.001f);

        // 1 unit /seconds
        float CurrentZoomSpeed = 1 / CurrentZoomDuration;

        float LerpAlpha = 0; // Will lerp from 0 to 1

        // Set button highlight color at again in case this effect was interruped before hand and button color didn't become normal yet.
        foreach (var image in ButtonImagesList)
        {
            image.color = TargetColor;
        }

        while (LerpAlpha < 1)
        {
            LerpAlpha += Time.deltaTime * CurrentZoomSpeed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);
            transform.localPosition = Vector3.Lerp(StartPosition, TargetPosition, LerpAlpha);
            transform.localScale = Vector3.Lerp(StartScale, TargetScale, LerpAlpha);

            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// Resets the button position to its initial one. 
    /// </summary>
    protected void ResetButtonZoom()
    {
        transform.localPosition = InitialPosition;
        transform.localScale = InitialScale;
    }

    protected IEnumerator UnSelectCorountine()
    {
        CanBeClicked = false;
        InputsManager.SetInputsEnabled(false);
        yield return new WaitForSeconds(.5f);
        InputsManager.SetInputsEnabled(true);
        CanBeClicked = true;
    }
}
