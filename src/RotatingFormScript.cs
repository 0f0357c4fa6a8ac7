/*
 * Holding E or R turns the object around its local Z axis in Step-degree increments, each taking
 * StepMovementDuration seconds. Update only records the held key each frame. A single coroutine,
 * guarded by CourountineIsActive, reads that value, runs one step, and starts itself again while
 * the same key stays held. Pressing the opposite key mid-step sends the object back to the step's
 * starting angle at the same angular speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ERotationDirection { Idle, Left, Right };


public class RotatingFormScript : MonoBehaviour
{
    public float Step = 45f;
    public float StartAngle = 0f;
    public float StepMovementDuration = 1.5f;

    ERotationDirection CurrentRotationDirection;
    ERotationDirection ActiveRotationDirection;

    Vector3 RotationAxis = new Vector3(0, 0, 1);

    float LastAngle;
    float TargetAngle;
    float CurrentAngle;

    /// <summary>
    /// Keeps Update from starting a second coroutine while one is running.
    /// </summary>
    bool CourountineIsActive;


    void Start()
    {
        LastAngle = StartAngle;
        TargetAngle = StartAngle;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.E))
        {
            CurrentRotationDirection = ERotationDirection.Left;

            if (!CourountineIsActive)
            {
                StartCoroutine(RotationUpdate());
            }

        }
        else if (Input.GetKey(KeyCode.R))
        {
            CurrentRotationDirection = ERotationDirection.Right;

            if (!CourountineIsActive)
            {
                StartCoroutine(RotationUpdate());
            }
        }
        else
        {
            CurrentRotationDirection = ERotationDirection.Idle;
        }

    }

    IEnumerator RotationUpdate()
    {
        CourountineIsActive = true;

        ActiveRotationDirection = CurrentRotationDirection;

        if (CurrentRotationDirection == ERotationDirection.Right)
        {
            // Start new movement
            // Save current angle and add Step angle to target angle
            LastAngle = TargetAngle;
            TargetAngle += Step;
        }
        else if (CurrentRotationDirection == ERotationDirection.Left)
        {
            LastAngle = TargetAngle;
            TargetAngle -= Step;
        }
        else
        {
            yield break;
        }

        // Reset loop
        float t = 0f;
        float speed = 1f / StepMovementDuration;
        CurrentAngle = LastAngle;

        while (t < 1.0f)
        {
            // If we change direction in process of following current direction, than..
            if (CurrentRotationDirection != ActiveRotationDirection)
            {
                // Set flag to active in case of input
                if (CurrentRotationDirection == ERotationDirection.Left || CurrentRotationDirection == ERotationDirection.Right)
                {
                    // Keeps angular speed at Step/StepMovementDuration degrees per second over the
                    // shorter return distance. With Step 45 and duration 1.5, having turned 15
                    // degrees gives 45/15/1.5 = 2, so the 15 degrees back take 0.5 s at 30 degrees
                    // per second.
                    speed = Step / Mathf.Abs(CurrentAngle - LastAngle) / StepMovementDuration;

                    ActiveRotationDirection = CurrentRotationDirection;
                    TargetAngle = LastAngle;
                    LastAngle = CurrentAngle;

                    t = 0f;
                }
            }


            // Releasing both keys does not stop a step; only the opposite key changes its course.
            t += Time.deltaTime * speed;
            t = Mathf.Clamp01(t);

            // Set current angle and rotate
            CurrentAngle = Mathf.Lerp(LastAngle, TargetAngle, t);
            transform.localEulerAngles = RotationAxis * CurrentAngle;

            yield return null;
        }

        // End of courountine
        yield return new WaitForEndOfFrame();


        // Check for possible changes in rotational direction input
        if (CurrentRotationDirection == ActiveRotationDirection)
        {
            // Restarting from here keeps the flag set, so holding a key yields back-to-back steps
            // without a gap.
            StartCoroutine(RotationUpdate());
        }
        else
        {
            CourountineIsActive = false;
        }
    }
}
