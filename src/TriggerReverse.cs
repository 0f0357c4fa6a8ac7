/*
 * Reverses mvm's path direction on every trigger entry except the first, which only sets
 * firstContact.
 */
using UnityEngine;

public class TriggerReverse : MonoBehaviour {
    public MovementPathScript mvm;
    
    public bool firstContact=false;

    void OnTriggerEnter(Collider col)
    {
        if(firstContact)
            mvm.ReverseMovementDirection();
        else
            firstContact = true;
    }
}
