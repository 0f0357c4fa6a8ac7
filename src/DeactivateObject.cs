/*
 * When a trigger is entered by an Activator-tagged object (if detectActivator) or the
 * MainCharacter (if detectPlayer), every listed GameObject is set active or inactive according to
 * ActivateDeactivate.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeactivateObject : MonoBehaviour {


	public bool detectPlayer = false;
	public bool detectActivator = false;
	/// <summary>
	/// Also deactivates the Activator object that entered.
	/// </summary>
	public bool deactivateActivator = false;
	public bool ActivateDeactivate = false;

	public List<GameObject> gameObjectsToDeactivate = new List<GameObject>();	

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Activator"  && detectActivator == true)
		{
			if (deactivateActivator)
			{
				col.gameObject.SetActive(false);
			}
			DeactivateGameObjectList ();
		}
		if (col.gameObject.tag == "MainCharacter" && detectPlayer == true)
		{
			DeactivateGameObjectList ();
		}
	}


	void DeactivateGameObjectList()
	{
		if (TriggeringAnimationAndRigidbody.CheckIfListEmpty(gameObjectsToDeactivate) == false) {

			foreach (GameObject i in gameObjectsToDeactivate) {
				// Destroyed or unassigned entries are skipped.
				if (i == null)
					continue;
				i.SetActive (ActivateDeactivate);
			}
		}
	}
}
