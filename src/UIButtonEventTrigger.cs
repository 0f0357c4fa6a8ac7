using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A UI Button that triggers an event when clicked.
/// </summary>
public class UIButtonEventTrigger : UIButtonBase
{
	/// <summary>
	/// A UnityEvent which will be invoked when this button is clicked, once.
	/// </summary>
	public UnityEvent ClickEvent;

	protected override void OnClicked()
	{
		base.OnClicked();

		// Reset Zoom in case this button gets clicked before a zoom animation is over
		ResetButtonZoom();		
		PlayZoomAnimation(true);

		if (ClickEvent != null)
		{
			ClickEvent.Invoke();
		}
	}
}
