using UnityEngine;

/// <summary>
/// Using the same controller as a full list of soundtrack played
/// </summary>
public class AudioController : MonoBehaviour
{
    public AudioClip firstClip;
    public AudioClip secondClip;
    public AudioClip thirdClip;
    public AudioClip transitionOne;
    public AudioClip transitionTwo;
    public AudioClip HandUp;
    public AudioClip LastSong;
    public AudioClip GonGonSound;

	public static AudioController instance; //creates a static instance for other classes to use
	public AudioSource audioSrc; //How we can play an audio source
	
	public void Start()
	{
		if(instance == null) //if there is none
		{ 
			instance = this;
			instance.PlayAudioSrc(instance.firstClip, false);			     
		}
		else //if there is an existant instance, destroy the game object.
		{
			Destroy(gameObject);
		}
	}
	
	public void PlayAudioSrc(AudioClip aud, bool oneShot = false)
	{
		if(!oneShot)
		{
			audioSrc.loop = true;
			audioSrc.clip = aud;
			audioSrc.Play();
		}
	    else
        {
            audioSrc.PlayOneShot(aud);
        }		
	}
}
