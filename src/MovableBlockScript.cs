/*
 * Drives a block the player possesses along a graph of path nodes. Start gathers snap targets from
 * connector components, resolves the starting segment and prepares a kinematic rigidbody. While
 * interaction runs, OnUpdate raises move-started and move-ended events. It then calls
 * UpdateMovement, which projects the block onto CurrentSegment and advances it in fixed 0.005 s
 * substeps through PhysicsUpdate; sweep tests there slow the block near obstacles and track one
 * contact object. CheckNextNode then either starts the snap coroutine, which locks CanMove for
 * SnapTime, or switches CurrentSegment near an end node to the connected segment that best follows
 * the pointer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MovableBlockScript : InteractiveObject
{

	public delegate void OnMoveStaredDelegate();

	public event OnMoveStaredDelegate OnMoveStarted;

	public delegate void OnMoveEndedDelegate();

	public event OnMoveStaredDelegate OnMoveEnded;

	public delegate void OnSnapStaredDelegate();

	public event OnMoveStaredDelegate OnSnapStared;

	public delegate void OnSnapEndedDelegate();

	public event OnMoveStaredDelegate OnSnapEnded;

	public delegate void OnPossessionStartedDelegate();

	public event OnMoveStaredDelegate OnPossessionStarted;

	public delegate void OnPossessionEndedDelegate();

	public event OnMoveStaredDelegate OnPossessionEnded;

	/// <summary>
	/// When set, Start adds the world positions returned by the path's GetNodesPositions to the
	/// snap candidates that CheckNextNode checks.
	/// </summary>
	public bool ForceStartEndSnap = false;

	public bool ForceMovementConstraint = false;

	/// <summary>
	/// Unless set, Start calls GenericVariablesInitialization, which overwrites the snap and
	/// segment tuning fields below with fixed values and replaces any inspector edits.
	/// </summary>
	public bool IgnoreGenericVaraibles = false;

	/// <summary>
	/// Units per second used by PhysicsUpdate's MoveTowards. At the 0.005 s substep, 65 allows at
	/// most 0.325 units per substep before obstacle scaling.
	/// </summary>
	public float MoveSmoothSpeed = 65.0f;
	/// <summary>
	/// Distance from a segment end node within which the block counts as being at that node, both
	/// for targeting it in UpdateMovement and for choosing the next segment.
	/// </summary>
	public float MinDistanceToCheckNextSegment = 0.19f;
	public float MinCheckDistanceToSnap = 0.02f;
	/// <summary>
	/// Snap candidates farther than this are ignored, while MinCheckDistanceToSnap rejects
	/// candidates the block has already reached.
	/// </summary>
	public float MaxCheckDistanceToSnap = 0.2f;
	/// <summary>
	/// Snapping needs a smoothed speed below this and more than MinMovingTimeToSnap seconds of
	/// continuous motion.
	/// </summary>
	public float MinMoveSpeedToSnap = 1.25f;
	public float MinMovingTimeToSnap = 0.08f;
	/// <summary>
	/// Seconds the snap lerp takes. SnapTime is the lock that follows it.
	/// </summary>
	public float SnapMoveDuration = 0.1f;
	public float SnapTime = 1.5f;

	public MovableBlockEffectsScript MovableBlockEffects;

	[SerializeField]
	private PathComponent PathComponentContainer;
	/// <summary>
	/// Segment the block resets to. When a path is assigned, Start replaces the inspector value
	/// with the segment nearest the block.
	/// </summary>
	public SegmentCoordinates StartSegment;
	[Range(0.0f, 1.0f)]
	public float PositionAtSegementRatio = 0;

	//Collision detection preferences
	public float MinCollisionDetectionTolerence = 0.025f;
	/// <summary>
	/// Hits within this fraction of the 0.5 unit sweep become contacts, so 0.1 gives 0.05 units.
	/// </summary>
	[Range(0.01f, 1.0f)]
	public float ContactDetectionRatio = 0.1f;

	/// <summary>
	/// Frame time not yet used up by whole 0.005 s substeps, carried into the next frame.
	/// </summary>
	private float TimeRemainder = 0;


	private Rigidbody RB;

	//Current path segment indices (from node1 to node2)
	private SegmentCoordinates CurrentSegment;


	/// <summary>
	/// Cleared while a snap runs, which stops PhysicsUpdate from moving the block and CheckNextNode
	/// from acting.
	/// </summary>
	private bool CanMove;
	private bool CanSnap;

	/// <summary>
	/// At most one contact at a time. PhysicsUpdate starts and ends it, and OnUpdate sends it
	/// OnContactStay each frame.
	/// </summary>
	public MovableBlockContactObject CurrentContactObject
	{
		get;
		protected set;
	}

	//Position and velocity memory
	private Vector3 TempPosition;
	private Vector3 TempVelocity;
	private float TempSpeed;
	/// <summary>
	/// Speed smoothed toward the raw per-substep speed. It drives the move events, snapping and
	/// GetMovementSpeed.
	/// </summary>
	private float CurrentSpeed;
	private Vector3 CurrentMoveDirection;
	private Vector3 LastValidMoveDirection;


	public BoxCollider CollisionCollider
	{
		get;
		private set;
	}

	public PathComponent GetPathContainer
	{
		get
		{
			return PathComponentContainer;
		}
	}

	/// <summary>
	/// True from SnapToPosition until the snap lerp arrives.
	/// </summary>
	bool IsSnaping;
	/// <summary>
	/// False for 0.15 s after a segment switch, so CheckNextNode cannot switch again straight away.
	/// </summary>
	bool CanDetect;
	float MoveTime;
	/// <summary>
	/// Set on a segment switch and cleared at the end of the next UpdateMovement, so that frame
	/// does not fall back to an end node's position.
	/// </summary>
	bool SegmentChanged;
	bool MovingStarted;

	List<Transform> SnapTransforms;
	List<Vector3> ExtraSnapPositions;

	/// <summary>
	/// Copied into minDistance at Start when setFabDist is true.
	/// </summary>
	float minDistanceSetByFab = 22;
	/// <summary>
	/// Editor override block
	/// </summary>
	public bool setFabDist = true;
	public bool playSnapSound = true;
	/// <summary>
	/// Maximum distance between the detection component and HitPosition. Beyond it, OnUpdate starts
	/// suspending interaction and ObjectInView skips the base in-view handling.
	/// </summary>
	public float minDistance = 22;
	/// <summary>
	/// End editor override block
	/// </summary>
	//	//////////////////////////////////// ENGINE METHODS:
	public override void Awake()
	{
		// Runs before base.Awake so the path is simplified before Start resolves node indices from
		// it.
		if (PathComponentContainer != null)
			PathComponentContainer.AutoRemoveLinearPoints();
		base.Awake();




	}

	public override void Start()
	{
		base.Start();
	

		if (setFabDist)
		{
			minDistance = minDistanceSetByFab;
		}

		
		isFastPossessed = true;
		InteractionType = EInterractionType.Both;
		CanSuspendInteractionWithTouch = true;

		// StartSegment is resolved before it is copied into CurrentSegment, and both happen before
		// InitializeRigidBody because ConstraintBlockPosition reads CurrentSegment.
		CheckStartSegment();
		CurrentSegment = StartSegment;

		ResetVariables();

		InitializeRigidBody();

		CollisionCollider = GetComponent<BoxCollider>();

		ConnectorScript[] Connections = GetComponents<ConnectorScript>();
		SnapTransforms = new List<Transform>();
		// Connectors on this object supply snap targets, and any one with an InputLine turns the
		// snap sound off.
		if (Connections != null && Connections.Length > 0)
		{
			foreach (ConnectorScript C in Connections)
			{
				if (C != null && C.TargetTransform != null)
					SnapTransforms.Add(C.TargetTransform);
				if (C != null && C.InputLine != null)
				{
					playSnapSound = false;
				}
			}

		}
		Connections = null;
		// Unity's GetComponentsInChildren also returns this object's own components, so a
		// connector here can add its target twice. Duplicates do not change which nearest position
		// wins.
		Connections = GetComponentsInChildren<ConnectorScript>();
		if (Connections != null && Connections.Length > 0)
		{
			foreach (ConnectorScript C in Connections)
			{
				if (C != null && C.TargetTransform != null)
					SnapTransforms.Add(C.TargetTransform);
			}

		}

		ExtraSnapPositions = new List<Vector3>();
		if (ForceStartEndSnap)
			ExtraSnapPositions.AddRange(PathComponentContainer.GetNodesPositions(Space.World));

		if (!IgnoreGenericVaraibles)
			GenericVariablesInitialization();
	}

	public override void OnInteractionStart()
	{
		base.OnInteractionStart();


		// Clears speed, direction and snap state left over from the previous possession.
		ResetVariables();


		DetectionComponent.Instance.LookAtTarget(transform);

		if (OnPossessionStarted != null)
			OnPossessionStarted();

	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// Once HitPosition is more than minDistance from the detection component, a suspension
		// coroutine is started and stored in SuspensionCoroutine.
		if (Vector3.Distance(HitPosition, DetectionComponent.Instance.transform.position) > minDistance)
		{
			SuspensionCoroutine = StartCoroutine(SuspendInteractionCoroutine());
		}

		// MoveTime counts how long smoothed speed has stayed above 0.25 and resets to zero
		// otherwise. The move-started event needs more than 0.05 s of it plus a speed above
		// GetMovementSpeed's 0.15 dead zone, and move-ended fires once speed falls into that dead
		// zone.
		if (CurrentSpeed > 0.25f)
		{
			MoveTime += Time.deltaTime;
		}
		else
		{
			MoveTime = 0;
		}

		if (MoveTime > 0.05f && GetMovementSpeed() > 0.0f && !MovingStarted)
		{
			MovingStarted = true;
			if (OnMoveStarted != null)
				OnMoveStarted();



		}
		else if (GetMovementSpeed() <= 0.0f && MovingStarted)
		{
			MovingStarted = false;
			if (OnMoveEnded != null)
				OnMoveEnded();



		}
		UpdateMovement();
		if (CurrentContactObject != null)
		{
			CurrentContactObject.OnContactStay(this.gameObject);
		}

		VRDebug.DebugString(GetMovementSpeed().ToString());

	}

	private void UpdateMovement()
	{
		// The body is kinematic outside interaction, as InitializeRigidBody and OnInteractionEnd
		// set it, and moving it here makes it dynamic again.
		if (RB.isKinematic)
			RB.isKinematic = false;


		Vector3 StartPathPosition = PathComponentContainer.GetNodePosition(CurrentSegment.Start, Space.World);
		Vector3 EndPathPosition = PathComponentContainer.GetNodePosition(CurrentSegment.End, Space.World);


		Vector3 CenterPosition = transform.position;
		// Projects the block position onto CurrentSegment in place, and the return value says
		// whether the projection succeeded.
		bool bCanProject = PathUtils.ProjectLookOnSegment(ref CenterPosition, CurrentSegment, PathComponentContainer);


		// If projection failed near an end node, and this is not the frame after a segment switch,
		// the end node itself becomes the target so the block settles on it.
		NodeComponent Center = GetNearestSegementNode(MinDistanceToCheckNextSegment);
		if (Center != null && (!bCanProject && !SegmentChanged))
		{
			CenterPosition = PathComponentContainer.GetNodePosition(Center, Space.World);
		}

		// Movement only happens when the target lies inside the current segment.
		bool bStartSegment = PathUtils.PositionIsInsideSegment(CenterPosition, CurrentSegment, PathComponentContainer);
		float StartDistance = Vector3.Distance(StartPathPosition, transform.position);
		float EndDistance = Vector3.Distance(EndPathPosition, transform.position);

		if (bStartSegment)
		{
			//Target position depends on the segment direction
			Vector3 TargetPosition = CenterPosition;

			// Fixed 0.005 s substeps keep movement independent of frame rate. A 0.0167 s frame
			// runs three PhysicsUpdate calls and carries 0.0017 s forward. The counter check
			// allows at most 17 substeps per frame, and any time beyond that stays in
			// TimeRemainder.
			const float MaxPhysicsStep = 0.005f;
			float Step = MaxPhysicsStep;
			int MaxPhysicsOccurrence = 0;
			TimeRemainder += Time.deltaTime;
			while (TimeRemainder >= Step && MaxPhysicsOccurrence <= 16)
			{
				MaxPhysicsOccurrence++;
				PhysicsUpdate(transform.position, TargetPosition, Step);
				TimeRemainder -= Step;
			}

		}
		if (SegmentChanged)
			SegmentChanged = false;

		// Detection is skipped for 0.15 s after a segment switch.
		if (CanDetect)
			CheckNextNode();
	}

	public void UpdateStartSegment()
	{
		StartSegment = CurrentSegment;
	}

	/// <summary>
	/// Runs one substep with two sweep tests toward the target: a 0.5 unit one to scale speed and
	/// track contacts, and one MinCollisionDetectionTolerence long to block the move. It then
	/// updates the velocity, speed and direction estimates, even while CanMove is false.
	/// </summary>
	private void PhysicsUpdate(Vector3 StartPosition, Vector3 TargetPosition, float Step)
	{
		if (CanMove)
		{
			RaycastHit HitResult;
			float ActualMoveSpeed = MoveSmoothSpeed;
		    float BoxCastMaxDistance = 0.5f;
            if (RB.SweepTest((TargetPosition - StartPosition).normalized, out HitResult, BoxCastMaxDistance))
			{
				// Speed shrinks with free distance. A hit at 0.275 gives (0.275 - 0.025) / 0.5 =
				// 0.5, which halves MoveSmoothSpeed, and the clamp keeps at least 2 percent.
				float AmountToReduce = Mathf.Clamp((HitResult.distance - MinCollisionDetectionTolerence) / BoxCastMaxDistance, 0.02f, 1);
				ActualMoveSpeed *= AmountToReduce;

				MovableBlockContactObject HitContactObject = HitResult.collider.GetComponent<MovableBlockContactObject>();
				if (HitResult.distance <= (BoxCastMaxDistance * ContactDetectionRatio))
				{
					// An existing contact is kept even if a different object is hit.
					if (CurrentContactObject == null && HitContactObject != null)
					{
						CurrentContactObject = HitContactObject;
						CurrentContactObject.OnContactStart(gameObject);
					}
				}
				else
				{
					// A hit beyond the contact range ends the current contact, as does no hit at
					// all.
					if (CurrentContactObject != null)
					{
						CurrentContactObject.OnContactEnd(gameObject);
						CurrentContactObject = null;
					}
				}


			}
			else
			{
				if (CurrentContactObject != null)
				{
					CurrentContactObject.OnContactEnd(gameObject);
					CurrentContactObject = null;
				}
			}

			// The block only moves when nothing lies within the tolerance ahead.
			if (!RB.SweepTest((TargetPosition - StartPosition).normalized, out HitResult, MinCollisionDetectionTolerence))
			{
				RB.MovePosition(Vector3.MoveTowards(transform.position, TargetPosition, Step * ActualMoveSpeed));
			}
		}


		// Raw velocity is the change in position over one substep.
		TempVelocity = (transform.position - TempPosition) / Step;
		TempPosition = transform.position;
		TempSpeed = TempVelocity.magnitude;

		// With a 0.005 s step the lerp factor is 0.0625, so smoothed speed closes that fraction of
		// the gap each substep.
		CurrentSpeed = Mathf.Lerp(CurrentSpeed, TempSpeed, Step / 0.08f);

		// Direction updates only at a raw speed of 0.25 or more and is cleared once smoothed speed
		// drops to 0.001 or below. Between those it keeps the last value.
		if (TempVelocity.magnitude >= 0.25f)
		{
			CurrentMoveDirection = TempVelocity.normalized;
			LastValidMoveDirection = CurrentMoveDirection;
		}
		else if (CurrentSpeed <= 0.001f)
		{
			CurrentMoveDirection = Vector3.zero;
		}
	}

	public override void OnInteractionEnd()
	{
		// Restores the kinematic body and ends any running move before the possession-ended event.
		// State is reset after the base call.
		if (RB != null && !RB.isKinematic)
			RB.isKinematic = true;

		if (MovingStarted)
			if (OnMoveEnded != null)
				OnMoveEnded();

		if (OnPossessionEnded != null)
			OnPossessionEnded();
		base.OnInteractionEnd();
		ResetVariables();

	}

	public override void UpdateHitPosition(Vector3 NewHitPosition)
	{
		// NewHitPosition is not used. The hit point is placed along the ray source's forward
		// direction at the ray source's distance from the block centre, e.g. 3 units along the ray
		// for a block 3 units away.
		Vector3 Direction = DetectionComponent.Instance.RaySourceTransform.forward;

		float dist = (DetectionComponent.Instance.RaySourceTransform.position - transform.position).magnitude;

		HitPosition = DetectionComponent.Instance.RaySourceTransform.position + Direction * dist;
	}

	public override void ObjectInView(Vector3 startHitposition)
	{

		// HitPosition is stored even when out of range, and only the base in-view handling depends
		// on minDistance.
		HitPosition = startHitposition;
		float dist = Vector3.Distance(DetectionComponent.Instance.transform.position, HitPosition);
		if (dist <= minDistance)
		{
			base.ObjectInView(startHitposition);
		}


	}

	public override void ObjectOutOfView()
	{
		DetectionComponent.Instance.ResetRotationRaySource();
		base.ObjectOutOfView();
	}

	//	//////////////////////////////////// END    /ENGINE METHODS:
	void ResetVariables()
	{
		CanMove = true;
		CanSnap = false;
		IsSnaping = false;
		CanDetect = true;
		SegmentChanged = false;
		TempPosition = transform.position;
		CurrentSpeed = 0;
		TempSpeed = 0;
		TempVelocity = Vector3.zero;

		CurrentMoveDirection = Vector3.zero;
		LastValidMoveDirection = Vector3.zero;
		MoveTime = 0;
		MovingStarted = false;
	}

	public void SetNewPathContainer(PathComponent NewPath)
	{
		PathComponentContainer = NewPath;
	}

	public float GetMovementSpeed()
	{
		// Speeds of 0.15 or less count as stopped.
		return CurrentSpeed <= 0.15f ? 0 : CurrentSpeed;
	}

	public bool IsMoving()
	{
		return GetMovementSpeed() > 0;
	}

	public Vector3 GetMoveDirection()
	{
		return CurrentMoveDirection;
	}

	void GenericVariablesInitialization()
	{
		InteractionType = EInterractionType.Both;
		CanSuspendInteractionWithTouch = true;
		MinDistanceToCheckNextSegment = 0.19f;
		MinCheckDistanceToSnap = 0.02f;
		MaxCheckDistanceToSnap = 0.2f;
		MinMoveSpeedToSnap = 1.25f;
		MinMovingTimeToSnap = 0.08f;
		SnapMoveDuration = 0.1f;
		SnapTime = 1.5f;
	}

	void CheckStartSegment()
	{
		if (PathComponentContainer != null)
		{
			int? start = null;
			int? end = null;
			// GetNearestPositionOnSegment fills the two indices. If either stays null, .Value
			// throws InvalidOperationException.
			PathComponentContainer.GetNearestPositionOnSegment(transform.position, ref start, ref end);
			StartSegment = new SegmentCoordinates(start.Value, end.Value);
		}
	}

	public bool SetPathContainerFromTransform(Transform PathTransform)
	{
		// Returns whether the transform carries a PathComponent. Without one the current path is
		// kept.
		PathComponent PC = PathTransform.gameObject.GetComponent<PathComponent>();
		if (PC != null)
		{
			PathComponentContainer = PC;
		}
		return PC != null;
	}

	/// <summary>
	/// Places the block at Ratio from Start toward End, e.g. 0.25 between (0,0,0) and (4,0,0) gives
	/// (1,0,0). Ratio is clamped and written back through the ref. Unconnected nodes put the block
	/// on Start. If only one index is valid it goes to that node, and with neither valid it stays
	/// put.
	/// </summary>
	public void UpdatePositionAtSegement(ref SegmentCoordinates SegmentIndices, ref float Ratio)
	{

		SegmentIndices = new SegmentCoordinates(SegmentIndices.Start, SegmentIndices.End);
		Ratio = Mathf.Clamp01(Ratio);

		int Start = SegmentIndices.Start;
		int End = SegmentIndices.End;
		if (PathComponentContainer.IsValidIndex(Start) && PathComponentContainer.IsValidIndex(End))
		{

			Vector3 StartPosition = PathComponentContainer.GetNodePosition(SegmentIndices.Start, Space.World);
			Vector3 EndPosition = PathComponentContainer.GetNodePosition(SegmentIndices.End, Space.World);
			if (PathComponentContainer.AreConnectedNodes(Start, End))
			{


				transform.position = StartPosition + (EndPosition - StartPosition) * Ratio;
			}
			else
			{
				transform.position = StartPosition;
			}
		}
		else if (PathComponentContainer.IsValidIndex(Start))
		{
			Vector3 StartPosition = PathComponentContainer.GetNodePosition(SegmentIndices.Start, Space.World);

			transform.position = StartPosition;
		}
		else if (PathComponentContainer.IsValidIndex(End))
		{
			Vector3 EndPosition = PathComponentContainer.GetNodePosition(SegmentIndices.End, Space.World);

			transform.position = EndPosition;
		}

	}

	public void UpdatePositionAtSegement()
	{
		// Applies the inspector StartSegment and PositionAtSegementRatio, clamping the stored
		// ratio.
		UpdatePositionAtSegement(ref StartSegment, ref PositionAtSegementRatio);
	}

	/// <summary>
	/// Runs two phases: snapping, which returns early once triggered, then switching to the next
	/// segment when the block is near an end node.
	/// </summary>
	void CheckNextNode()
	{
		if (CanMove == false)
			return;
		if (CanMove)
		{
			List<Vector3> PositionsToCheck = new List<Vector3>();
			if (ExtraSnapPositions != null && ExtraSnapPositions.Count > 0)
				PositionsToCheck.AddRange(ExtraSnapPositions);
			if (SnapTransforms != null && SnapTransforms.Count > 0)
			{
				foreach (Transform C in SnapTransforms)
				{
					PositionsToCheck.Add(C.position);
				}
			}
			if (PositionsToCheck != null && PositionsToCheck.Count > 0)
			{
				// With no candidate within MaxCheckDistanceToSnap, this returns the block's own
				// position. SnapDirection is then zero, the dot product is 0 and no snap happens.
				Vector3 SnapPosition = GetNearestSnapPosition(MaxCheckDistanceToSnap, PositionsToCheck);
				// A snap needs more than MinMovingTimeToSnap of motion and a smoothed speed under
				// MinMoveSpeedToSnap. The target must also lie within about 26 degrees of the move
				// direction (dot above 0.9) and farther than MinCheckDistanceToSnap.
				if (MoveTime > MinMovingTimeToSnap && CurrentSpeed < MinMoveSpeedToSnap)
				{
					Vector3 SnapDirection = (SnapPosition - transform.position).normalized;
					if (Vector3.Dot(SnapDirection, CurrentMoveDirection) > 0.9f)
					{
						if ((SnapPosition - transform.position).magnitude > MinCheckDistanceToSnap)
						{
							// CanMove is cleared first so that later substeps and detections stop
							// until the snap coroutine ends.
							CanMove = false;
							SnapToPosition(SnapPosition);
							return;
						}
					}
				}
			}
		}


		bool bOncurrentSegment = false;
		NodeComponent Center = null;
		// The start node is checked before the end node, as in GetNearestSegementNode.
		if (Vector3.Distance(transform.position, PathComponentContainer.GetNodePosition(CurrentSegment.Start, Space.World)) <= MinDistanceToCheckNextSegment)
		{
			Center = PathComponentContainer.NodesList[CurrentSegment.Start];
			bOncurrentSegment = true;
		}
		else if (Vector3.Distance(transform.position, PathComponentContainer.GetNodePosition(CurrentSegment.End, Space.World)) <= MinDistanceToCheckNextSegment)
		{
			Center = PathComponentContainer.NodesList[CurrentSegment.End];
			bOncurrentSegment = true;
		}
		else
		{
			bOncurrentSegment = false;
		}

		if (bOncurrentSegment && Center != null)
		{
			float MaxScore = -99999;
			int CenterIndex = PathComponentContainer.GetNodeIndex(Center);
			int TargetIndex = -1;
			Vector3 CenterPosition = PathComponentContainer.GetNodePosition(CenterIndex, Space.World);

			// Each neighbour of the reached node is scored by the z coordinate of HitPosition in
			// that segment's frame, i.e. how far ahead along the segment the pointer lies. The
			// largest positive score wins, and with none positive TargetIndex stays -1.
			foreach (NodeComponent Node in Center.ConnectedNodes)
			{
				int NodeIndex = PathComponentContainer.GetNodeIndex(Node);
				Vector3 NodePosition = PathComponentContainer.GetNodePosition(NodeIndex, Space.World);

				Vector3 Nearest = PathUtils.FindNerestPoint(HitPosition, CenterPosition, NodePosition);
				Vector3 LocalPosition = GetLocalPositionAtSegment(new PathSegment(Center, Node), CenterPosition, HitPosition);

				if (MaxScore < LocalPosition.z && LocalPosition.z > Mathf.Epsilon)
				{
					MaxScore = LocalPosition.z;
					TargetIndex = NodeIndex;
				}
			}


			// A target equal to the current end node is ignored. Otherwise the new segment starts
			// at the reached node, so arriving at End and pointing back at Start gives the
			// reversed segment.
			if (PathComponentContainer.IsValidIndex(TargetIndex) && TargetIndex != CurrentSegment.End)
			{
				SegmentCoordinates NewIndices = new SegmentCoordinates(CenterIndex, TargetIndex);
				if (CurrentSegment != NewIndices)
				{
					DetectionComponent.Instance.LookAtTarget(transform);
					SegmentChanged = true;
					CurrentSegment = NewIndices;
					// Pauses detection for 0.15 s, after which the axis constraint is applied
					// again for the new segment.
					StartCoroutine("SuspendDetection");
				}
			}
		}

	}

	/// <summary>
	/// Only changes the segment; the transform is not moved.
	/// </summary>
	public void ResetPosition()
	{
		CurrentSegment = StartSegment;
	}

	public void ResetPositionToLast()
	{
	}

	void InitializeRigidBody()
	{
		// Adds a Rigidbody when none exists. Drag of 9999 damps leftover velocity heavily,
		// rotation is frozen and continuous dynamic detection is used. The body stays kinematic
		// until interaction starts.
		RB = GetComponent<Rigidbody>();
		if (RB == null)
			RB = gameObject.AddComponent<Rigidbody>();

		RB.mass = 0;
		RB.angularDrag = 9999;
		RB.drag = 9999;
		RB.freezeRotation = true;
		RB.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		RB.isKinematic = true;
		ConstraintBlockPosition();
	}

	void ConstraintBlockPosition()
	{
		// Only when ForceMovementConstraint is set: a segment within about 26 degrees of a world
		// axis (absolute dot above 0.9) freezes the other two position axes and turns off gravity.
		// Diagonal segments leave the existing constraints unchanged.
		if (!ForceMovementConstraint)
			return;
		Vector3 SegmentDirection = PathComponentContainer.GetSegementDirection(CurrentSegment, Space.World);
		if (Mathf.Abs(Vector3.Dot(SegmentDirection, Vector3.up)) > 0.9f)
		{
			RB.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			RB.freezeRotation = true;
			RB.useGravity = false;


		}
		else if (Mathf.Abs(Vector3.Dot(SegmentDirection, Vector3.right)) > 0.9f)
		{
			RB.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
			RB.freezeRotation = true;
			RB.useGravity = false;


		}
		else if (Mathf.Abs(Vector3.Dot(SegmentDirection, Vector3.forward)) > 0.9f)
		{
			RB.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY;
			RB.freezeRotation = true;
			RB.useGravity = false;


		}
	}

	IEnumerator SuspendDetection()
	{
		CanDetect = false;
		yield return new WaitForSeconds(0.15f);
		CanDetect = true;
		ConstraintBlockPosition();
	}


	void SnapToPosition(Vector3 SnapPosition)
	{
		IsSnaping = true;
		if (playSnapSound && GameSoundManager.Instance != null)
		{
			GameSoundManager.Instance.PlayBeginSnapStoneSFX(GameSoundManager.Instance.OneShotAudioSource2D, true);
		}
		CanSnap = false;
		DetectionComponent.Instance.LookAtTarget(transform);
		StartCoroutine(SnapToPositionUpdate(SnapPosition));
	}

	/// <summary>
	/// Moves transform.position directly for SnapMoveDuration seconds (0.1 s gives Speed 10, about
	/// six frames at 60 fps), then sets the exact target and raises OnSnapStared. It waits
	/// SnapTime, restores CanMove and CanSnap, and raises OnSnapEnded. The outline is off for the
	/// whole sequence.
	/// </summary>
	IEnumerator SnapToPositionUpdate(Vector3 SnapPosition)
	{
		UpdateOutlineColor(false);
		Vector3 StartPosition = transform.position;
		float Speed = 1.0f / SnapMoveDuration;
		float t = 0;
		while (t < 1.0f)
		{
			t += Time.deltaTime * Speed;
			transform.position = Vector3.Lerp(StartPosition, SnapPosition, t);
			yield return null;
		}
		transform.position = SnapPosition;
		if (OnSnapStared != null)
			OnSnapStared();
		IsSnaping = false;
		yield return new WaitForSeconds(SnapTime);

		// Aims the detector at the block again only if the block is still in view after the wait.
		if (IsInView)
		{
			DetectionComponent.Instance.LookAtTarget(transform);
		}

		CanMove = true;
		CanSnap = true;
		if (OnSnapEnded != null)
			OnSnapEnded();

		UpdateOutlineColor(true);
	}



	/// <summary>
	/// Returns the start node if it is within MinDist, else the end node if it is within MinDist,
	/// else null.
	/// </summary>
	NodeComponent GetNearestSegementNode(float MinDist)
	{
		NodeComponent Result = null;
		if (Vector3.Distance(transform.position, PathComponentContainer.GetNodePosition(CurrentSegment.Start, Space.World)) <= MinDist)
		{
			Result = PathComponentContainer.NodesList[CurrentSegment.Start];
		}
		else if (Vector3.Distance(transform.position, PathComponentContainer.GetNodePosition(CurrentSegment.End, Space.World)) <= MinDist)
		{
			Result = PathComponentContainer.NodesList[CurrentSegment.End];
		}

		return Result;
	}

	Vector3 GetNearestSnapPosition(float MinDist, List<Vector3> SnapPositions)
	{
		// Falls back to the block's own position when no candidate lies within MinDist. On equal
		// distances the first candidate wins.
		Vector3 Result = transform.position;
		float MinDistanceToMinDist = float.PositiveInfinity;
		foreach (Vector3 Pos in SnapPositions)
		{
			float CurrentPosDist = Vector3.Distance(Pos, transform.position);
			if (CurrentPosDist <= MinDist && CurrentPosDist < MinDistanceToMinDist)
			{
				MinDistanceToMinDist = CurrentPosDist;
				Result = Pos;
			}
		}
		return Result;
	}

	/// <summary>
	/// Returns the hit position in the local space of the segment, relative to the start position
	/// </summary>
	Vector3 GetLocalPositionAtSegment(PathSegment Seg, Vector3 StartPos, Vector3 HitPos)
	{
		Vector3 ProjectedHitPos = HitPos;
		PathUtils.ProjectLookOnSegment(ref ProjectedHitPos, Seg, DetectionComponent.Instance.transform.forward, PathComponentContainer);
		Vector3 SegmentDirection = PathComponentContainer.GetSegementDirection(Seg, Space.World);
		// M places a frame at StartPos with its z axis along the segment. Its inverse maps HitPos
		// into that frame, so z is the signed distance along the segment and x and y are the
		// offset from it.
		Matrix4x4 M = new Matrix4x4();
		M.SetTRS(StartPos, Quaternion.LookRotation(SegmentDirection), Vector3.one);
		return M.inverse.MultiplyPoint3x4(HitPos);

	}

}
