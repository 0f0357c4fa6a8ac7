/*
 * A two-way switch driven by horizontal swipes while it is held. Focus is accepted only within
 * minDistance of the platform source. When an interaction starts, a helper transform t is placed
 * at the character with the platform's rotation, and inverser records whether the switch faces
 * against that view. While held, OnUpdate reads InputsManager.CurrentSwipeDirection.x and sets the
 * TurnRight/TurnLeft animator bools. TriggerEvent then fires right or left events, either at once
 * or later through animEventScript's callback. With TriggerOnce, only OnSwitcherTriggred fires,
 * and only once.
 */
using UnityEngine;
using UnityEngine.Events;

public class Switcher : InteractiveObject {
    public float initialPosX;

    public Animator anim;

    public float step;

    public Transform t;

    public float minDistance;

    public Material mSwitcher;

    public GameObject interactifObj;

    Vector3 initialPos = Vector3.zero;

    /// <summary>
    /// Static, so the first switcher with a non-null mSwitcher sets it for all switchers.
    /// </summary>
    private static Material mStaticSwitcher;

    public  bool TriggerOnce;

    public UnityEvent OnSwitcherTriggred;
    public UnityEvent OnSwitcherRightTriggred;
    public UnityEvent OnSwitcherLeftTriggered;

    private bool triggered;

    private bool lastTriggeredRight;

    private bool isTriggeredRight;

    private bool isHolded;

    public EventAnimationTriggering animEventScript;

    public bool canSwitch = true;

    public bool useEventAnim = true;

     public int inverser = 1;


    public override void Start()
    {
        base.Start();
        // Set after base.Start so the 0.1 s Daydream focus threshold for fast-possessed objects
        // applies to switches.
        isFastPossessed = true;
        // Make this operation once
        if (mStaticSwitcher == null && mSwitcher != null)
        {
            mStaticSwitcher = mSwitcher;
        }

        // The new empty object's transform replaces whatever was assigned to t in the inspector,
        // and serves as the reference frame.
        GameObject go = new GameObject();
        t = go.transform;
        t.localScale = Vector3.one;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (isHolded)
        {
            Vector3 TouchPosition = t.InverseTransformPoint(HitPosition);

            if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
            {
                if (GvrController.IsTouching)
                {
                    float CurrentTouchInXDirection = InputsManager.Instance.CurrentSwipeDirection.x;

                    // On Daydream the swipe must pass ±0.15 in x; this runs every frame while the
                    // swipe stays past the threshold, and TriggerEvent's last-direction check
                    // stops repeated events.
                    if (CurrentTouchInXDirection > 0.15f)
                    { //doit toujours s'éffectué en premier
                        // A reversed switch (inverser −1) swaps the sides, so a right swipe plays
                        // the left animation.
                        SetAnimBoolVar(inverser < 1 ? false : true);
                    }
                    else if (CurrentTouchInXDirection < -0.15f)
                    {
                        SetAnimBoolVar(inverser < 1 ? true : false);
                    }
                    else
                    {
                        return;


                    }
                }
            }
            else
            {
                if (GvrController.IsTouching)
                {
                    float CurrentTouchInXDirection = InputsManager.Instance.CurrentSwipeDirection.x;

                    // Any nonzero x counts here, and ResetSwipePosition restarts InputsManager's
                    // timing so a new start point is recorded.
                    if (CurrentTouchInXDirection > 0f)
                    { //doit toujours s'éffectué en premier
                        InputsManager.Instance.ResetSwipePosition();
                        SetAnimBoolVar(inverser < 1 ? false : true);

                    }
                    else if (CurrentTouchInXDirection < 0f)
                    {
                        InputsManager.Instance.ResetSwipePosition();

                        SetAnimBoolVar(inverser < 1 ? true : false );


                    }
                    else
                    {
                        return;
                    }

                }


            }
        }
    }


    /// <summary>
    /// With inverse false, TurnRight is set true, TurnLeft false, and the direction is recorded as
    /// right; true does the opposite.
    /// </summary>
    private void SetAnimBoolVar(bool inverse = false)
    {


        PlayAnimRight(!inverse);
        PlayAnimLeft(inverse);

        if (animEventScript != null && useEventAnim)
        {
            // The event then fires when the animation calls del rather than now.
            animEventScript.del = TriggerEvent;
        }
        else
            TriggerEvent();
    }

    /// <summary>
    /// Play anim right
    /// </summary>
    /// <param name="isRightAnim"></param>
    void PlayAnimRight(bool isRightAnim)
    {
        anim.SetBool("TurnRight", isRightAnim);
        isTriggeredRight = isRightAnim;
    }

    /// <summary>
    /// Play anim left
    /// </summary>
    /// <param name="isLeftAnim"></param>
    void PlayAnimLeft (bool isLeftAnim)
    {
        anim.SetBool("TurnLeft", isLeftAnim);
    }

    public override void OnInteractionStart()
    {
        base.OnInteractionStart();

        t.localPosition = MainCharacterBase.Instance.transform.position;
        t.localRotation = DetectionComponent.Instance.platformSourceTransform.rotation;
        t.localScale = Vector3.one;

        // A negative z means the switch's forward points against the platform's forward, so left
        // and right are swapped.
        if (t.InverseTransformDirection(transform.forward).z < 0)
        {
            inverser = -1;
        }
        else
        {
            inverser = 1;
        }



        initialPosX = t.transform.InverseTransformPoint(HitPosition).x;

        isHolded = true;
    }

    public override void ObjectInView(Vector3 startHitposition)
    {
        HitPosition = startHitposition;
        // HitPosition is kept even when the player is too far, but the object only counts as in
        // view within minDistance.
        float distance = Vector3.Distance(DetectionComponent.Instance.platformSourceTransform.position, HitPosition);
         
        if (distance <= minDistance)
        {
            base.ObjectInView(startHitposition);
        }
    }

    public void TriggerEvent()
    {
        // The sound plays on every call, even when the event below is then skipped.
        GameSoundManager.Instance.PlaySwitcherSFX();

        if (TriggerOnce && triggered)
            return;

        if (!TriggerOnce)
        {
            if(isTriggeredRight)
            {
                if (IsItLastDirectionTriggered(isTriggeredRight))
                    return;

                OnSwitcherRightTriggred.Invoke();
            }
            else if(!isTriggeredRight)
            {
                if (IsItLastDirectionTriggered(isTriggeredRight))
                    return;

                OnSwitcherLeftTriggered.Invoke();
            }
        }

        triggered = true;

        if (TriggerOnce)
        {
            OnSwitcherTriggred.Invoke();
        }
    }

    /// <summary>
    /// Repeating the last direction returns true, e.g. right then right blocks the second call.
    /// Right then left returns false, records left, and lets the left event fire.
    /// </summary>
    public bool IsItLastDirectionTriggered(bool checkRight)
    {
        if (triggered && lastTriggeredRight == checkRight)
        {
            return true;
        }

        lastTriggeredRight = checkRight;
        return false;
    }

    public override void ObjectOutOfView()
    {
        base.ObjectOutOfView();
    }

    private void updateMaterial(GameObject interactifObj, Material mat)
    {
        MeshRenderer meshrenderer = interactifObj.GetComponent<MeshRenderer>();
        // sharedMaterial changes the material asset used by every renderer that shares it.
        meshrenderer.sharedMaterial = mat;
    }

    public override void OnInteractionEnd()
    {
        base.OnInteractionEnd();

        isHolded = false;
    }

}
