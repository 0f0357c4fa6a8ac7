/*
 * Plays its clip once, as a one-shot, the first time a collider tagged Activator enters; later
 * entries are ignored.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource AS;
    public AudioClip clip;
    bool played = false;

    public void OnTriggerEnter(Collider col)
    {
        if (played)
            return;

        if (col.gameObject.tag=="Activator")
        {
            PlayOneShot();
            played = true;
        }
    }

    public void PlayOneShot()
    {
        AS.PlayOneShot(clip);
    }
}
