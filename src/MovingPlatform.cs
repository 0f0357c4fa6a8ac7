/*
 * Lets the player grab a platform by gazing at it and then slide it along a graph of waypoint
 * segments by moving the head. Awake builds the segments from the Waypoint children and adds a
 * gaze flag and a rigidbody. Update counts gaze time up to the hold threshold, then calls
 * updatePosition every frame. While the platform is held, it moves to where a camera-child ray
 * passes nearest the current segment, and any refused move re-aims that ray at the platform. Near
 * a segment end it searches all segments, and trigger callbacks record a touching platform so the
 * held one cannot be pushed into it.
 */
using UnityEngine;
using System.Collections.Generic;
using VRStandardAssets.Utils;
using UnityEngine.UI;

/// <summary>
/// Directed edge between two waypoint objects. Direction is End minus Start, taken once at
/// construction, so its length equals the segment length and later waypoint moves do not update it.
/// </summary>
class Segment
{
    public GameObject Start;
    public GameObject End;
    public Vector3 Direction;

    public Segment(GameObject start, GameObject end)
    {
        Start = start;
        End = end;
        Direction = (End.transform.position - Start.transform.position);
    }
}


public class MovingPlatform : MonoBehaviour
{
    public Transform Waypoint;
    public Image mReticule;

    /// <summary>
    /// Only the all-segment search uses this: candidate points more than 2 units from the platform
    /// are ignored there.
    /// </summary>
    private float mMaxDistanceFromPTF;  // maximum distance from the platform

    private List<Segment> mSegmentsList;
    private bool mHolded;
    private float mTimer;
    private InteractiveGPE mInteractiveItem;
    private int mCurrentSegmentIndex;
    private Vector3 mMarkerPosition;
    private Vector3 mCurrentCurosorPosition;
    private Vector3 mLastCursorPosition;
    /// <summary>
    /// True from reaching a segment end until settling on a segment again; it switches
    /// updatePosition from single-segment tracking to the all-segment search.
    /// </summary>
    private bool mTransitionStarted;
    private Vector3 mTransitionMarker;
    private Vector3 mTransPlaneNorm;
    private Vector3 mTransPlanePoint;
    private Vector3 mCurOnPlanePos;
    private Vector3 mLastCurOnPlanePos;
    private Vector3 mTransNodePos;
    private float mDistanceToStartTransition;
    /// <summary>
    /// Child of the camera, so it turns with the head; initRay points it at the platform, and
    /// further head motion steers the ray from that aim.
    /// </summary>
    private Transform mRayPtfObj;
    /// <summary>
    /// Segment end nearest the platform, recorded while tracking and reused during a transition to
    /// judge when the platform has left that end.
    /// </summary>
    private GameObject mNearestNode;
    private mainCharacter mMainCharacter;
    /// <summary>
    /// Holding state last shown by the material; compared with mHolded so materials change only
    /// when the state switches.
    /// </summary>
    private bool mIsHolded;
    /// <summary>
    /// Set while another collider tagged MovingPTF overlaps this trigger; only one such platform is
    /// kept, in mObjectCollider.
    /// </summary>
    private bool mIsCollided;
    private Rigidbody mRigidBody;
    /// <summary>
    /// Largest distance the platform may jump in one frame while tracking a segment; a farther
    /// candidate re-aims the ray instead.
    /// </summary>
    public float Friction = 0.2f;
    private GameObject mObjectCollider;

    private VRInput mVRInput;
    private float moveSpeed;

