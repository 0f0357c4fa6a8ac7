/*
 * Each frame, links the source lines attached to part1 to their outputs when part1 and part2 face
 * nearly the same way. The same check and calls run three times per frame with identical
 * arguments.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialConnector12 : MonoBehaviour {

    public Transform part1;
    public Transform part2;
    public Transform part3;
    public List<SpecialSourceLine12> part1SrcLine;
    public List<SpecialSourceLine12> part2SrcLine;
    public List<SpecialSourceLine12> part3SrcLine;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Quaternion.Angle gives the smallest angle between the local rotations in degrees, so
		// parts 3 degrees apart link the lines while parts 5 degrees apart do not.
		if(Mathf.Abs(Quaternion.Angle(part1.localRotation, part2.localRotation)) < 4)
        {
            foreach (SpecialSourceLine12 ssl in part1SrcLine)
            {
                // setOutputLines makes each output line take that line's own ColoredLineComponent
                // as Source.
                ssl.setOutputLines();
            }
        }


        if (Mathf.Abs(Quaternion.Angle(part1.localRotation, part2.localRotation)) < 4)
        {
            foreach (SpecialSourceLine12 ssl in part1SrcLine)
            {
                ssl.setOutputLines();
            }
        }

        if (Mathf.Abs(Quaternion.Angle(part1.localRotation, part2.localRotation)) < 4)
        {
            foreach (SpecialSourceLine12 ssl in part1SrcLine)
            {
                ssl.setOutputLines();
            }
        }
    }
}
