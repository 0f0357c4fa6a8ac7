/*
 * Teleport places the character 3 units above a spawner with the spawner's rotation, then parents
 * it so it follows the spawner.
 */
using UnityEngine;

public class mainCharacter : MonoBehaviour {

	public Material MovingPtfNormalMat;
	public Material MovingPtfHoldMat;

	public float TimeToHoldObject = 1;
	public float MaxDistanceToHoldObjects = 5;

	public void Teleport(GameObject spawner){
		transform.parent = null;
		transform.position = spawner.transform.position + new Vector3(0,3,0);
		transform.rotation = spawner.transform.rotation;
		transform.parent = spawner.transform;
	}
}
