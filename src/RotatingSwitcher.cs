/*
 * Lets a touch swipe turn an attached rotating object together with a list of linked platforms.
 * Start adds a RotatingDegrees to rotateObj and a trigger BoxCollider that copies the existing
 * one. OnInteractionStart aims the detector at the collider's center and enlarges that trigger,
 * and OnInteractionEnd shrinks it back. During updates, a horizontal swipe of at least 0.15 sets
 * the direction on rotateObj and on every linked platform and starts them turning.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotatingSwitcher : InteractiveObject
{
    //everywhere the word 'platform' is used, it refers to the rotating part because if you are a substancialist in the field of interchangeable platforms, you could get hurt....really badly
    public float initialPosX;
    public Animator anim;
    public float step;
    public Transform t;
    public float minDistance;
    public Material mSwitcher;
    public GameObject interactifObj;
    public bool TriggerOnce = false;
    public GameObject rotateObj;
    //needed in case we have a button that'll set it in a way that it won't move into a direction that it shouldn't
    public List<RotatingDegrees> rotatingDegreesPlatform;
    private RotatingDegrees rotatingDegrees;
    private BoxCollider ExtraBoxCollider;
    private Vector3 InitialSize;
    Vector3 CenterPosition;


    public override void Start()
    {
        // step is fixed here before base.Start, replacing any inspector value.
        step = .25f;
        base.Start();
        isFastPossessed = true;
        InteractionType = EInterractionType.Both;
        CanSuspendInteractionWithTouch = true;

        // Helper transform, later placed at the character with the detector's rotation.
        GameObject go = new GameObject();
        t = go.transform;
        t.localScale = Vector3.one;

        // Added at runtime, so the component starts from its declared defaults: axis (0,0,1) and
        // 90 steps.
        rotatingDegrees = rotateObj.AddComponent<RotatingDegrees>();

        // Needs an existing BoxCollider to copy size and center from; the copy is a trigger, so it
        // adds no solid volume.
        ExtraBoxCollider = this.gameObject.AddComponent<BoxCollider>();
        InitialSize = GetComponent<BoxCollider>().size;
        Vector3 initialCenter = GetComponent<BoxCollider>().center;
        ExtraBoxCollider.size = InitialSize;
        ExtraBoxCollider.center = initialCenter;
        ExtraBoxCollider.isTrigger = true;
    }

    // Update is called once per frame
    public override void OnUpdate()
    {
        base.OnUpdate();
        // Both control schemes treat the swipe the same way. Example: x of 0.4 gives invert 1, so
        // rotateObj's axis becomes its Start axis times -1, while the linked platforms are set to
        // a positive axis.
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {
            if (GvrController.IsTouching)
            {
                float xDiff = InputsManager.Instance.CurrentSwipeDirection.x;
                if (Mathf.Abs(xDiff) >= 0.15f)
                {
                    int invert = (int)Mathf.Sign(xDiff);
                    rotatingDegrees.SetVec(-invert);
                    RotatePlatformsList(invert);
                    rotatingDegrees.rotate = true;
                }
            }
        }
        else
        {
            if (GvrController.IsTouching)
            {
                float xDiff = InputsManager.Instance.CurrentSwipeDirection.x;
                if (Mathf.Abs(xDiff) >= 0.15f)
                {
                    int invert = (int)Mathf.Sign(xDiff);
                    rotatingDegrees.SetVec(-invert);
                    RotatePlatformsList(invert);
                    rotatingDegrees.rotate = true;
                }
            }

        }

    }

    /// <summary>
    /// Sets each linked platform turning and flips its axis only when its sign disagrees with
    /// invert, so every platform ends with an axis sign matching invert.
    /// </summary>
    void RotatePlatformsList(int invert)
    {
        if (rotatingDegreesPlatform.Count > 0)
        {
            foreach (RotatingDegrees degrees in rotatingDegreesPlatform)
            {
                degrees.rotate = true;

                if (invert < 0 && degrees.AxisRotation() > 0)
                {
                    degrees.currVec *= -1;
                }
                else if (invert > 0 && degrees.AxisRotation() < 0)
                {
                    degrees.currVec *= -1;
                }
            }
        }
    }


    public override void OnInteractionStart()
    {
        RaycastHit hitCenter;

        Vector3 departRayCast = DetectionComponent.Instance.platformSourceTransform.position;
        Vector3 arriveeRayCast = GetComponent<Collider>() != null ? GetComponent<Collider>().bounds.center : transform.position;
        Vector3 directionRayCast = (arriveeRayCast - departRayCast).normalized;
        float distanceRayCast = (arriveeRayCast - departRayCast).magnitude;

        // CenterPosition is updated only when the ray hits something; otherwise the previous value
        // stays.
        if (Physics.Raycast(departRayCast, directionRayCast, out hitCenter, distanceRayCast))
        {
            CenterPosition = hitCenter.point;
        }

        t.localPosition = MainCharacterBase.Instance.transform.position;
        t.localRotation = DetectionComponent.Instance.platformSourceTransform.rotation;
        t.localScale = Vector3.one;


        // Width and height grow eightfold while depth is kept; OnInteractionEnd restores
        // InitialSize.
        ExtraBoxCollider.size = new Vector3(InitialSize.x * 8,
                    InitialSize.y * 8,
                    InitialSize.z);

        DetectionComponent.Instance.LookAtDirection(directionRayCast);
        base.OnInteractionStart();
    }

    /// <summary>
    /// HitPosition is always recorded, but the base reaction runs only within minDistance of the
    /// detector source.
    /// </summary>
    public override void ObjectInView(Vector3 startHitposition)
    {
        HitPosition = startHitposition;
        float hitDistance = Vector3.Distance(DetectionComponent.Instance.platformSourceTransform.position, HitPosition);
        if (hitDistance <= minDistance)
        {
            base.ObjectInView(startHitposition);
        }
    }

    public override void ObjectOutOfView()
    {
        base.ObjectOutOfView();
    }

    /// <summary>
    /// Assigns through sharedMaterial, so no per-renderer copy of the material is created.
    /// </summary>
    private void updateMaterial(GameObject interactifObj, Material mat)
    {
        MeshRenderer mr = interactifObj.GetComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
    }


    public override void OnInteractionEnd()
    {
        base.OnInteractionEnd();
        ExtraBoxCollider.size = InitialSize;
    }
}
