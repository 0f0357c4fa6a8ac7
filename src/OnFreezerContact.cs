/*
 * Reacts to a movable block touching a freezer. It moves a particle holder under the other object,
 * plays its particle systems and a magnet sound. Trigger entry plays the sound too, and plays the
 * particles only when DetectOncolEnter is set. When the component is disabled, it can release a
 * linked movement path.
 */
using UnityEngine;

public class OnFreezerContact : MovableBlockContactObject
{
    public ParticleSystem[] ps;
    public GameObject Par;
    public bool DetectOncolEnter;

    public MovementPathScript mvm;
    private bool canStartMoveMvm;
    private bool freezerContactDisabled;

    public override void Start()
    {
        base.Start();
        // When no particle systems are assigned, every one found in the children is used instead.
        if (ps.Length == 0)
        {
            ps = GetComponentsInChildren<ParticleSystem>();
        }
    }

    public override void OnContactStart(GameObject OtherObject)
    {
        base.OnContactStart(OtherObject);
        Par.transform.position = OtherObject.transform.position;
        // The holder first takes the other object's world position, then its local height is set
        // to zero so the effect stays level with its parent.
        Par.transform.localPosition = new Vector3(Par.transform.localPosition.x, 0, Par.transform.localPosition.z);
        foreach (var p in ps)
        {
            p.Play();
        }
        GameSoundManager.Instance.OneShotAudioSource2D.PlayOneShot(GameSoundManager.Instance.GamePlaySFX.MagnetBlock);
    }

    public void SetCanStartMvm(bool canStart)
    {
        canStartMoveMvm = canStart;
    }

    public void OnDisable()
    {
        freezerContactDisabled = true;
        MoveMvm();
    }

    public void MoveMvm()
    {
        // All four conditions must hold. freezerContactDisabled is set only in OnDisable, so
        // calling this earlier does nothing, and SetCanStartMvm(true) must come before the
        // disable.
        if (mvm != null && mvm.EnteredCollision && canStartMoveMvm && freezerContactDisabled)
        {
            mvm.CanMove = true;
        }
    }

    public void OnTriggerEnter(Collider trig)
    {
        if (DetectOncolEnter)
        {
            foreach (var p in ps)
            {
                p.Play();
            }
        }
        // The sound plays on every trigger entry, whether or not the particles were played.
        GameSoundManager.Instance.OneShotAudioSource2D.PlayOneShot(GameSoundManager.Instance.GamePlaySFX.MagnetBlock);
    }

    public override void OnContactStay(GameObject OtherObject)
    {
        base.OnContactStay(OtherObject);
    }

    public override void OnContactEnd(GameObject OtherObject)
    {
        base.OnContactEnd(OtherObject);
    }
}
