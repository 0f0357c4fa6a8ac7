/*
 * Mouse-look: horizontal motion turns the parent's world rotation, and vertical motion pitches
 * this transform on top of its starting local rotation. Mouse input is added only while inputs are
 * enabled, but both angles are clamped every frame.
 */
using UnityEngine;

public class FPSCameraComponent : MonoBehaviour
{
    public float SensitivityX = 5F;
    public float SensitivityY = 5F;
    public float MinimumX = -360F;
    public float MaximumX = 360F;
    public float minimumY = -60F;
    public float MaximumY = 60F;
    float RotationX = 0F;
    float RotationY = 0F;
    Quaternion InitialRotation;
    Transform ParentTransform;
    // Use this for initialization
    void Start()
    {
        RotationX = 0F;
        RotationY = 0F;
        ParentTransform = transform.parent;
        InitialRotation = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (InputsManager.InputsEnabled)
        {
            RotationX += Input.GetAxis("Mouse X") * SensitivityX;
            RotationY += Input.GetAxis("Mouse Y") * SensitivityY;

        }
        RotationX = ClampAngle(RotationX, MinimumX, MaximumX);
        RotationY = ClampAngle(RotationY, minimumY, MaximumY);
        Quaternion XRotation = Quaternion.AngleAxis(RotationX, Vector3.up);
        Quaternion YRotation = Quaternion.AngleAxis(RotationY, Vector3.left);
        // Pitch is added to the local rotation captured in Start; the parent holds the yaw.
        transform.localRotation = InitialRotation * YRotation;
        ParentTransform.rotation = XRotation;
    }

    /// <summary>
    /// Wraps the angle by a single 360° step, then clamps it. For example, 370 becomes 10, and a
    /// pitch of 75 with limits of ±60 becomes 60.
    /// </summary>
    float ClampAngle(float angle, float min, float max)
    {

        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;

        return Mathf.Clamp(angle, min, max);
    }
}