    void Awake()
    {
        gameObject.AddComponent<ExplosingMovingPlatform>();

        mVRInput = Camera.main.GetComponent<VRInput>();
        // The main camera must carry VRInput. Any click, wherever the gaze is, calls onClick and
        // releases this platform.
        mVRInput.OnClick += onClick;

        mIsCollided = false;

        // The tag lets other platforms' trigger callbacks recognise this one, and the layer lets a
        // raycast whose mask includes InteractiveGPERay hit it.
        gameObject.tag = "MovingPTF";
        gameObject.layer = LayerMask.NameToLayer("InteractiveGPERay");

        // Trigger messages need a Rigidbody on one side. Frozen rotation and no gravity keep it
        // from spinning or falling, because movement comes only from setting transform.position.
        mRigidBody = gameObject.AddComponent<Rigidbody>();
        mRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        mRigidBody.useGravity = false;

        mMainCharacter = GameObject.FindGameObjectWithTag("MainCharacter").GetComponent<mainCharacter>();

        updateMaterial();


        mMaxDistanceFromPTF = 2f;

        // Transform.Find looks only at direct children, so the main camera must have a child named
        // RayPtf, or this is null.
        mRayPtfObj = Camera.main.transform.Find("RayPtf");
        mDistanceToStartTransition = 0.2f;
        mTransitionStarted = false;

        mCurrentSegmentIndex = 0;
        mInteractiveItem = gameObject.AddComponent<InteractiveGPE>();

        mTimer = 0f;
        mHolded = false;
        mIsHolded = false;

        mSegmentsList = new List<Segment>();
        List<GameObject> childrenObjects = new List<GameObject>();
        // Every Waypoint child gets a NodeChild that starts as not a child, so the second loop can
        // read IsChild on any of them.
        foreach (Transform child in Waypoint)
        {
            childrenObjects.Add(child.gameObject);
            var child_child = child.gameObject.AddComponent<NodeChild>();
            child_child.IsChild = false;
        }

        // The loop stops one short of the end, so the last waypoint is only ever a segment end.
        // Example: with children A, B and C, and a Node on A listing B and C, the segments are A
        // to B and A to C; B is then marked and skipped.
        for (int i = 0; i < childrenObjects.Count - 1; i++)
        {
            Node nodeScript = childrenObjects[i].GetComponent<Node>();
            if (nodeScript)
            {
                for (int nodeIndex = 0; nodeIndex < nodeScript.Nodes.Count; nodeIndex++)
                {
                    Segment seg = new Segment(childrenObjects[i], nodeScript.Nodes[nodeIndex]);
                    // Each Node target must be one of the Waypoint children, because only those
                    // received a NodeChild above.
                    nodeScript.Nodes[nodeIndex].GetComponent<NodeChild>().IsChild = true;
                    mSegmentsList.Add(seg);
                }
            }
            else if (!childrenObjects[i].GetComponent<NodeChild>().IsChild)//node Trigger can never have a nodeScript
            {
                // A plain waypoint that no Node points at is joined to its next sibling in order.
                Segment seg = new Segment(childrenObjects[i], childrenObjects[i + 1]);
                mSegmentsList.Add(seg);
            }

        }
    }

    void Update()
    {
        if (mInteractiveItem.IsOver)
        {
            // Out of reach, this returns before the timer and material updates, so a hold is
            // neither advanced nor released.
            if (Vector3.Distance(transform.position, mRayPtfObj.transform.position) > mMainCharacter.MaxDistanceToHoldObjects)
                return;

            if (!mHolded)
            {
                mTimer += Time.deltaTime;
                // With TimeToHoldObject at 1 second and 60 frames per second, the grab happens
                // after about 60 gazed frames within reach.
                if (mTimer >= mMainCharacter.TimeToHoldObject)
                {
                    mHolded = true;
                    initDataOnceHolded();
                }
            }
            else
            {
                updatePosition();
            }
        }
        else
        {
            if(mHolded)
            {                
                // Looking off a held platform restores the ray source through DetectionComponent
                // before the hold is dropped.
                DetectionComponent.Instance.ResetRotationRaySource();
            }

            mTimer = 0f;
            mHolded = false;

        }

        updateMaterial();
    }

    private void updateMaterial()
    {
        if (mIsHolded != mHolded)
        {
            if (mHolded)
            {
                GetComponent<MeshRenderer>().sharedMaterial = mMainCharacter.MovingPtfHoldMat;
            }
            else
            {
                GetComponent<MeshRenderer>().sharedMaterial = mMainCharacter.MovingPtfNormalMat;
            }

            mIsHolded = mHolded;
        }
    }

    /// <summary>
    /// Aims the ray at the platform when the grab starts, so the first tracked frame finds the
    /// platform's own spot on the segment.
    /// </summary>
    private void initDataOnceHolded()
    {
        initRay(transform.position);//transform.position of platform
    }

