/*
 * Starts a set of prepared effects when the player or an activator enters this trigger, each only
 * if its flag allows that tag. One entry enables animators, drops rigidbodies into physics, starts
 * spline and path movement, plays particles, shows hidden objects with an optional occlusion
 * switch, and invokes the UnityEvent. Every list may be null or empty and is then skipped. Nothing
 * records that it already ran, so every later qualifying entry repeats all steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TriggeringAnimationAndRigidbody : MonoBehaviour
{
    public List<Rigidbody> rigidBodysList;
    public List<Animator> animatorsList;
    public List<SWS.splineMove> splineMoveList;
    public List<MovementPathScript> movementPathList;
    public List<ParticleSystem> psList;
    public UnityEvent eventTrigger;
    public bool detectPlayer;
    public bool detectActivator;
    public List<GameObject> gameObjectToshow;
    bool isSomethingActive;
    public bool switchOcclusion;
    public bool deactivateOcclusion;

    // Use this for initialization
    void Start ()
    {

    }

    /// <summary>
    /// Clearing isKinematic lets gravity and collisions move each body.
    /// </summary>
    private void StartRigidBodyComponent()
    {
        if (CheckIfListEmpty(rigidBodysList))
            return;

        foreach( Rigidbody rb in rigidBodysList)
        {
            rb.isKinematic= false;
        }
    }
    private void StartParticleSystems()
    {
        if (CheckIfListEmpty(psList))
            return;

        foreach (ParticleSystem ps in psList)
        {
            ps.Play();
        }
    }
    private void StartAnimatorAnimation()
    {
        if (CheckIfListEmpty(animatorsList))
            return;

        foreach(Animator an in animatorsList)
        {
            // Enabling the Animator lets it start playing from its default state.
            an.enabled=true;
        }
    }

    private void StartSplinePathMoving()
    {
        StartSplineMoving();
        StartMovementPathList();
    }

    private void StartSplineMoving()
    {
        if (CheckIfListEmpty(splineMoveList))
            return;

        foreach (SWS.splineMove spm in splineMoveList)
        {
            spm.StartMove();
        }
    }

    private void StartMovementPathList()
    {
        if (CheckIfListEmpty(movementPathList))
            return;

        foreach (MovementPathScript mpl in movementPathList)
        {
            mpl.CanMove = true;

        }
    }

    private void ShowGameObjects()
    {
        // Occlusion is switched before the list check, so it applies even with nothing to show;
        // deactivateOcclusion true turns culling off on the main camera, false turns it on.
        if (switchOcclusion)
        {
            Camera.main.useOcclusionCulling = !deactivateOcclusion;
        }
        if (CheckIfListEmpty(gameObjectToshow))
            return;

        foreach(GameObject gm in gameObjectToshow)
        {
            gm.SetActive(true);
        }
    }

    /// <summary>
    /// Null and empty lists count as empty, so unassigned inspector lists make each start step
    /// return early.
    /// </summary>
    public static bool CheckIfListEmpty<T>(List<T> listToCheck)
    {
        if (listToCheck == null || listToCheck.Count == 0)
            return true;
        else
            return false;
    }

    public void OnTriggerEnter(Collider col)
    {
        // A tag alone is not enough; detectPlayer or detectActivator must also be set for that
        // tag.
        if( (col.gameObject.tag=="MainCharacter" && detectPlayer) || (col.gameObject.tag == "Activator" && detectActivator) )
        {
            StartAnimatorAnimation();
            StartRigidBodyComponent();
            StartSplinePathMoving();
            StartParticleSystems();
            ShowGameObjects();
            InvokeEvents();
        }
    }

    private void InvokeEvents()
    {
        // The null check skips invoking when no UnityEvent is assigned.
        if (eventTrigger != null)
            eventTrigger.Invoke();
    }
}
