/*
 * Invokes eventToTrigger whenever any collider enters this trigger, without filtering.
 */
using UnityEngine;
using UnityEngine.Events;

public class initializePos : MonoBehaviour
{
    public UnityEvent eventToTrigger;

    void OnTriggerEnter(Collider col) {
       
            eventToTrigger.Invoke();

    }
}
