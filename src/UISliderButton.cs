using UnityEngine;

/// <summary>
/// A UI Button that behaves as a slider, allowing a sepcified control defined externally to be used. 
/// </summary>
public class UISliderButton : UIButtonBase
{
    /// <summary>
    /// Gets a value indicating whether this <see cref="UISliderButton"/> is selected.
    /// </summary>
    /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
    public bool IsSelected { get; private set; }

    [SerializeField]
    [Range(0, 1)]
    private float SliderValue;

    /// <summary>
    /// An empty game object which specifies the start position of the slider.
    /// </summary>
    public Transform SliderStart;

    /// <summary>
    /// An empty game object which specifies the end position of the slider.
    /// </summary>
    public Transform SliderEnd;

    /// <summary>
    /// A BoxCollider that indicates that the mouse reticle over the slider handle.
    /// </summary>
    public BoxCollider SelectedBoxCollider;

    public delegate void OnValueChangedDelegate(float Value);
    public event OnValueChangedDelegate OnValueChanged;

    public override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        SetSelected(false);
    }

    protected override void OnClicked()
    {
        base.OnClicked();
        if (IsSelected)
        {
            StartCoroutine(UnSelectCorountine());
        }
        SetSelected(false);
    }

    protected void SetSelected(bool Selected)
    {
        IsSelected = Selected;
        SelectedBoxCollider.enabled = IsSelected;
    }

    #region Main Logic
    public override void OnOverStart()
    {
        base.OnOverStart();
        if (!IsSelected)
        {
            SetSelected(true);
        }
    }

    public override void OnOverEnd()
    {
        base.OnOverEnd();
        if (IsSelected)
        {
            SetSelected(false);
        }
    }

    public override void OnOverUpdate(Vector3 HitPosition)
    {
        base.OnOverUpdate(HitPosition);

        if (IsSelected)
        {
			// Slider and target objects
			// * * - - 0 - - * *
			SetSliderHandlePosition(transform.parent.parent.InverseTransformPoint(HitPosition));
		}
	}
	#endregion

	public float GetSliderValue()
    {
        SliderValue = GetNearestValueFromWorldPosition(transform.parent.localPosition);
        return SliderValue;
    }

    public float GetNearestValueFromWorldPosition(Vector3 WorldPosition)
    {
        Vector3 SliderVector = SliderEnd.localPosition - SliderStart.localPosition;
        float DotPosition = Vector3.Dot(WorldPosition - SliderStart.localPosition, SliderVector);
        return DotPosition / SliderVector.sqrMagnitude;
    }

    public void SetSliderValue(float NewValue)
    {
        NewValue = Mathf.Clamp01(NewValue);

        Vector3 SliderVector = SliderEnd.localPosition - SliderStart.localPosition;
        transform.parent.localPosition = SliderStart.localPosition + SliderVector * NewValue;
        SliderValue = NewValue;

        if (OnValueChanged != null)
        {
            OnValueChanged(SliderValue);
        }
    }

    public void SetSliderHandlePosition(Vector3 NewPosition)
    {
        SetSliderValue(GetNearestValueFromWorldPosition(NewPosition));
    }
}
