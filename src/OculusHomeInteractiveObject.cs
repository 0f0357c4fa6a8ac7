/*
 * Leaves all behaviour to InteractiveObject and only logs a message when an interaction starts.
 */
using UnityEngine;

public class OculusHomeInteractiveObject : InteractiveObject
{
    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnInteractionStart()
    {
        base.OnInteractionStart();
        Debug.Log("HI");
    }
}
