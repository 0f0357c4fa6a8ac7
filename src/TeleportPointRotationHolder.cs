/*
 * Stores a rotation and a free-rotation flag for each destination Transform in a serialized list,
 * looked up by Transform reference. Lookups skip null slots. RemovePoint only nulls matching slots
 * so its index loop stays valid, and ClearNullRefs must be called afterwards to compact the list.
 * AddNew refuses a null or already stored Transform, so each Transform it adds appears only once.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class RotPoint
{
    public Quaternion rotation = Quaternion.identity;
    public Transform NextTeleportPoint;
    public bool IsFree = true;

    public RotPoint()
    {
        rotation = Quaternion.identity;
        IsFree = true;
        NextTeleportPoint = null;
    }

    public RotPoint(Transform t, bool freeRot)
    {

        // Copies the world rotation at construction time; later changes to the Transform are not
        // reflected.
        rotation = t.rotation;
        NextTeleportPoint = t;
        IsFree = freeRot;
    }

}

public class TeleportPointRotationHolder : MonoBehaviour
{
    [SerializeField]
    public List<RotPoint> Points;

    public bool Contains(Transform Trans)
    {
        if (Trans != null && Points != null && Points.Count > 0)
        {
            foreach (RotPoint rp in Points)
            {
                //Possible issues with null refs
                if (rp == null)
                {
                    continue;
                }

                //Check each and return if found
                if (rp.NextTeleportPoint != null && rp.NextTeleportPoint == Trans)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void RemovePoint(Transform p)
    {
        if (p != null && Points != null && Points.Count > 0)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                //Check for null just in case we are trying to compare with null.
                if (Points[i] == null)
                {
                    continue;
                }

                if (Points[i].NextTeleportPoint != null && Points[i].NextTeleportPoint == p)
                {
                    // Every matching entry is cleared, not just the first.
                    Points[i] = null;
                }
            }
        }
    }

    // Remove null indices
    public void ClearNullRefs()
    {
        // Needs Points to be non-null.
        Points.RemoveAll(o => o == null);
    }

    public void AddNew(Transform p, bool IsFree)
    {
        if (p == null || Contains(p))
        {
            return;
        }

        RotPoint NewPoint = new RotPoint(p, IsFree);
        // Points must already exist, because this method does not create the list.
        Points.Add(NewPoint);
    }

    /// <summary>
    /// Rot is written only on a match; on false it keeps the caller's value.
    /// </summary>
    public bool GetpointRotation(Transform Trans, ref Quaternion Rot)
    {
        if (Trans != null && Points != null && Points.Count > 0)
        {
            foreach (RotPoint rp in Points)
            {
                //Possible issues with null refs
                if (rp == null)
                {
                    continue;
                }

                //Check each and return if found
                if (rp.NextTeleportPoint != null && rp.NextTeleportPoint == Trans)
                {
                    Rot = rp.rotation;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the stored instance itself, since RotPoint is a class, so callers can change its
    /// fields in place.
    /// </summary>
    public RotPoint GetPoint(Transform Trans)
    {
        if (Trans != null && Points != null && Points.Count > 0)
        {
            foreach (RotPoint rp in Points)
            {
                //Possible issues with null refs
                if (rp == null)
                {
                    continue;
                }

                //Check each and return if found
                if (rp.NextTeleportPoint != null && rp.NextTeleportPoint == Trans)
                {
                    return rp;
                }
            }
        }

        return null;
    }

    //Return 0, if list is null..
    public int GetPointsCount()
    {
        return Points != null ? Points.Count : 0;
    }
}
