using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A detection component which will be attached to the player in vr mode. Also able to control the mouse reticle pointer in non vr mode.
/// </summary>

public class UIDetectionComponent : MonoBehaviour
{
	/// <summary>
	/// Gets the menu button script which is currently in view (hit by the raycast). 
	/// </summary>
	public MenuButtonScript ButtonInView { get; private set; }

    /// <summary>
    /// The layers which should be ignored by the raycast (importantly the UI layer).
    /// </summary>
    public LayerMask IgnoredLayers;
	public Image ReticleImage;

	/// <summary>
	/// The maximum distance that the raycast should be performed in. Any more distance and it will be considered as a miss.
	/// </summary>
	public float DetectionMaxDistance = 500;
	public float ClicksInterval = 0.15f;

	private RaycastHit Hit;
	private float LastClickTime;

	public Color UIReticleNormalColor = Color.white;
	public Color UIReticleInteractionColor = Color.cyan;
	public float UIReticleInteractionScaleRatio = 1.25f;

	public Animation FadeImageAnimation;

	/// <summary>
	/// Saves the only instance of this copy.
	/// </summary>
	private static UIDetectionComponent m_Instance;
	/// <summary>
	/// Gets a singleton instance to this class.
	/// </summary>
	public static UIDetectionComponent Instance
	{
		get
		{
			if (m_Instance != null)
			{
				return m_Instance;
			}
			else
			{
				UIDetectionComponent CurrentDetectionComponent = FindObjectOfType<UIDetectionComponent>();
				m_Instance = CurrentDetectionComponent;
				return CurrentDetectionComponent;
			}
		}
	}

	public void Awake()
	{
		m_Instance = this;
	}

	private bool Started;
	/// <summary>
	///  Holds the initial direction the character is facing, which the current reticle visible should be relative to.
	/// </summary>
	private Vector3 InitialDirection;

	private void Start()
	{
		if (!Started)
		{
			Started = true;
			InitialDirection = Vector3.forward;
		}
		ResetRotation();
	}

	// Update is called once per frame
	private void Update()
	{
		if (Physics.Raycast(transform.position, transform.forward, out Hit, DetectionMaxDistance, ~IgnoredLayers))
		{
			// Get Button
			MenuButtonScript CurrentButton = Hit.collider.GetComponent<MenuButtonScript>();
			if (CurrentButton == null && Hit.collider.transform.parent != null && Hit.collider.transform.parent.parent != null)
			{
				// Hit a button and there is still a parent
				// Check if the grandparent is a button.
				CurrentButton = Hit.collider.transform.parent.parent.GetComponent<MenuButtonScript>();
			}

			// Check if hit is a button and clickable
			if (CurrentButton != null && InputsManager.InputsEnabled)
			{
				// Valid button
				// Hightlight and over functionality
				if (ButtonInView == null)
				{
					// First time over
					CurrentButton.OnOverStart();
					ButtonInView = CurrentButton;
				}
				else if(CurrentButton != ButtonInView)
				{
					// Old button and now hit something else
					ButtonInView.OnOverEnd();
					CurrentButton.OnOverStart();
					ButtonInView = CurrentButton;
				}
				ButtonInView.OnOverUpdate(Hit.point);

				// Handle input and future double click
				// Left mouse button or head reticle is down
				// http://answers.unity3d.com/questions/17081/how-to-detect-single-and-double-taps-on-ios.html
				if (Input.GetMouseButtonUp(0) && LastClickTime < Time.time && InputsManager.Instance.TouchPressTime <= 1f)
				{
					CurrentButton.OnButtonClicked();
					LastClickTime = Time.time + ClicksInterval;               
				}

				
			}
			else if (CurrentButton == null || !InputsManager.InputsEnabled)
			{
				// Not a button and not clickable
				if (ButtonInView != null)
				{
					// Last button was deselected
					ButtonInView.OnOverEnd();
					ButtonInView = null;
				}
			}

			// Update reticle
			if (ReticleImage != null)
			{
				float ScaleRatio = ButtonInView != null ? UIReticleInteractionScaleRatio : 1.0f;
				ReticleImage.transform.parent.position = Hit.point - transform.forward * 0.35f;	// Helps with over rendering problems
				ReticleImage.transform.parent.localScale = Vector3.one * ScaleRatio * 0.03f * Hit.distance;
				ReticleImage.color = ButtonInView != null ? UIReticleInteractionColor : UIReticleNormalColor;
			}

		}
		else 
		{
			// Didn't hit any collider, means we are able to know that the last object is not interacted with, approatch from behind 
			// (quit this detection range and it will stop being selected) until a new object is focused on
			if (ButtonInView != null)
			{
				ButtonInView.OnOverEnd();
				ButtonInView = null;
			}
		}
	}

	/// <summary>
	/// Plays the fading transition when user teleports somewhere else.
	/// </summary>
	public void PlayStartFadeAnimation()
	{
		FadeImageAnimation.Play("StartFadingEffect");
	}

	/// <summary>
	/// Plays the un rhythm fade animation
	/// </summary>
	public void PlayEndFadeAnimation()
	{
		FadeImageAnimation.Play("EndFadingEffect");
	}

	/// <summary>
	/// Rotates the con to face according to VR direction (if any) 
	/// </summary>
	public void ResetRotation()
	{
		// Reset previous fixed rotation (in case this reticle was disabled and re-enabled in same direction
		UICharacterScript.Instance.transform.rotation = Quaternion.LookRotation(InitialDirection, Vector3.up);

		// Apply visible rotation (if any)
		float VisibleFaceAngle = transform.localEulerAngles.y;
		UICharacterScript.Instance.transform.eulerAngles -= new Vector3(0, VisibleFaceAngle, 0);
	}
}
