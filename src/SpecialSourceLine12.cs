/*
 * Feeds this object's colored line into the output line whenever the line's end meets the output's
 * start, and clears the output's source when they separate.
 */
using UnityEngine;

public class SpecialSourceLine12 : MonoBehaviour {
    public ColoredLineComponent outPutSourceLine;

    private ColoredLineComponent inputSource;
    // Use this for initialization
    void Start()
    {
        // Update reads inputSource every frame, so it must be set here first.
        inputSource = GetComponent<ColoredLineComponent>();
    }

    public void setOutputLines()
    {
        outPutSourceLine.Source = inputSource;
    }
	void Update () {
        // Ends closer than 0.05 count as joined.
        if(Vector3.Distance(inputSource.GetLastPointPosition(),outPutSourceLine.GetFirstPointPosition()) < 0.05f)
        {
            setOutputLines();
        }
        else
        {
            // A separated output line keeps no source.
            if(outPutSourceLine.Source != null)
                outPutSourceLine.Source = null;
        }
	}
}
