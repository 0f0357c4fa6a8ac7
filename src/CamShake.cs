/*
 * Shakes this object on request: setting startShake makes the next Update clear the flag and start
 * a coroutine that nudges the world position diagonally, flips direction each step, and finally
 * restores the starting local position.
 */
using System.Collections;
using UnityEngine;

public class CamShake : MonoBehaviour
{
    #region VARIABLES
    public bool startShake;
    public float timeToWait = 0.1f;
    public float timeToShake = 1.0f;
    public float distanceToShake = 0.1f;
    #endregion

    #region METHODS
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (startShake)
        {
            startShake = false;
            StartCoroutine(Shake(timeToShake, timeToWait));
        }

    }

    /// <summary>
    /// The loop counts time in 0.1 steps rather than seconds, and each step waits timeToWait, so
    /// the defaults of 1.0 and 0.1 give about ten steps lasting about one second.
    /// </summary>
    public IEnumerator Shake(float time, float timeToWait)
    {
        Vector3 start = transform.localPosition;
        for (float i = 0; i < time; i += 0.1f)
        {
            transform.position = new Vector3(transform.position.x + distanceToShake, 
                transform.position.y + distanceToShake, transform.position.z + distanceToShake);
            // The sign flip stays in the field, so a shake with an odd number of steps leaves the
            // next shake starting in the opposite direction.
            distanceToShake = distanceToShake * -1.0f;
            yield return new WaitForSeconds(timeToWait);
        }
        transform.localPosition = start;
    }
    #endregion
}
