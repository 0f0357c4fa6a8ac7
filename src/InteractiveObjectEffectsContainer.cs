using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A container script to be able to expose (show in editor) a list of possible effects to be displayed when this object is interacted with.
/// </summary>
public class InteractiveObjectEffectsContainer : MonoBehaviour
{
	/// <summary>
	/// A list of possible blocks outtlines that could appear around this object, depends on a specific condition.
	/// </summary>
	public List<GameObject> BlocksOutlinesPrefabsList = new List<GameObject>();

	/// <summary>
	/// A list of possibel effects to be displayed on this object, depends on a specific condition.
	/// </summary>
	public List<GameObject> EffectsPrefabsList = new List<GameObject>();
}
