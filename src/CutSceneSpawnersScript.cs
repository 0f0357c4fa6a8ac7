using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Examples;

public class CutSceneSpawnersScript : MonoBehaviour
{
	public bool RunAtSatart;
	private Transform PreviousSpanwner;
	private static int count = 0;

	
	public Transform NextSpanwer;
	public MovementPathScript PathMovement;
	public FreezerAnimScript freezAnim;
	public float FirstWaitTime     = 5.0f;
	public float SecondWaitTime    = 8.0f;

	public List<GameObject> gameObjectsToshow;

	// Use this for initialization
	private void Start()
	{
		NextSpanwer.gameObject.SetActive(false);
		if (RunAtSatart)
		{
			CutSceneEvent();
		}
	}

	public void CutSceneEvent()
	{
		if (TeleportPointsManager.isCutsceneEvent)
		{
			count++;
			return;
		}

		InputsManager.SetInputsEnabled(false);

		TeleportPointsManager.isCutsceneEvent = true;
		if (gameObjectsToshow.Count > 0)
			{
				foreach (var go in gameObjectsToshow)
				{
				go.SetActive(true);
				}
			}

		StartCoroutine(CutSceneSequence());
	}

	private IEnumerator CutSceneSequence()
	{
		InputsManager.SetInputsEnabled(false);
		// Wait for current frame to be rendered before teleporting player
		yield return new WaitForEndOfFrame();

		// Hide UI Icon and Stop any active UI Coroutines
		DetectionComponent.Instance.StopAllCoroutines();

		PreviousSpanwner = MainCharacterBase.Instance.transform.parent;
		NextSpanwer.gameObject.SetActive(true);

		// Fade out
		DetectionComponent.Instance.PlayEndFadeAnimation();
		yield return new WaitForSeconds(0.25f);
		// Music effect and Fade In
		DetectionComponent.Instance.PlayStartFadeAnimation();

		
		// Teleport Player
		DetectionComponent.Instance.HideWandEvent(false);
		TeleportPlayer(NextSpanwer);

		// Wait Some seconds
		yield return new WaitForSeconds (FirstWaitTime);

		if(PathMovement != null)
		{
			PathMovement.ResumeMovement();
		}
		
		if(freezAnim != null)
		{
			freezAnim.DeactivateFreezer();
		}
		
		// Wait some more seconds
		yield return new WaitForSeconds (SecondWaitTime);

		yield return WaitAlittleMore();

		// Teleport Player Back And Enable his movement
		yield return TeleportPlayerBack(PreviousSpanwner);
	}

	private IEnumerator WaitAlittleMore()
	{
		if(count > 0)
		{
			count--;
			yield return new WaitForSeconds(FirstWaitTime);
			if(count>0)
			{
				yield return WaitAlittleMore();
			}
		}
		
	}

	public void TeleportPlayer(Transform NewSpawner)
	{
		// Set player Parent to be the the particle effect follow target (So it will be Destroyed automatically when this cut scene is killed
		MainCharacterBase.Instance.CharacterCollider.transform.parent = NewSpawner;

		// Teleport Player Block To New Spawner
		Vector3 TeleportLoaction = NewSpawner.position + Vector3.up * 1.8f;
		MainCharacterBase.Instance.CharacterCollider.transform.position = TeleportLoaction;

		// Look Forward and save value for later use
		Quaternion NewRotation = Quaternion.LookRotation(NewSpawner.forward, Vector3.up);
		MainCharacterBase.Instance.CharacterCollider.transform.rotation = NewRotation;

		float VisibleFaceAngle = DetectionComponent.Instance.transform.localEulerAngles.y;
	}

	public IEnumerator TeleportPlayerBack (Transform previousSpawner)
	{
		yield return new WaitForSeconds(0.2f);
		yield return WaitAlittleMore();
		// Fade Out again
		DetectionComponent.Instance.PlayEndFadeAnimation();
		yield return new WaitForSeconds(0.25f);
		// Fade In again
		DetectionComponent.Instance.PlayStartFadeAnimation();



		// Set player Parent to be the initial spawner and move him back to it
		MainCharacterBase.Instance.CharacterCollider.transform.parent = previousSpawner;

		// Re-Enable the reticle
		TeleportPointsManager.EnableSpawner(previousSpawner.GetComponent<Spawner>());

		// Teleport player
		Vector3 TeleportLoaction = previousSpawner.position + Vector3.up * 1.8f;
		MainCharacterBase.Instance.CharacterCollider.transform.position = TeleportLoaction;

		// In case of spawner was rotated to face cut scene before teleporting back
		Quaternion NewRotation = Quaternion.Euler(Vector3.zero);



		// Un-Hide UI Main Icon 
		DetectionComponent.Instance.HideWandEvent(true);

		// Hide this spawner from being used
		NextSpanwer.gameObject.SetActive(false);

		// Enable Inputs (Movement and others)
		InputsManager.SetInputsEnabled(true);

		TeleportPointsManager.isCutsceneEvent = false;
		// Rotate Player To Be able to view forward
		MainCharacterBase.Instance.CharacterCollider.transform.rotation = NewRotation;
	}

}
