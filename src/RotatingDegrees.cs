/*
 * Turns its object by applying currVec as a Euler rotation once per frame for a counted number of
 * frames, so with a unit axis, degrees frames give that many degrees. The sign from AxisRotation
 * picks the direction: positive travel counts positiveStepsDone up, negative travel counts
 * negativeStepsLeft down from degrees, and flipping the sign mid-turn walks the count back. When a
 * turn finishes and the sign still points the same way, rotate is cleared and the counter reset,
 * so a later request turns a further full amount. SetVec rescales the axis from the value captured
 * in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotatingDegrees : MonoBehaviour
{
    public Transform Target;
    public Vector3 currVec = new Vector3(0, 0, 1);
    public bool invert;
    public bool rotate = false;
    public int degrees = 90;
    bool finishedRotating = true;
    int positiveStepsDone = 0;
    int negativeStepsLeft;
    Vector3 startVec;

    // Use this for initialization
    void Start()
    {
        startVec = currVec;
        negativeStepsLeft = degrees;
    }

    // Update is called once per frame
    void Update()
    {
        if (!rotate)
        {
            return;
        }
        // Example: currVec (0,0,1) with degrees 90 gives ninety frames of 1 degree about z. invert
        // only negates the applied vector, not the sign test.
        if (rotate && positiveStepsDone < degrees && AxisRotation() > 0 && negativeStepsLeft == degrees)
        {
            finishedRotating = false;
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            positiveStepsDone++;
            if (positiveStepsDone == degrees)
            {
                finishedRotating = true;
            }
        }

        else if (rotate && positiveStepsDone > 0 && AxisRotation() < 0 && negativeStepsLeft == degrees)
        {
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            positiveStepsDone--;
            if (positiveStepsDone == 0)
            {

                finishedRotating = true;
            }
        }
        else if (finishedRotating && AxisRotation() > 0)
        {
            rotate = false;
            positiveStepsDone = 0;
        }

        else if (rotate && negativeStepsLeft > 0 && AxisRotation() < 0 && positiveStepsDone == 0)
        {
            finishedRotating = false;
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            negativeStepsLeft--;
            if (negativeStepsLeft == 0)
            {
                finishedRotating = true;
            }
        }
        else if (rotate && negativeStepsLeft < degrees && AxisRotation() > 0 && positiveStepsDone == 0)
        {
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            negativeStepsLeft++;
            if (negativeStepsLeft == degrees)
            {
                finishedRotating = true;
            }
        }
        else if (finishedRotating && AxisRotation() < 0)
        {
            rotate = false;
            negativeStepsLeft = degrees;
        }
    }

    /// <summary>
    /// The sign comes from the first non-zero component of currVec, checked in the order x, y, z.
    /// </summary>
    public float AxisRotation()
    {
        return currVec.x != 0 ? currVec.x : currVec.y != 0 ? currVec.y : currVec.z;
    }

    IEnumerator Cor()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine("Cor");
    }

    /// <summary>
    /// A DirSign of -1 reverses the axis relative to its Start value, which changes which branch of
    /// Update runs.
    /// </summary>
    public void SetVec(float DirSign)
    {
        currVec = startVec * DirSign;
    }
}
