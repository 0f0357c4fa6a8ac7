/*
 * Holds shared UI button settings: zoom times, zoom offset, scale ratio, colors and canvas sorting
 * orders. UIButtonBase reads them unless a button has its own manager. Instance returns the copy
 * set in Awake, or else finds one in the scene and caches it.
 */
using UnityEngine;

public class UIButtonsManager : MonoBehaviour 
{
	public int ArtifactImageLayerOrder;
	
	[Range(0.01f, 2f)]
	public float ZoomInTime = 0.5f;

	[Range(0.01f, 2f)]
	public float ZoomOutTime = 0.25f;

	/// <summary>
	/// UIButtonBase scales zoom time by the distance left divided by this offset's length, so a
	/// zoom starting halfway takes half as long.
	/// </summary>
	public Vector3 ZoomOffset = new Vector3(0, 0, -2);

	[Range(0.5f, 2f)]
	public float HighlightedScaleRatio = 1.25f;

	public Color NormalColor = new Color (0.5f, 0.5f, 0.5f, 1);
	public Color HighlightedColor = new Color(1f, 1f, 1f, 1);

	[Range(0f, 2f)]
	public float DisabledSectionBlockVerticalOffset = 0.4f;

	// Normalize value to use across all sytsem.
	public int NormalButtonLayerOrder = -1;
	public int HighlightedLayerOrder = -1;

	private static UIButtonsManager m_Instance;
	public static UIButtonsManager Instance
	{
		get
		{
			if (m_Instance != null)
			{
				return m_Instance;
			}
			else
			{
				UIButtonsManager CurrentUIButtonManager = FindObjectOfType<UIButtonsManager>();
				m_Instance = CurrentUIButtonManager;
				return CurrentUIButtonManager;
			}
		}
	}

	private void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
