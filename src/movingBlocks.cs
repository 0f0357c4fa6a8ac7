using UnityEngine;

// A block that follows the gaze: VREyeRaycaster calls SetPosition every frame the gaze ray hits it.
public class movingBlocks : MonoBehaviour
{
    // Slides the block along the face that is hit, so the gaze point becomes that face's centre.
    public void SetPosition(RaycastHit hit)
    {
        transform.position = hit.point + Vector3.Project(transform.position - hit.point, hit.normal);
    }
}
