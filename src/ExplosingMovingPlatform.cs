/*
 * Handles a platform that, when ResetPosition is called, either reports a block to the given
 * KillEnemy or explodes. On explosion its collider, line container and graph switch off, the graph
 * moves far away, and the clip and explosion effect play. Unless SendFly is set, it respawns 1.5
 * seconds later at InitialPosition. InitialisePositionToLast moves that point to LastPosition and
 * updates the MovableBlockScript start segment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosingMovingPlatform : MonoBehaviour
{
    private Vector3 InitialPosition;
    private Vector3 InitialGraphPosition;
    public bool blocker;
    public GameObject FXExplosion;
    public GameObject Graph;
    public GameObject LineContainer;
    public bool SendFly = false;
    AudioSource AS;
    BoxCollider BC;
    /// <summary>
    /// False from an explosion until Respawn ends, so further ResetPosition calls in that window
    /// return early.
    /// </summary>
    bool respawned = true;
    public AudioClip clip;
    public Vector3 LastPosition;

    void Start()
    {
        AS = gameObject.AddComponent<AudioSource>();
        BC = GetComponent<BoxCollider>();
        InitialPosition = transform.localPosition;
        if (Graph)
        {
            InitialGraphPosition = Graph.transform.position;
        }
    }

    public void InitialisePositionToLast()
    {
        InitialPosition = LastPosition;
        GetComponent<MovableBlockScript>().UpdateStartSegment();
    }

    public void ResetPosition(KillEnemy Scie = null, bool applyBlocking = true, bool forceDestroy = false)
    {
        // Scie is dereferenced only for a blocker with applyBlocking true, so a null Scie needs
        // applyBlocking false or forceDestroy true.
        if (blocker && !forceDestroy)
        {
            Vector3 PlatformPos = this.transform.position;
            if (applyBlocking)
            {
                Scie.BlockMovement(this.gameObject, PlatformPos);
            }
            return;
        }
        if (!respawned)
        {
            return;
        }
        respawned = false;
        if (BC)
        {
            BC.enabled = false;
        }
        if (LineContainer)
        {
            LineContainer.SetActive(false);
        }
        if (Graph)
        {
            Graph.transform.position = InitialGraphPosition + new Vector3(1000f, 1000f, 1000f);
            Graph.SetActive(false);
        }
        if (FXExplosion)
        {
            if (clip != null)
            {
                AS.PlayOneShot(clip);
            }
            FXExplosion.SetActive(true);
        }
        // With SendFly set, no respawn is scheduled, so the platform stays exploded and respawned
        // stays false.
        if (!SendFly)
        {
            StartCoroutine(Respawn());
        }
    }

    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(1.5f);
        GetComponent<MovableBlockScript>().ResetPosition();
        transform.localPosition = InitialPosition;
        respawned = true;
        if (Graph)
        {
            Graph.SetActive(true);
            // The graph returns to its parent's origin, not to the world position stored in Start.
            Graph.transform.localPosition = Vector3.zero;
        }
        if (FXExplosion)
        {
            FXExplosion.SetActive(false);
        }
        if (BC)
        {
            BC.enabled = true;
        }
        if (LineContainer)
        {
            LineContainer.SetActive(true);
        }
    }

    void Update()
    {

    }
}
