/*
 * Holds one flag saying whether a gaze raycast currently rests on this object: Over sets it, Out
 * clears it, and IsOver reads it.
 */
using UnityEngine;

 
public class InteractiveGPE:MonoBehaviour
{
    public bool IsOver { get { return m_IsOver; } } // Am I looking at this object

    protected bool m_IsOver;

    public void Over()
    {

        m_IsOver = true;

    }


    public void Out()
    {
        m_IsOver = false;  
    }

    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
