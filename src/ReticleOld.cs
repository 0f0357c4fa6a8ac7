/*
 * Places a reticle on the camera's forward ray at the first physics hit, or near the far clip
 * plane when nothing is hit, turns it toward the camera, and scales it with distance so its
 * on-screen size stays constant.
 */
using UnityEngine;

public class ReticleOld : MonoBehaviour
{					
	public Camera CameraFacing; 
	public Vector3 originalScale; 

	void Start()
	{
		originalScale = transform.localScale;
	}

	void Update()
	{
		Ray raycast = new Ray (CameraFacing.transform.position, CameraFacing.transform.rotation * Vector3.forward);	
		RaycastHit raycastHit;
		float reticleDistance;

      	if (Physics.Raycast(raycast, out raycastHit))
        {
            reticleDistance = raycastHit.distance;
        }
        else
        {
        	// Using 95% of the far plane keeps the reticle inside the camera's drawing range.
        	reticleDistance = CameraFacing.farClipPlane * 0.95f;
        }

		transform.position = CameraFacing.transform.position + (CameraFacing.transform.rotation * Vector3.forward) * reticleDistance;
	    transform.LookAt(CameraFacing.transform.position);
		// LookAt aims the forward axis at the camera; the 180° turn flips it so its front faces
		// the camera.
		transform.Rotate (0f,180f,0f);
		// Example: a hit 10 units away gives ten times the scale captured in Start.
		transform.localScale = originalScale * reticleDistance;
	}
}
