using System.Collections.Generic;
using UnityEngine;

public class EditorDrawPath : MonoBehaviour
{
    public bool drawPath = false;
    public Color rayColor = Color.white;
    //the array to store all of my waypoints
    private Transform[] theArray;
    [HideInInspector]
    /*the list to store the full children in to... 
    * I made this public so that we can access the list from another script*/
    public List<Transform> pathWaypoints = new List<Transform>();

    //using OnDrawGizmos instead of OnDrawGizmosSelected so that I see the full path from the start
    void OnDrawGizmos()
    {
        if (!drawPath) return;
        Gizmos.color = rayColor;

        //feed our array of transfrom we our waypoints that are child objects of this object
        theArray = GetComponentsInChildren<Transform>();
        //clear our list so that it will be ready to hold a new series of waypoints
        pathWaypoints.Clear();

        //now loop through the array and add it to our list so that none of them are empty spaces in the list
        foreach (Transform path in theArray)
        {
            if (path != this.transform)
            {
                pathWaypoints.Add(path);
            }
        }

        //Now we are going to draw rays so that we can see the way in our scene view
        for (int i = 0; i < pathWaypoints.Count; i++)
        {
            Vector3 position = pathWaypoints[i].position;

            //begin by drawing the waypoint spheres
            Gizmos.DrawWireSphere(position, 0.5f);

            if (i > 0)
            {
                //store the previous position before we draw the line to the next waypoint
                Vector3 previous = pathWaypoints[i - 1].position;

                //finally draw the line that will represent our ray
                Gizmos.DrawLine(previous, position);
            }
        }
    }

}
