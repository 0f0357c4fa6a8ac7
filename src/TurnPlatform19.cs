/*
 * Rotates this object about its Y axis over timeSec seconds when TurnPlatform is called, looping
 * the optional clip on an AudioSource added in Start until the turn ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnPlatform19 : MonoBehaviour {
    public float timeSec;
    public bool inverse = false;
    AudioSource AS;
    public AudioClip clip;
    float inverser = 1;
	// Use this for initialization
    public void Start()
    {
        AS = gameObject.AddComponent<AudioSource>();
        AS.playOnAwake = false;
    }
    public void TurnPlatform()
    {
    
        // With inverse set, each call flips the direction, so successive turns alternate ways.
        if (inverse)
            inverser *= -1;
        StartCoroutine(TurnPlatform(timeSec));
    }

    IEnumerator TurnPlatform(float turnTime)
    {
        
        float t = 0;
        if (clip != null)
        {
            AS.clip = clip;
            AS.Play();
            AS.loop = true;
        }
        while (t < turnTime)
        {
            t += Time.deltaTime;
            // The rate is 50 / turnTime degrees per second for turnTime seconds, about 50 degrees
            // in all; timeSec 2 turns 25 degrees per second.
            transform.rotation *= Quaternion.Euler(0, inverser * 50 / turnTime * Time.deltaTime, 0);
            yield return null;
        }
        AS.Stop();
    }


    // Update is called once per frame
    void Update () {
		
	}
}