    private void updatePosition()
    {
        Debug.DrawRay(mRayPtfObj.transform.position, mRayPtfObj.transform.forward * 10f, Color.red);

        if (!mTransitionStarted)
        {
            Vector3 rayPos = Vector3.zero;
            // Candidate position: where the ray passes nearest the current segment's line, not yet
            // limited to the segment's ends.
            bool intersectionSuceessful = getRayPosOnSegment(mCurrentSegmentIndex, out rayPos);

            if (intersectionSuceessful)
            {
                bool isIntersectionOnTheLineInsideSegment = isInsideSegment(mCurrentSegmentIndex, rayPos);
                mNearestNode = getNearestSegmentNode(mCurrentSegmentIndex);
                // While the platform is more than 0.2 from both ends it keeps tracking this
                // segment; within 0.2 of an end it switches to the all-segment search.
                if (Vector3.Distance(mNearestNode.transform.position, transform.position) > mDistanceToStartTransition)
                {
                    float distance = (rayPos - transform.position).magnitude;

                    // Example with Friction at 0.2: a candidate 0.15 away moves the platform
                    // there, and one 0.3 away re-aims the ray and leaves the platform still. A
                    // candidate within reach but past either end changes nothing this frame.
                    if (distance <= Friction)
                    {
                        if (isIntersectionOnTheLineInsideSegment)
                        {
                            if (mIsCollided)
                            {
                                // A move is allowed only if it takes the platform farther from the
                                // touching platform. Example: at 1.0 from it, a candidate at 1.1
                                // is taken and one at 0.9 re-aims the ray.
                                if (Vector3.Distance(transform.position, mObjectCollider.transform.position) < Vector3.Distance(rayPos, mObjectCollider.transform.position))
                                {
                                    transform.position = rayPos;
                                }
                                else
                                {
                                    initRay(transform.position);
                                }
                            }
                            else
                            {
                                transform.position = rayPos;
                            }
                        }
                    }
                    else
                    {
                        initRay(transform.position);
                    }

                }
                else
                {
                    mTransitionStarted = true;
                    initRay(transform.position);
                }
            }
        }
        else
        {
            Debug.Log("transition");
            int currentSegIndex;
            Vector3 validIntersection;
            // Picks the segment whose line the ray passes closest to, among points inside a
            // segment and within mMaxDistanceFromPTF of the platform.
            bool intersectionFoundOnSegment = getTheCurrentSegment(out currentSegIndex, out validIntersection, mRayPtfObj.forward);
            if (intersectionFoundOnSegment)
            {
                if (mIsCollided)
                {
                    if (Vector3.Distance(transform.position, mObjectCollider.transform.position) < Vector3.Distance(validIntersection, mObjectCollider.transform.position))
                    {
                        transform.position = validIntersection;
                        // The new segment is adopted only once the platform is more than 0.2 from
                        // the end it arrived at; until then every frame searches again.
                        if (Vector3.Distance(mNearestNode.transform.position, transform.position) > mDistanceToStartTransition)
                        {
                            mCurrentSegmentIndex = currentSegIndex;
                            mTransitionStarted = false;
                        }
                    }
                    else
                    {
                        initRay(transform.position);
                    }
                }
                else
                {
                    transform.position = validIntersection;
                    if (Vector3.Distance(mNearestNode.transform.position, transform.position) > mDistanceToStartTransition)
                    {
                        mCurrentSegmentIndex = currentSegIndex;
                        mTransitionStarted = false;
                    }
                }
            }
            else
            {
                initRay(transform.position);
            }
        }
    }

    /// <summary>
    /// Distances are measured from the platform's current position; on a tie, End is returned.
    /// </summary>
    GameObject getNearestSegmentNode(int segmentIndex)
    {
        float dirtancseFromStart = Vector3.Distance(mSegmentsList[segmentIndex].Start.transform.position, transform.position);
        float dirtancseFromEnd = Vector3.Distance(mSegmentsList[segmentIndex].End.transform.position, transform.position);

        if (dirtancseFromStart < dirtancseFromEnd)
            return mSegmentsList[segmentIndex].Start;
        else
            return mSegmentsList[segmentIndex].End;

    }

    /// <summary>
    /// Discards the steering built up so far: after LookAt the ray passes exactly through pos.
    /// </summary>
    void initRay(Vector3 pos)
    {
        mRayPtfObj.LookAt(pos);
    }

