// Stand-in for VRStandardAssets.Utils.Reticle (Unity VR Samples): the aiming marker, kept on the
// camera. Nothing is drawn: it places and shows or hides the ReticleTransform object. Written for
// the headless build from the game's calls.
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class Reticle : MonoBehaviour
    {
        /// <summary>
        /// The marker object; the methods do nothing while it is unset.
        /// </summary>
        public Transform ReticleTransform;
        /// <summary>
        /// Distance in front of the camera (this component's transform) when nothing is hit.
        /// </summary>
        public float DefaultDistance = 5f;

        public void Show()
        {
            if (ReticleTransform != null)
                ReticleTransform.gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (ReticleTransform != null)
                ReticleTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Puts the marker at the default distance straight in front of the camera.
        /// </summary>
        public void SetPosition()
        {
            if (ReticleTransform != null)
                ReticleTransform.position = transform.position + transform.forward * DefaultDistance;
        }

        /// <summary>
        /// Puts the marker on the hit point.
        /// </summary>
        public void SetPosition(RaycastHit hit)
        {
            if (ReticleTransform != null)
                ReticleTransform.position = hit.point;
        }
    }
}
