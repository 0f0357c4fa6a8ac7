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
    int i = 0;
    int j;
    Vector3 startVec;

    // Use this for initialization
    void Start()
    {
        startVec = currVec;
        j = degrees;
    }

    // Update is called once per frame
    void Update()
    {
        if (!rotate)
        {
            return;
        }
        if (rotate && i < degrees && AxisRotation() > 0 && j == degrees)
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
            i++;
            if (i == degrees)
            {
                finishedRotating = true;
            }
        }

        else if (rotate && i > 0 && AxisRotation() < 0 && j == degrees)
        {
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            i--;
            if (i == 0)
            {

                finishedRotating = true;
            }
        }
        else if (finishedRotating && AxisRotation() > 0)
        {
            rotate = false;
            i = 0;
        }

        else if (rotate && j > 0 && AxisRotation() < 0 && i == 0)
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
            j--;
            if (j == 0)
            {
                finishedRotating = true;
            }
        }
        else if (rotate && j < degrees && AxisRotation() > 0 && i == 0)
        {
            if (invert)
            {
                transform.Rotate(currVec * -1);
            }
            else
            {
                transform.Rotate(currVec);
            }
            j++;
            if (j == degrees)
            {
                finishedRotating = true;
            }
        }
        else if (finishedRotating && AxisRotation() < 0)
        {
            rotate = false;
            j = degrees;
        }
    }

    public float AxisRotation()
    {
        return currVec.x != 0 ? currVec.x : currVec.y != 0 ? currVec.y : currVec.z;
    }

    IEnumerator Cor()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine("Cor");
    }

    public void SetVec(float DirSign)
    {
        currVec = startVec * DirSign;
    }
}