    /// <summary>
    /// Among segments whose candidate lies inside the segment and within mMaxDistanceFromPTF of the
    /// platform, keeps the one with the smallest gap between the ray and the segment line. firstInt
    /// seeds the minimum with the first valid candidate. On false, the outputs are index 0 and
    /// Vector3.zero, which callers must not use.
    /// </summary>
    bool getTheCurrentSegment(out int currentSegmentIndex, out Vector3 validPointOnSegment, Vector3 vectorLine)
    {
        bool validIntersection = false;

        bool firstInt = true;

        float minIntersectionDistane = 0; //a value computed by the distance between point on segment and point on line
        int index = 0;
        validPointOnSegment = Vector3.zero;///to avoid warning
        for (int i = 0; i < mSegmentsList.Count; i++)
        {
            Vector3 pointOnLine;
            Vector3 pointOnSegment;

            bool intersection =
                Math3d.ClosestPointsOnTwoLines(out pointOnLine, out pointOnSegment, mRayPtfObj.position, vectorLine, mSegmentsList[i].Start.transform.position, mSegmentsList[i].Direction);

            float distanceBetweenIntersection = Vector3.Distance(pointOnLine, pointOnSegment);

            if (intersection)
            {
                int angle = (int)Math3d.DotProductAngle((pointOnSegment - mSegmentsList[i].Start.transform.position).normalized, mSegmentsList[i].Direction);
                float distanceBetweenStartAndIntersection = (pointOnSegment - mSegmentsList[i].Start.transform.position).magnitude;

                float distaneBetweenPTFandIntersection = Vector3.Distance(pointOnSegment, transform.position);
                if (angle == 0 && distanceBetweenStartAndIntersection <= mSegmentsList[i].Direction.magnitude && distaneBetweenPTFandIntersection < mMaxDistanceFromPTF)
                {
                    validIntersection = true; // condition to get a valid intersection

                    if (firstInt)
                    {
                        firstInt = false;
                        minIntersectionDistane = distanceBetweenIntersection;
                        index = i;
                        validPointOnSegment = pointOnSegment;
                    }
                    else if (distanceBetweenIntersection < minIntersectionDistane)
                    {
                        minIntersectionDistane = distanceBetweenIntersection;
                        index = i;
                        validPointOnSegment = pointOnSegment;
                    }
                }
            }
        }
        currentSegmentIndex = index;
        return validIntersection;
    }

    /// <summary>
    /// Keeps only the point on the segment's line; rayPosition stays Vector3.zero when the call
    /// reports no result.
    /// </summary>
    bool getRayPosOnSegment(int segmentIndex, out Vector3 rayPosition)
    {
        rayPosition = Vector3.zero;/// to avoid warning
        Vector3 pointOnRay;
        Vector3 pointOnSegment;

        bool intersection = Math3d.ClosestPointsOnTwoLines(out pointOnRay, out pointOnSegment, mRayPtfObj.transform.position, mRayPtfObj.transform.forward, mSegmentsList[segmentIndex].Start.transform.position, mSegmentsList[segmentIndex].Direction);        

        if(intersection)
        {
            rayPosition = pointOnSegment;//get the opposite intersection in case it is intersected
        }

        return intersection;
    }

    /// <summary>
    /// Example for a segment from (0,0,0) to (4,0,0): (2,0,0) lies along Direction within length 4,
    /// so it is inside. (5,0,0) is too far, and (-1,0,0) points against Direction with a non-zero
    /// angle, so both are outside.
    /// </summary>
    bool isInsideSegment(int segmentIndex, Vector3 pointOnSegment)
    {
        /// to make the angle integer, avoid slight error in the angle
        int angle = (int)Math3d.DotProductAngle((pointOnSegment - mSegmentsList[segmentIndex].Start.transform.position).normalized, mSegmentsList[segmentIndex].Direction);
        float distance = (pointOnSegment - mSegmentsList[segmentIndex].Start.transform.position).magnitude;

        // Points on the segment's line lie either along Direction or against it, so truncating the
        // angle to an int absorbs rounding noise while still rejecting points behind Start.
        if (angle == 0 && distance <=mSegmentsList[segmentIndex].Direction.magnitude)
        {
            return true;
        }
        return false;        
    }

    void OnTriggerExit(Collider collider)
    {
        // Leaving any tagged platform clears the record, even if another tagged platform still
        // overlaps.
        if (collider.gameObject.tag == "MovingPTF")
        {
            mIsCollided = false;
            mObjectCollider = null;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "MovingPTF")
        {
            // A second overlapping platform replaces the first in mObjectCollider.
            mIsCollided = true;
            mObjectCollider = collider.gameObject;
        }
    }


    /// <summary>
    /// Drops the hold and restarts the gaze timer, so a platform that is still looked at is grabbed
    /// again only after the full hold time.
    /// </summary>
    private void onClick()
    {
        mHolded = false;
        mTimer = 0f;
    }

    void OnDestroy()
    {
        mVRInput.OnClick -= onClick;
    }
}
