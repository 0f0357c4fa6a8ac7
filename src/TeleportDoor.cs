/*
 * A door that loops its door sound from Start and loads the next level when interaction begins.
 * Its collider is switched on and off together with the component.
 */
using UnityEngine;

public class TeleportDoor : InteractiveObject
{
    public AudioSource AS;
    public override void Start()
    {
        base.Start();
        // The sound is set up, at volume 0.4, only when an AudioSource is assigned.
        if (AS)
        {
            AS.clip = GameSoundManager.Instance.GamePlaySFX.DoorSource;
            AS.volume = 0.4f;
            AS.Play();
            AS.loop = true;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnInteractionStart()
    {
        base.OnInteractionStart();
        InGameMenuManager.Instance.LoadNextLevel();
    }

    public override void ObjectInView(Vector3 startHitposition)
    {
        base.ObjectInView(startHitposition);
    }

    void OnEnable()
    {
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = true;
        }
    }

    void OnDisable()
    {
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }
    }
}
