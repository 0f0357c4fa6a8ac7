/*
 * Casts a gaze ray from the camera every frame and turns what it hits into hover, input and
 * placement calls. The raycast tracks the last interactive item so that Over and Out fire once per
 * change. It also moves the reticle, raises OnRaycasthit and passes the hit to any movingBlocks on
 * the collider. Button events from VRInput go to whatever item the latest raycast recorded, so
 * input reaches only the item under the gaze.
 */
using System;
using UnityEngine;

namespace VRStandardAssets
{
    namespace Utils
    {
        // This script is placed onto the camera.
        // It casts a ray until it hits a VRInteractiveItem and calls
        // the necessary functions on it.
        public class VREyeRaycaster : MonoBehaviour
        {
            /// <summary>
            /// Raised once per frame with the hit, and only in frames where the ray struck
            /// something; subscribers hear nothing on a miss.
            /// </summary>
            public event Action<RaycastHit> OnRaycasthit;               

            [SerializeField] private Transform m_Camera;          // This controls the direction of the Raycast.
            [SerializeField] private LayerMask m_ExclusionLayers; // Layers to exclude from the raycast.
            [SerializeField] private Reticle m_Reticle;           // The reticle, if applicable.
            [SerializeField] private VRInput m_VrInput;           // Used to call input based events on the current VRInteractiveItem.
            [SerializeField] private bool m_ShowDebugRay;         // Optionally show the debug ray.
            [SerializeField] private float m_DebugRayLength = 5f; // Debug ray length.
            [SerializeField] private float m_DebugRayDuration = 1f;  // How long the Debug ray will remain visible.
            [SerializeField] private float m_RayLength = 500f;    // How far into the scene the ray is cast.

            /// <summary>
            /// Item under the gaze as of the latest raycast; it is null when the hit collider has
            /// none, and then the input handlers do nothing.
            /// </summary>
            private VRInteractiveItem m_CurrentInteractible;      //The current interactive item
            /// <summary>
            /// Item that last received Over, kept so Over and Out fire on a change rather than
            /// every frame.
            /// </summary>
            private VRInteractiveItem m_LastInteractible;         //The last interactive item

            public VRInteractiveItem CurrentInteractible
            {
                get { return m_CurrentInteractible; }
            }

            private void OnEnable()
            {
                // These subscriptions mirror the removals in OnDisable, so a disabled raycaster
                // stops forwarding input; m_VrInput must be assigned before the object is enabled.
                m_VrInput.OnClick += HandleClick;
                m_VrInput.OnDoubleClick += HandleDoubleClick;
                m_VrInput.OnUp += HandleUp;
                m_VrInput.OnDown += HandleDown;
            }


            private void OnDisable()
            {
                m_VrInput.OnClick -= HandleClick;
                m_VrInput.OnDoubleClick -= HandleDoubleClick;
                m_VrInput.OnUp -= HandleUp;
                m_VrInput.OnDown -= HandleDown;
            }


            private void Update()
            {
                EyeRaycast();
            }


            private void EyeRaycast()
            {
                // Show the debug ray if required
                if (m_ShowDebugRay)
                {
                    Debug.DrawRay(m_Camera.position, m_Camera.forward * m_DebugRayLength, Color.blue, m_DebugRayDuration);
                }
                

                // Create a ray that points forwards from the camera.
                Ray ray = new Ray(m_Camera.position, m_Camera.forward);
                RaycastHit hit;
                
                // Do the raycast forweards to see if we hit an interactive item
                if (Physics.Raycast(ray, out hit, m_RayLength, ~m_ExclusionLayers))
                {
                    VRInteractiveItem interactible = hit.collider.GetComponent<VRInteractiveItem>(); //attempt to get the VRInteractiveItem on the hit object
					movingBlocks mBlock = hit.collider.GetComponent<movingBlocks>();
                    // Assigned even when null, so looking at a plain collider clears the input
                    // target while the ray still counts as a hit.
                    m_CurrentInteractible = interactible;                                             

                    // If we hit an interactive item and it's not the same as the last interactive item, then call Over
					if (interactible && interactible != m_LastInteractible) 
						interactible.Over ();
                                      
                    // Deactive the last interactive item 
                    if (interactible != m_LastInteractible)
                        DeactiveLastInteractible();

                    // Stored last: when the gaze passes straight from item A to item B, B.Over has
                    // already run, then A.Out, and only now does B become the last item.
                    m_LastInteractible = interactible;
                    
                    // Something was hit, set at the hit position.
                    if (m_Reticle)
                    {
                        m_Reticle.SetPosition(hit);
                    }

                    if (OnRaycasthit != null)
                        OnRaycasthit(hit);

                    // Called every frame the gaze rests on a collider with movingBlocks, whether
                    // or not that collider also has an interactive item.
                    if (mBlock)
                    {
                        mBlock.SetPosition(hit);
                    }
                }
                else
                {
                    // Nothing was hit, deactive the last interactive item.
                    DeactiveLastInteractible();   
                    // Cleared so that clicks made while looking at empty space reach no item.
                    m_CurrentInteractible = null;

                    // Position the reticle at default distance.
                    if (m_Reticle)
                    {
                        m_Reticle.SetPosition();
                    }
                }
            }


            private void DeactiveLastInteractible()
            {
                // This guard makes repeated misses harmless: Out fires once, and after that the
                // field is null.
                if (m_LastInteractible == null)
                return;

                m_LastInteractible.Out();
                m_LastInteractible = null;
            }


            private void HandleUp()
            {
                // Each handler forwards the raw VRInput event to the current item and drops it
                // when the gaze is on nothing interactive.
                if (m_CurrentInteractible != null)
                {
                    m_CurrentInteractible.Up();
                }
            }


            private void HandleDown()
            {
                if (m_CurrentInteractible != null)
                {
                    m_CurrentInteractible.Down();
                }
            }

            private void HandleClick()
            {
                if (m_CurrentInteractible != null)
                {
                    m_CurrentInteractible.Click();
                }
            }
                
            private void HandleDoubleClick()
            {
                if (m_CurrentInteractible != null)
                {
                    m_CurrentInteractible.DoubleClick();
                }
            }
        }
    }
}
