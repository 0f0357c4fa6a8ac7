using UnityEngine;

/// <summary>
/// A class for testing basically
/// </summary>
public class TestingThings : MonoBehaviour 
{
	/// <summary>
	/// First colour to use in operations
	/// </summary>
	public Color c1;

	/// <summary>
	/// Second colour to use in operations
	/// </summary>
	public Color c2;

	/// <summary>
	/// Normal examples with linear interpolation
	/// </summary>
	public Color c3;

	/// <summary>
	/// Lerp function examples with linear interpolation
	/// </summary>
	public Color c4;

	private void OnValidate()
	{
		c3 = (c1 + c2) / 2;
		c4 = Color.Lerp(c1, c2, 0.5f);
	}
}
