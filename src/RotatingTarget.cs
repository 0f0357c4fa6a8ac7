/*
 * Makes a held target turn its rotating object by swipes and merges lines once the turn is over.
 * OnInteractionStart swaps in a highlight material, works out from the facing which way a swipe
 * should turn, enlarges an extra trigger and marks a merge as pending. OnInteractionEnd restores
 * the material and the size. Update calls MergeLines after the interaction has ended and the
 * rotation has stopped.
 */
using UnityEngine;

public class RotatingTarget : InteractiveObject
{
    public float initialPosX;
    public float step;
    public Transform t;
    public float minDistance;
    public Material mSwitcher;
    /// <summary>
    /// Shared across instances: the first non-null mSwitcher seen in any Start becomes the
    /// highlight material.
    /// </summary>
    private static Material mStaticSwitcher;
    public GameObject interactifObj;
    private bool isHolded;
    public GameObject rotateObj;
    private RotatingDegrees rotatingDegrees;
    float lastPosX;
    private BoxCollider ExtraBoxCollider;
    private Vector3 InitialSize;
    private bool needMerge;
    public int inverser = 1;


    public override void Start()
    {
        base.Start();
        mergeLineOnInteractionEnd = false;
        isFastPossessed = true;
        InteractionType = EInterractionType.Both;
        CanSuspendInteractionWithTouch = true;
        if (mStaticSwitcher == null && mSwitcher != null)
        {
            mStaticSwitcher = mSwitcher;
        }

        // mSwitcher is then reused to hold this object's own material, which OnInteractionEnd puts
        // back.
        mSwitcher = interactifObj.GetComponent<MeshRenderer>().sharedMaterial;

        GameObject go = new GameObject();
        t = go.transform;
        t.localScale = Vector3.one;

        rotatingDegrees = rotateObj.AddComponent<RotatingDegrees>();

        ExtraBoxCollider = this.gameObject.AddComponent<BoxCollider>();
        InitialSize = GetComponent<BoxCollider>().size;
        ExtraBoxCollider.size = InitialSize;
        ExtraBoxCollider.isTrigger = true;




    }


    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Merges only once use has ended and the rotation has stopped; clearing the flag makes it
        // happen once per interaction.
        if (needMerge && !IsInUse && !rotatingDegrees.rotate)
        {
            needMerge = false;
            MergeLines();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isHolded)
        {
            base.OnUpdate();
            if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
            {
                if (GvrController.IsTouching)
                {
                    float xDiff = InputsManager.Instance.CurrentSwipeDirection.x;
                    if (Mathf.Abs(xDiff) >= 0.3f)
                    {
                        // Example: swipe x 0.5 with inverser -1 gives invert 1, so the axis
                        // becomes the Start axis times -1; with inverser 1, the same swipe keeps
                        // the Start axis.
                        int invert = -(int)Mathf.Sign(xDiff) * inverser;
                        rotatingDegrees.SetVec(-invert);
                        rotatingDegrees.rotate = true;
                    }
                }
            }
            else
            {
                if (GvrController.IsTouching)
                {
                    float xDiff = InputsManager.Instance.CurrentSwipeDirection.x;
                    if (Mathf.Abs(xDiff) >= 0.3f)
                    {
                        int invert = -(int)Mathf.Sign(xDiff) * inverser;
                        rotatingDegrees.SetVec(-invert);
                        rotatingDegrees.rotate = true;
                    }
                }

            }
        }
    }

    public override void OnInteractionStart()
    {
        base.OnInteractionStart();
        updateMaterial(interactifObj, mStaticSwitcher);
        t.localPosition = MainCharacterBase.Instance.transform.position;
        t.localRotation = DetectionComponent.Instance.platformSourceTransform.rotation;
        t.localScale = Vector3.one;

        // inverser mirrors the swipe sign depending on whether this object's forward points away
        // from the helper frame (negative local z).
        if (t.InverseTransformDirection(transform.forward).z < 0)
        {
            inverser = 1;
        }
        else
        {
            inverser = -1;
        }

        // The hit point's horizontal offset, measured in the helper frame.
        initialPosX = t.transform.InverseTransformPoint(HitPosition).x;


        isHolded = true;

        // Width and height are doubled while the target is held; OnInteractionEnd restores
        // InitialSize.
        ExtraBoxCollider.size = new Vector3(InitialSize.x * 2,
                    InitialSize.y * 2,
                    InitialSize.z);

        needMerge = true;
    }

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

    public override void OnInteractionEnd()
    {
        base.OnInteractionEnd();
        updateMaterial(interactifObj, mSwitcher);
        isHolded = false;
        ExtraBoxCollider.size = InitialSize;
    }

    private void updateMaterial(GameObject interactifObj, Material mat)
    {
        MeshRenderer mr = interactifObj.GetComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
    }
}
