using UnityEngine;

/// <summary>
/// A UI responsible behaviour
/// </summary>
public class UICharacterScript : MonoBehaviour 
{
	/// <summary>
	/// The only instance of this
	/// </summary>
	private static UICharacterScript m_Instance;

	/// <summary>
	/// Get the current instance for this script, or find one in the scene if none was saved yet
	/// </summary>
	public static UICharacterScript Instance
	{
		get
		{
			if (m_Instance != null)
			{
				return m_Instance;
			}
			else
			{
				UICharacterScript CurrentUICharacterScript = FindObjectOfType<UICharacterScript>();
				m_Instance = CurrentUICharacterScript;
				return CurrentUICharacterScript;
			}
		}
	}

	/// <summary>
	/// On game loaded
	/// </summary>
	public void Awake()
	{
		// Save this instance
		m_Instance = this;
	}
}
