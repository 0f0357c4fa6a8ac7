/*
 * Hides the DetectionComponent fill bar when DisableReticuleEffect is called.
 */
using UnityEngine;

public class ReticuleEffectScript : MonoBehaviour {

	public void DisableReticuleEffect()
	{

		DetectionComponent.Instance.SetFillBarActive (false , 0.0f);
	}

}
