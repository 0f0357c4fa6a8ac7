/*
 * Turns the PS object on while a MovingPTF-tagged object whose ExplosingMovingPlatform has blocker
 * set enters this trigger, and off when it leaves, tracking this in isIn.
 */
using UnityEngine;

public class ScieDirectionParticles : MonoBehaviour {

    public bool isIn = false;
    public GameObject PS;

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "MovingPTF" && col.GetComponent<ExplosingMovingPlatform>().blocker)
        {
            isIn = true;
            PS.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "MovingPTF" && col.GetComponent<ExplosingMovingPlatform>().blocker)
        {
            isIn = false;
            PS.SetActive(false);
        }
    }
}
