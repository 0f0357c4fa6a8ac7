/*
 * Moves its object along a PathManager's waypoint chain by advancing a travelled distance each
 * physics step and turning that distance into a position by interpolating between waypoints.
 * FixedUpdate drives everything: it waits out firstStartWait, consumes a Reverse request,
 * ray-checks the next position until the way is found clear, then advances CurrentDistance,
 * toggles the connector lines and places the object at a path end once one is reached.
 * StopMovement ends a run, invokes callback and, with loopMovement, starts WaitForSecBeforeLoop,
 * which sets a new signed speed and resumes. Direction is held as the sign of MovementSpeed, and
 * onceReversed records whether that sign is currently flipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SWS;

public class MovementPathScript : MonoBehaviour
{
    /// <summary>
    /// Signed speed in distance units per second; a negative value walks the path backwards.
    /// ReverseMovementDirection, RestoreMovementDirection and WaitForSecBeforeLoop all rewrite it.
    /// </summary>
    public float MovementSpeed = 10.0f;
    public float normalSpeed = 10.0f;

    public float reversedSpeed = 10.0f;

    public PathManager PathManagerScript;
    /// <summary>
    /// Distance along the path where movement starts; Start clamps it to 0..LineLength before
    /// copying it into CurrentDistance.
    /// </summary>
    public float StartDistannce = 0.0f;
    private float CurrentDistance = 0.0f;

    public bool CanMove = false;

    /// <summary>
    /// When set, OnTriggerExit resumes movement once every overlapped trigger has been left, but
    /// only if OnCollisionEnter stopped the current run.
    /// </summary>
    public bool ResumeMovementOnCollisionExit = false;

    public bool blockIfCollision = true;

    /// <summary>
    /// When false, direction flips are refused and overlapping any trigger holds FixedUpdate still.
    /// </summary>
    public bool couldReverse = true;

    public bool EnteredCollision { get { return enteredCollision; } }

    private Transform[] WayPoints;

    /// <summary>
    /// Cumulative distance from the first waypoint to each waypoint, filled by UpdateLineLength;
    /// entry 0 is 0 and the last entry equals LineLength.
    /// </summary>
    private float[] Distances;
    private float LineLength = 0.0f;

    public bool isMoving = false;

    public delegate void del();

    /// <summary>
    /// Invoked by StopMovement on each stop, whether the path end was reached or a collision ended
    /// the run.
    /// </summary>
    public del callback;

    /// <summary>
    /// Request flag: FixedUpdate clears it and flips the direction on its next step.
    /// </summary>
    public bool Reverse;

    /// <summary>
    /// True while MovementSpeed holds the flipped sign; it stops reverse and restore from flipping
    /// the sign twice.
    /// </summary>
    public bool onceReversed;

    Rigidbody rigidBody;

    bool enteredCollision;

    GameObject objCheck;

    /// <summary>
    /// Set once the look-ahead ray finds the way clear, so the check stops repeating for this run;
    /// StopMovement clears it.
    /// </summary>
    bool isNextPosColChecked;

    public bool loopMovement;

    public float timeTowaitBeforeLoop;

    public float firstStartWait;

    bool waitFirstStartPassed;

    AudioSource AS;

    public AudioClip clip;

    public AudioClip clipEnd;

    public bool PlaySound;

    bool playing;

    /// <summary>
    /// True while the input lines are shown as filled; FixedUpdate sets it when movement enters the
    /// path interior and clears it after a stop.
    /// </summary>
    public bool lineRemoved;

    bool waitForStarted;

    /// <summary>
    /// Number of triggers currently overlapped, counted only while blockIfCollision is set.
    /// </summary>
    int colNum;

    /// <summary>
    /// This list, inputLineMeshRenderer and cl are filled together in Start, so one index refers to
    /// the same connector in all three.
    /// </summary>
    List<MeshFilter> inputLinecl = new List<MeshFilter>();

    List<MeshRenderer> inputLineMeshRenderer = new List<MeshRenderer>();

    List<ColoredLineComponent> cl = new List<ColoredLineComponent>();

    void Start()
    {
        // récupérer tous les conecteurs d'entrées dans la liste des linerenderer
        foreach (ConnectorScript cs in GetComponents<ConnectorScript>())
        {
            if (cs.InputLine != null)
            {
                if (cs.InputLine != null)
                {
                    cl.Add(cs.InputLine);
                    inputLinecl.Add(cs.InputLine.gameObject.GetComponent<MeshFilter>());
                    inputLineMeshRenderer.Add(cs.InputLine.gameObject.GetComponent<MeshRenderer>());
                }
            }
        }

        AS = this.gameObject.AddComponent<AudioSource>();

        if (GetComponent<KillEnemy>() != null &&GetComponent<KillEnemy>().scie )
        {
            AS.volume = 0.3f;
            Debug.Log("SCIEEE");
        }
        else
        {
            AS.volume = 0.6f;
        }

        // Full 3D blend with an 8.8 to 50 range makes the looping clip fade with the listener's
        // distance.
        AS.spatialBlend = 1f;

        AS.minDistance = 8.8f;
        AS.maxDistance = 50f;

        // Child placed at the object's own position; CheckCollisionNextPos casts its look-ahead
        // ray from here.
        objCheck = new GameObject("colliderCheck");
        objCheck.transform.SetParent(transform);
        objCheck.transform.localPosition = Vector3.zero;
        objCheck.transform.localScale = Vector3.one;

        // A body is added only when none exists, frozen on all axes and without gravity so physics
        // never moves the object; rigidBody is assigned only in this case.
        if (GetComponent<Rigidbody>() == null)
        {
            rigidBody = this.gameObject.AddComponent<Rigidbody>();
            rigidBody.constraints = RigidbodyConstraints.FreezeAll;
            rigidBody.useGravity = false;
        }

        // Waypoints must be known before the length is measured, and the length before the start
        // distance can be clamped.
        CheckWayPoints();
        UpdateLineLength();
        StartDistannce = Mathf.Clamp(StartDistannce, 0.0f, LineLength);
        CurrentDistance = StartDistannce;
        if (CanMove)
        {
            StartCoroutine(WaitForFirstStart());
        }
    }

    void OnEnable()
    {
        if (CanMove)
        {
            StartCoroutine(WaitForFirstStart());
        }
    }


    /// <summary>
    /// Sets waitForStarted first so FixedUpdate does not start a second wait, then opens the
    /// movement gate after firstStartWait seconds.
    /// </summary>
    public IEnumerator WaitForFirstStart()
    {
        waitForStarted = true;
        yield return new WaitForSeconds(firstStartWait);
        waitFirstStartPassed = true;
    }

    void FixedUpdate()
    {
        // Nothing moves until the initial wait has passed; if CanMove was only set later, the wait
        // is started from here.
        if (!waitFirstStartPassed)
        {
            if (!waitForStarted)
            {
                if (CanMove)
                {
                    StartCoroutine(WaitForFirstStart());
                }

            }
            return;
        }

        if (Reverse)
        {
            Reverse = false;
            ReverseMovementDirection();
        }

        // A blocked look-ahead clears CanMove, which makes this same step return at the stopped
        // branch below.
        if (CanMove && blockIfCollision)
        {
            if (!isNextPosColChecked)
            {
                CheckCollisionNextPos();
            }
        }

        if(!couldReverse && colNum > 0)
        {
            return;
        }

        if(InGameMenuManager.GameIsPaused)
        {
            return;
        }

        // Stopped: if the lines were marked filled, connectors whose Source is null get their line
        // hidden and handed back to NonFilledLine, then the flag is cleared so this runs once per
        // stop.
        if (!CanMove)
        {
            if(lineRemoved)
            {
                int i = 0;
                if (cl.Count > 0 && NonFilledLine.nfl != null)
                {
                    foreach (MeshRenderer l in inputLineMeshRenderer)
                    {
                        if (cl[i].Source == null)
                        {
                            l.enabled = false;
                            NonFilledLine.AddNonFilledLine(inputLinecl[i]);
                            l.enabled = false;
                        }
                        i++;
                    }
                }
                lineRemoved = false;
            }
            return;
        }
        // The loop clip starts once per run; StopMovement clears playing.
        if(PlaySound && !playing)
        {
            playing = true;
            AS.clip = clip;
            AS.Play();
            AS.loop = true;
        }

        // Example: speed 10 at a 0.02 s fixed step adds 0.2 per step; a negative speed subtracts,
        // and the clamp keeps the result within 0..LineLength.
        CurrentDistance += Time.fixedDeltaTime * MovementSpeed;
        CurrentDistance = Mathf.Clamp(CurrentDistance, 0.0f, LineLength);
        // Strictly inside the path, the first such step shows every input line and removes it from
        // NonFilledLine. Reaching 0 or LineLength places the object on that end waypoint and
        // stops, so backward runs end at the first waypoint.
        if (CurrentDistance > 0.0f && CurrentDistance < LineLength)
        {
            if(!lineRemoved)
            {
                int i = 0;
                if (cl.Count > 0 && NonFilledLine.nfl != null)
                {
                    foreach (MeshRenderer l in inputLineMeshRenderer)
                    {
                        l.enabled = true;
                        NonFilledLine.RemoveNonFilledLine(inputLinecl[i]);
                        l.enabled = true;

                        i++;
                    }
                }
                lineRemoved = true;
            }
            this.transform.position = GetPositionAtDistance(CurrentDistance);
        }
        else
        {
            this.transform.position = GetPositionAtDistance(CurrentDistance);
            StopMovement();
        }
    }

    /// <summary>
    /// Casts up to 2 units from objCheck toward where the next step would land, against the Block
    /// and Freezer layers. Any hit other than this object clears CanMove and leaves the check
    /// unmarked; only a clear ray marks it done.
    /// </summary>
    void CheckCollisionNextPos() {
        float nextDistance = Mathf.Clamp(CurrentDistance + Time.fixedDeltaTime * MovementSpeed, 0.0f, LineLength);
        Vector3 nextPos = GetPositionAtDistance(nextDistance);
        Vector3 dir = nextPos - objCheck.transform.position;
        RaycastHit[] hits = Physics.RaycastAll(objCheck.transform.position, dir, 2, LayerMask.GetMask("Block", "Freezer"));
        foreach(RaycastHit hit in hits)
        {
            
            if(hit.collider.transform == this.transform)
            {
                continue;
            }
            
            CanMove = false;
            return;
        }
        isNextPosColChecked = true;
        return;
    }

    // vérifie si tous les points sont bien dans la liste
    void CheckWayPoints()
    {
        // Waypoints are copied from PathManagerScript only when none are set yet.
        if (WayPoints == null || WayPoints.Length <= 0)
        {
            WayPoints = PathManagerScript.waypoints;
        }
    }


    /// <summary>
    /// Walks consecutive waypoints, summing segment lengths. Example: points (0,0,0), (3,0,0),
    /// (3,4,0) give Distances [0, 3, 7] and LineLength 7. A single waypoint gives length 0, and
    /// null waypoints give an empty table.
    /// </summary>
    public void UpdateLineLength()
    {
        if (WayPoints == null)
        {
            Distances = new float[0];
            LineLength = 0.0f;
        }
        else
        {
            float Distance = 0.0f;
            Distances = new float[WayPoints.Length];
            if (WayPoints.Length <= 1)
            {
                // 1 point = pas de distance
                Distance = 0.0f;
                Distances[0] = 0.0f;
            }
            else
            {
                for (int i = 0; i < WayPoints.Length; i++)
                {
                    Distances[i] = Distance;
                    if (i < WayPoints.Length - 1)
                    {
                        Distance += Vector3.Distance(WayPoints[i].position, WayPoints[i + 1].position);
                    }
                }
            }
            LineLength = Distance;
        }
    }


    /// <summary>
    /// Maps a travelled distance to a world position: distances at or past either end return that
    /// end waypoint; otherwise the bracketing segment is interpolated. Example with Distances [0,
    /// 3, 7]: 5 lies between 3 and 7, so the fraction is (5-3)/(7-3) = 0.5, giving (3,2,0).
    /// </summary>
    public Vector3 GetPositionAtDistance(float TestDistance)
    {
        // A zero length triggers a remeasure, in case the table was not built yet.
        if (LineLength == 0)
        {
            UpdateLineLength();
        }

        if (TestDistance <= 0.0f)
        {
            return WayPoints[0].position;
        }
        if (TestDistance >= LineLength)
        {
            return WayPoints[WayPoints.Length - 1].position;
        }
        // find the index of the point before the current distance
        int pointFound = 0;
        // The comparisons are strict, so a distance equal to an inner entry matches no segment.
        // Example: 3 with [0, 3, 7] falls back to segment 0 with fraction 1, giving the second
        // waypoint.
        for (int i = 0; i < WayPoints.Length - 1; i++)
        {
            if (Distances[i] < TestDistance && Distances[i + 1] > TestDistance)
            {
                pointFound = i;
                break;
            }
        }
        // get the position of the current frame thanks to the distance
        Vector3 Point1 = WayPoints[pointFound].position;
        Vector3 Point2 = WayPoints[pointFound + 1].position;
        Vector3 Line = Point2 - Point1;

        float InterPointDistance = (TestDistance - Distances[pointFound]) / (Distances[pointFound + 1] - Distances[pointFound]);
        InterPointDistance = Mathf.Clamp01(InterPointDistance);

        return Point1 + Line * InterPointDistance;
    }

    /// <summary>
    /// Flips the sign of MovementSpeed once; further calls while already flipped change nothing,
    /// and nothing happens when couldReverse is false.
    /// </summary>
    public void ReverseMovementDirection()
    {
        if(!couldReverse)
        {
            return;
        }

        if (!onceReversed)
        {
            MovementSpeed *= -1;
        }
        onceReversed = true;
    }

    /// <summary>
    /// Undoes the flip only if one is recorded, so a second call has no further effect.
    /// </summary>
    public void RestoreMovementDirection()
    {
        if (onceReversed)
        {
            MovementSpeed *= -1;
        }
        onceReversed = false;
    }

    /// <summary>
    /// Ends a run and clears the per-run flags, so the next run starts its sound and look-ahead
    /// again. Playing the end clip raises the volume to 1, and it stays there for later loops.
    /// </summary>
    public void StopMovement()
    {
        CanMove = false;
        playing = false;
        AS.Stop();
        isNextPosColChecked = false;
        if (callback != null)
        {
            callback();
        }

        if(loopMovement)
        {
            if(clipEnd != null)
            {
                AS.volume = 1f;
                AS.minDistance = 8.8f;
                AS.spread = 250f;
                AS.PlayOneShot(clipEnd);
            }
            StartCoroutine(WaitForSecBeforeLoop());

        }
    }

    /// <summary>
    /// Alternates direction between loops. After an unflipped run, speed becomes reversedSpeed and
    /// is then flipped, so 10 becomes -10 and the object heads back at once. After a flipped run,
    /// it waits timeTowaitBeforeLoop, sets -normalSpeed, and Restore turns that into +normalSpeed.
    /// If couldReverse is false, the flip is skipped and the speed stays positive.
    /// </summary>
    IEnumerator WaitForSecBeforeLoop()
    {
        if(onceReversed)
        {
            yield return new WaitForSeconds(timeTowaitBeforeLoop);
            MovementSpeed = -normalSpeed;
            RestoreMovementDirection();
        }
        else
        {
            MovementSpeed = reversedSpeed;
            ReverseMovementDirection();
        }
        ResumeMovement();
    }

    /// <summary>
    /// Resuming also acts on a pending Reverse request right away.
    /// </summary>
    public void ResumeMovement()
    {
        CanMove = true;
        if (Reverse)
        {
            ReverseMovementDirection();
        }
    }

    /// <summary>
    /// A physical collision during a run stops it and records enteredCollision, which OnTriggerExit
    /// requires before it may resume.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (CanMove && blockIfCollision)
        {
            enteredCollision = true;
            StopMovement();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (blockIfCollision)
        {
            colNum++;
        }
    }

    /// <summary>
    /// Resumes only when the count reaches zero, the option is set and a collision stop was
    /// recorded; the flag is cleared so one stop leads to one resume.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (blockIfCollision)
        {
            colNum--;
            if (colNum <= 0 && ResumeMovementOnCollisionExit && enteredCollision)
            {
                enteredCollision = false;
                ResumeMovement();
            }
        }
    }
}
