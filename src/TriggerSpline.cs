/*
 * Starts a group of spline movers, after a delay, when the object tagged "MainCharacter" enters
 * the trigger. It also starts them together with movement paths when the Switcher on the same
 * object fires. Switcher starts lock the switch and give every mover checkAllStoped as its
 * callback. The switch unlocks once every spline mover reports isNotMoving and no path has CanMove
 * set. A right start must come before any left start, and each start flips the spline direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[ExecuteInEditMode]
public class TriggerSpline : MonoBehaviour
{
    public List<SWS.splineMove> SplineMoveList;
    public List<MovementPathScript> movementPathList;
    /// <summary>
    /// True while the paths are reversed, so repeated left presses don't reverse them again.
    /// </summary>
    private bool movementPathReversed = false;
    public bool Once = true;
    /// <summary>
    /// Cleared once a trigger-started move begins, and with Once set later entries are then
    /// ignored.
    /// </summary>
    private bool m_isActive;
    /// <summary>
    /// Set by the first right start, and left starts return early until then.
    /// </summary>
    private bool started = false;
    private Switcher switcher;
    /// <summary>
    /// Delay in seconds between the character entering and the spline movers starting.
    /// </summary>
    public float TimeToWait;

	// Use this for initialization
	void Start () {
        switcher = GetComponent<Switcher>();
        m_isActive = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Draws editor lines from this trigger to each assigned spline mover, skipping empty slots.
    /// </summary>
    void OnDrawGizmos()
    {
        if (SplineMoveList == null || SplineMoveList.Count <= 0)
            return;

        for (int i = 0; i < SplineMoveList.Count; i++)
        {
            if (SplineMoveList[i] == null)
                continue;

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, SplineMoveList[i].transform.position);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // With Once false an inactive trigger still proceeds, so each entry starts the movers
        // again.
        if (!m_isActive)
        {
            if (Once)
                return;
        }
        if (collider.gameObject.tag == "MainCharacter")
        {
            StartCoroutine(WaitBeforeStart());
        }
    }
    IEnumerator WaitBeforeStart()
    {
        yield return new WaitForSeconds(TimeToWait);
        // Trigger-started movers get no callback here, so this path never unlocks the switcher.
        for (int i = 0; i < SplineMoveList.Count; i++)
        {
            SplineMoveList[i].StartMove();
        }
        m_isActive = false;
    }

    public void OnSwitcherStart(bool switchCanSwitch)
    {
        // Passing false leaves the switch locked by the caller until checkAllStoped unlocks it.
        if (switchCanSwitch)
        {
            switcher.canSwitch = switchCanSwitch;
        }
        for (int i = 0; i < SplineMoveList.Count; i++)
        {
            SplineMoveList[i].StartMove();
            SplineMoveList[i].callback = checkAllStoped;
        }
        for (int i = 0; i < movementPathList.Count; i++)
        {
            movementPathList[i].CanMove = true;
            movementPathList[i].callback = checkAllStoped;
        }
    }
    
    /// <summary>
    /// Returns at the first mover still moving. With both lists empty the switch unlocks straight
    /// away.
    /// </summary>
    public void checkAllStoped()
    {
        for (int i = 0; i < SplineMoveList.Count; i++)
        {
            if (!SplineMoveList[i].isNotMoving)
            {
                return;
            }
        }
        for (int i = 0; i < movementPathList.Count; i++)
        {
            if (movementPathList[i].CanMove)
            {
                return;
            }
        }
        switcher.canSwitch = true;
    }

    public void OnSwitcherStartLeft(bool canSwitchSwitch)
    {
        if (!started)
            return;
        switcher.canSwitch = false;

        if (!movementPathReversed)
        {
            foreach (var item in movementPathList)
            {
                item.ReverseMovementDirection();
            }
            movementPathReversed = true;
        }

        // Reversal happens before starting so the paths set off in the new direction.
        OnSwitcherStart(canSwitchSwitch);
        foreach (var item in SplineMoveList)
        {
            // Toggling on every left and right start means each press runs the splines opposite to
            // the previous run.
            item.reverse = !item.reverse;
        }
    }

    public void OnSwitcherStartRight(bool canSwitchSwitch)
    {
        started = true;
        switcher.canSwitch = false;

        if (movementPathReversed)
        {
            movementPathReversed = false;
            foreach (var item in movementPathList)
            {
                item.RestoreMovementDirection();
            }
        }

        OnSwitcherStart(canSwitchSwitch);
        foreach (var item in SplineMoveList)
        {
            item.reverse = !item.reverse;
        }
    }
}
