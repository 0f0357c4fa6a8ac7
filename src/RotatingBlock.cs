/*
 * Rotates BlockMesh about its local Z axis by one fixed step whenever, during an interaction, the
 * hit point moves outside a dead zone around the block's centre. The side of the hit along
 * transform.right picks the direction, and the distance from the centre picks the duration.
 * CanMove allows one rotation at a time and is set again by the coroutine after the rotation and a
 * short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotatingBlock : InteractiveObject {

    public Transform BlockMesh;
    public float MinTimeToStartRotation = 0.5f;
    public float BlockRadius = 2f;
    [Range(0.00f, 1f)]
    public float DeadZoneRatio = 0.15f;

    [Range(0.05f, 5f)]
    public float MinRotationTime = 0.15f;

    [Range(0.5f, 5f)]
    public float MaxRotationTime = 1f;

    [Range(0.05f, 1f)]
    public float WaitTimeBetweenEachRotation = 0.15f;

    public int AnglesCount = 5;

    private float RotationTime;

    public bool CanMove;

    private bool IsRotating;

    

    public override void Start () {

        base.Start();

        CanMove = true;
    }

    public override void OnUpdate () {

        base.OnUpdate();

        if (CanMove)
        {
            float CurDistanceFromCenter = Vector3.Distance(HitPosition, transform.position);

            // The dead zone is a fraction of the radius, e.g. 2 × 0.15 = 0.3 units from the
            // centre.
            if (CurDistanceFromCenter >= (BlockRadius * DeadZoneRatio))
            {
                CanMove = false;

                float RatioToRadius = Mathf.Clamp ((CurDistanceFromCenter / BlockRadius), 0f, 1f);
                
                float directionFactor = Vector3.Dot(transform.right, HitPosition - transform.position);
                // A hit on the +right side gives −1 and a hit on the left gives +1; Mathf.Sign
                // returns 1 for 0, so a centred hit turns by −1.
                directionFactor = -Mathf.Sign(directionFactor);

                // Farther hits turn faster, e.g. distance 1 on radius 2 gives ratio 0.5 and
                // Lerp(1, 0.15, 0.5) = 0.575 s with the default times.
                RotationTime = Mathf.Lerp(MaxRotationTime, MinRotationTime, RatioToRadius);

                // Started by name, so the string must match the coroutine's method name.
                StartCoroutine("RotateBlock", directionFactor);

            }

        }

    }

    IEnumerator RotateBlock (float RotationDirection) {

        IsRotating = true;
        float LerpAlpha = 0f;

        float LastRotationZ = BlockMesh.localEulerAngles.z;
        // Each step is 360/AnglesCount degrees, e.g. 72° for 5.
        float NextRotationZ = LastRotationZ + (360 * RotationDirection / AnglesCount);

        while (LerpAlpha < 1f)
        {
            // Alpha can pass 1 on the last frame, but Mathf.Lerp clamps, so the mesh lands exactly
            // on NextRotationZ.
            LerpAlpha += Time.deltaTime / RotationTime;

            float NewRotationZ = Mathf.Lerp(LastRotationZ, NextRotationZ, LerpAlpha);
            BlockMesh.localEulerAngles = new Vector3(BlockMesh.localEulerAngles.x, BlockMesh.localEulerAngles.y, NewRotationZ);

            yield return null;
        }

        yield return new WaitForSeconds(WaitTimeBetweenEachRotation);
        IsRotating = false;
        CanMove = true;
        
    }

    public override void OnInteractionStart () {
        base.OnInteractionStart ();
    }

    public override void ObjectOutOfView () {

        // Mid-rotation, CanMove stays false until the coroutine sets it again.
        CanMove = !IsRotating;
        base.ObjectOutOfView ();
    }

}
