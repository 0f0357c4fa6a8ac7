/*
 * Sets animator flags on a group of freezer animators and plays a looping 3D magnetic sound;
 * ActivateFreezer and DeactivateFreezer switch the animators, the feed objects and the sound on or
 * off together.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezerAnimScript : MonoBehaviour
{
    public List<Animator> anims = new List<Animator>();
    public bool is2x1;
    public List<GameObject> gameObjectFeed;
    public bool invert;
    //Audio P: REP Looping alarme magnetique
    AudioSource AS;
    //Audio P: REP Looping alarme magnetique
  
    void Awake()
    {
        //AUDIO P: REP
        AS = this.gameObject.AddComponent<AudioSource>();
        foreach (Animator item in anims)
        {
            item.SetBool("Invert", invert);
            // Invert reaches only the first animator: the field is cleared after it, so later
            // animators and later reads see false.
            if (invert)
                invert = false;
            item.SetBool("is2x1", is2x1);


        }
        AS.clip = GameSoundManager.Instance.GamePlaySFX.MagneticSoundLoop;
        AS.spatialBlend = 1.0f;
        AS.minDistance = 4.79f;
        AS.playOnAwake = true;
        AS.loop = true;
        //AUDIO P: REP

    }

    /// <summary>
    /// Runs after Awake, so the AudioSource exists; each enable re-applies is2x1 and restarts the
    /// loop.
    /// </summary>
    void OnEnable()
    {
        foreach (Animator item in anims)
        {
            item.SetBool("is2x1", is2x1);
        }
        AS.Play();
    }

    public void DeactivateFreezer()
    {
        foreach (Animator item in anims)
        {
            item.gameObject.SetActive(false);

        }
        foreach (var item in gameObjectFeed)
        {
            item.SetActive(false);
        }
        AS.Stop();
        AS.enabled = false;
    }

    public void ActivateFreezer()
    {
        foreach (Animator item in anims)
        {
            item.gameObject.SetActive(true);
        }
        foreach (var item in gameObjectFeed)
        {
            item.SetActive(true);
        }
        // The source is re-enabled before Play because DeactivateFreezer disabled it.
        AS.enabled = true;
        AS.Play();
    }

    void Update()
    {
        
    }
}
