/*
 * Casts a gaze ray from the camera each frame and keeps exactly one InteractiveGPE marked as
 * looked at. A newly hit item gets Over and the previous one gets Out. A miss, or a hit on a
 * collider without the component, clears the mark. Unlike the eye raycaster, it forwards no input
 * and moves no reticle.
 */
using UnityEngine;

// This script is placed onto the camera.
// It casts a ray until it hits an InteractiveGPE and calls
// the necessary functions on it.
public class InteractiveGPERayCast : MonoBehaviour
{

    [SerializeField] private Transform m_Camera;          // This controls the direction of the Raycast.
    /// <summary>
    /// Used as it is, not inverted, so only the layers selected here can be hit.
    /// </summary>
    [SerializeField] private LayerMask m_ExclusionLayers; // Layers the raycast can hit.
    [SerializeField] private bool m_ShowDebugRay;         // Optionally show the debug ray.
    [SerializeField] private float m_RayLength = 500f;    // How far into the scene the ray is cast.

    /// <summary>
    /// Item whose flag is currently set; it is cleared after Out so each item is released only
    /// once.
    /// </summary>
    private InteractiveGPE m_LastInteractible;         //The last interactive item




    // Use this for initialization
    private void Start ()
    {

	
	}

    // Update is called once per frame
    private void Update ()
    {
        EyeRaycast();

    }


    private void EyeRaycast()
    {


        // Create a ray that points forwards from the camera.
        Ray ray = new Ray(m_Camera.position, m_Camera.forward);
        RaycastHit hit;
        
        // Do the raycast forweards to see if we hit an interactive item
        if (Physics.Raycast(ray, out hit, m_RayLength, m_ExclusionLayers))
        {
            InteractiveGPE interactible = hit.collider.GetComponent<InteractiveGPE>(); //attempt to get the InteractiveGPE on the hit object
           



            // If we hit an interactive item and it's not the same as the last interactive item, then call Over
            if (interactible && interactible != m_LastInteractible)
				interactible.Over ();
            
			
            // Deactive the last interactive item 
            if (interactible != m_LastInteractible)
                DeactiveLastInteractible();

            // Stored after DeactiveLastInteractible, which nulls the field, so the new item, or
            // null, becomes the tracked one.
            m_LastInteractible = interactible;
            

            
        }
        else
        {
            // Nothing was hit, deactive the last interactive item.
            DeactiveLastInteractible();   
           
        }
    }


    private void DeactiveLastInteractible()
    {
        if (m_LastInteractible == null)
            return;

        m_LastInteractible.Out();
        m_LastInteractible = null;
    }
  
}
