/*
 * When viewed, shows the giant and every listed object, starts the spline movement if assigned,
 * then deactivates its own object so it fires once.
 */
using UnityEngine;

public class ShowGiantWhenPlayerLook : InteractiveObject{
	public GameObject Giant;
	public GameObject[] listToshow;
	public SWS.splineMove SPM;

	public override void ObjectInView(Vector3 startHitposition)
	{
		base.ObjectInView(startHitposition);

		Giant.SetActive (true);

		if (listToshow.Length > 0) {
			
			foreach (GameObject G in listToshow) {
				G.SetActive (true);
			}
		
		}

		if (SPM != null)
			SPM.StartMove ();

		gameObject.SetActive (false);
		Debug.Log ("ShowDEMON");
	}

	public void HideGiant(){
		Giant.SetActive (false);
	}
}
