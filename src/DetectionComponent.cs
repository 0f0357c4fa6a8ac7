/*
 * Each frame, this code finds what the player is pointing at and drives interactive objects and
 * menu buttons from it. The pointer is a Daydream controller wand when that scheme is active;
 * otherwise it is the head camera. Update re-reads the control scheme, poses the wand, sets
 * doInteraction from a click release and draws the hand laser. It then casts rays from
 * RaySourceTransform, from platformSourceTransform and finally from the camera. All but the
 * camera cast overwrite the shared Hit field. LastInteractiveObject and ButtonInView hold the
 * hovered object and button, so that every in-view or over-start call is later matched by its
 * out-of-view or over-end call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using DG.Tweening;

public class DetectionComponent : MonoBehaviour
{
    //General tweaks
    //Ray distance and layer mask
    public float DetectionMaxRange = 50;
    /// <summary>
    /// Every raycast inverts this mask with ~, so the layers set here are excluded rather than
    /// included. That also covers the probe rays used to place the loading bar.
    /// </summary>
    public LayerMask IgnoredLayers;
    /// <summary>
    /// Read only by the camera ray at the end of Update, and inverted in the same way.
    /// </summary>
    public LayerMask cameraIgnoredLayers;

    /// <summary>
    /// Measured from the ray source (or from the camera in the camera pass) to the object's pivot,
    /// not to the hit point. An object is taken into view only at or below this distance and is
    /// released once the distance reaches it.
    /// </summary>
    public float MaxDistanceToInteractWithTeleporter = 30;
    /// <summary>
    /// Set to 1 in Start, then set every frame to 0.5 on Daydream and 1 on other schemes, so
    /// readers always see the value for the current scheme.
    /// </summary>
    public float minSpawnerTime { get; private set; }

    // loading image offset
    public float LoadingBarScale = 1;
    /// <summary>
    /// Floor on the hit distance used to scale the fill bar: scale = max(distance, 6) ×
    /// LoadingBarScale. For example, a hit at 3 units gives 6 and a hit at 10 units gives 10 when
    /// LoadingBarScale is 1.
    /// </summary>
    public float LoadingBarMinScale = 6;
    /// <summary>
    /// For movable blocks, chooses the bar's face by matching the hit normal (true) or by casting
    /// probe rays toward each face (false).
    /// </summary>
    public bool UseHitedFaceToPosionateLoadingBar = true;

    //Completion Animation Effect Stuff
    public Animation FadingEffect;

    //Makes the camera transform accessible globally in this script
    public Transform CameraTransform { get; private set; }

    /// <summary>
    /// True while RayPTf is parented to the camera. The two scheme branches in Update flip it, so
    /// RayPTf is reparented once per scheme change instead of every frame.
    /// </summary>
    bool rayPtfPosCamPlaced = false;

    //Raycast hit accessible globally in this script
    RaycastHit Hit;

    public bool isUIScene = false;

    //Ui items
    public MenuButtonScript ButtonInView;

    /// <summary>
    /// Gates drawing of the hand laser; HideTheDamnLaser clears it.
    /// </summary>
    public bool canThrowLaser = true;
    public float laserUIClickTime = 1;
    /// <summary>
    /// Adds up the seconds a button is hovered and drops back to 0 when no button is hovered.
    /// </summary>
    float laserClickCounter;

    /// <summary>
    /// The object that has been told it is in view. It stays set until ClearLastInteractiveObject
    /// runs or another hit object replaces it.
    /// </summary>
    InteractiveObject LastInteractiveObject;

    //Remote camera
    bool isRemoteConnected;

    public Image ReticleImage;
    public Color UIReticleNormalColor = Color.white;
    public Color UIReticleInteractionColor = Color.cyan;
    public float UIReticleInteractionScaleRatio = 1.25f;

    public bool canControlWand = true;
    public AudioClip laserStart;

    public GameObject wandObject;

    public Transform wandAnchorPoint;
    public Transform wandAnchorPointLEFT;

    // set image bar gameobject
    public GameObject FillBarGO;
    public Image FillBar;

    public ParticleSystem idleEffect;
    public ParticleSystem onEffect;

    /// <summary>
    /// Latches while the touchpad is touched or a mouse button is held. It makes the start sound
    /// play once per press and allows object and button interaction on Daydream.
    /// </summary>
    bool laserOn;

    /// <summary>
    /// First child of the instantiated laser; it exists only after wandSetup has run on Daydream.
    /// </summary>
    ParticleSystemRenderer hitEffect;

    /// <summary>
    /// Set when the platform ray hits anything. The next frame's laser drawing reads it to end the
    /// line at Hit.point.
    /// </summary>
    bool hitBlocked = false;

    /// <summary>
    /// Selects the laser colour pair and the size of the hit effect.
    /// </summary>
    bool isInteractiveObjectHited = false;


    static DetectionComponent m_Instance;

    //Instance
    public static DetectionComponent Instance
    {
        // Returns the cached instance. It searches the scene only when Awake has not run yet or
        // the cached object was destroyed, because Unity's overloaded null check treats a
        // destroyed object as null.
        get
        {
            if (m_Instance != null)
                return m_Instance;

            m_Instance = FindObjectOfType<DetectionComponent>();

            return m_Instance;
        }
    }

    public bool isHitBlocked()
    {
        return hitBlocked;
    }

    /// <summary>
    /// Prefab instantiated once as handLaser on Daydream. It needs a LineRenderer and a first child
    /// with a ParticleSystemRenderer.
    /// </summary>
    public GameObject DetectionLaser;

    GameObject handLaser;

    /// <summary>
    /// Ray origin shared with RaySourceTransform. Update moves it between this transform and the
    /// camera, and LookAtTarget and LookAtDirection aim it.
    /// </summary>
    public Transform RayPTf;
    /// <summary>
    /// Set once the Daydream wand has been built. While it is false, Update retries wandSetup as
    /// soon as the scheme becomes Daydream.
    /// </summary>
    bool wandSetupCheck;

    public bool lockWand { get; set; }

    /// <summary>
    /// True only in the frame in which the Daydream click button or the left mouse button is
    /// released while inputs are enabled.
    /// </summary>
    public bool doInteraction { get; private set; }

    public Transform RaySourceTransform { get; private set; }

    /// <summary>
    /// Must hold at least four colours: [0] and [1] for plain hits, [2] and [3] for interactive
    /// objects.
    /// </summary>
    public Color[] colorStates;

    public Animator InterractionAnimation;

    /// <summary>
    /// The button found by the last platform hit. It survives frames in which the ray misses, and
    /// the miss branch then clicks it.
    /// </summary>
    private MenuButtonScript HitedButton;


    /// <summary>
    /// Last point hit by the RaySourceTransform ray; it keeps its old value when that ray misses.
    /// </summary>
    public Vector3 SourceRayPosition { get; private set; }

    void Awake()
    {
        // Setting the instance here spares Instance a scene search; if several components exist,
        // the last one to wake wins.
        m_Instance = this;
    }

    

    // Use this for initialization
    void Start()
    {
        minSpawnerTime = 1;

        // Turns off vertical sync, so frame pacing is no longer tied to the display refresh.
        QualitySettings.vSyncCount = 0;
        // From here on, RaySourceTransform and RayPTf are the same object, so LookAt and reset
        // calls move the ray source.
        RaySourceTransform = RayPTf;

        // The scheme must be known before wandSetup reads it.
        PlatformDetector.Instance.CheckCurrentPlatform();
        CameraTransform = Camera.main.GetComponent<Transform>();

        ResetRotationRaySource();

        wandSetup();
        canControlWand = true;
       
    }

    /// <summary>
    /// On Daydream, instantiates the laser, hides its hit effect and shows the idle particles. It
    /// detaches the wand while keeping its world pose, so Update and LateUpdate can place it
    /// directly, and shows the wand mesh. On other schemes, it hides the idle effect and the mesh
    /// and leaves wandSetupCheck false, so a later switch to Daydream still builds the wand.
    /// </summary>
    void wandSetup()
    {
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {
            handLaser = Instantiate(DetectionLaser);
            hitEffect = handLaser.transform.GetChild(0).GetComponent<ParticleSystemRenderer>();
            hitEffect.gameObject.SetActive(false);

            idleEffect.gameObject.SetActive(true);
            wandObject.transform.SetParent(null, true);
            wandObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            wandSetupCheck = true;
        }
        else
        {
            //try safeguards
            idleEffect.gameObject.SetActive(false);
            wandObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        }
    }

    //LATE START FUCNTIONS
    IEnumerator LoadStartAnim()
    {
        //wait a bit before loading
        yield return new WaitForSeconds(0.5f);

        // Called after a half-second wait so the fade starts once the scene has settled.
        PlayStartFadeAnimation();
    }

    public string DebugWandPos()
    {
        return "World Pos: " + wandAnchorPoint.localPosition.ToString() + "/nLocal: " + wandAnchorPoint.position.ToString();
    }

    public Transform platformSourceTransform { get; private set; }
    // Update is called once per frame
    void Update()
    {
        // Checked every frame so the control scheme can change at runtime.
        PlatformDetector.Instance.CheckCurrentPlatform();
        EOControlScheme currScheme = PlatformDetector.Instance.currentControlScheme;

        // Building the wand ends this frame early. handLaser does not exist before this, and the
        // Daydream code below dereferences it.
        if (!wandSetupCheck && currScheme == EOControlScheme.DAYDREAM)
        {
            wandSetup();
            return;
        }

        ///WAND CONTROLLS
        if (currScheme == EOControlScheme.DAYDREAM && canControlWand)
        {
            // The wand is posed only while the controller is connected, using the right or left
            // anchor from the user's handedness. Otherwise it keeps its last pose.
            if(GvrController.State == GvrConnectionState.Connected && GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Right)
            {
                wandObject.transform.rotation = GvrController.Orientation;
                wandObject.transform.position = wandAnchorPoint.position;
            }
            else if (GvrController.State == GvrConnectionState.Connected && GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Left)
            {
                wandObject.transform.rotation = GvrController.Orientation;
                wandObject.transform.position = wandAnchorPointLEFT.position;
            }
            
        }
        
        
        doInteraction = false;
        if (currScheme == EOControlScheme.DAYDREAM)
        {
            handLaser.GetComponent<LineRenderer>().sortingLayerName = "Default";
            handLaser.GetComponent<LineRenderer>().sortingOrder = 3;

            // On Daydream, rays come from this component's own transform, which the wand code
            // positions.
            platformSourceTransform = transform;
            minSpawnerTime = 0.5f;
            // Moves RayPTf back under this transform at zero local offset, only on the frame the
            // scheme changes.
            if (rayPtfPosCamPlaced == true)
            {
                RayPTf.transform.parent = platformSourceTransform;
                RayPTf.transform.localPosition = Vector3.zero;
                rayPtfPosCamPlaced = false;
            }

            //Getting the doInteraction to true if reticle is hovering a button and trigger is pressed
            if (GvrController.ClickButtonUp && InputsManager.InputsEnabled)
            {
                doInteraction = true;
            }
            else
            {
                doInteraction = false;
            }



        }
        else
        {
            // On other schemes, the head camera is the ray source, and RayPTf is moved under it
            // once.
            platformSourceTransform = CameraTransform;
            minSpawnerTime = 1;

            if (rayPtfPosCamPlaced == false)
            {
                RayPTf.transform.parent = platformSourceTransform;
                RayPTf.transform.localPosition = Vector3.zero;
                rayPtfPosCamPlaced = true;
            }
            //Getting the doInteraction to true if reticle is hovering a button and trigger is pressed
            if (Input.GetMouseButtonUp(0) && InputsManager.InputsEnabled)
            {
                doInteraction = true;
            }
            else
            {
                doInteraction = false;
            }
        }


        //LASER WAND
        //DEBUG CLICK FOR DAYDREAM
        if (currScheme == EOControlScheme.DAYDREAM && canControlWand)
        {
            // While touching or holding a mouse button, the laser turns on; letting go turns it
            // off and restores the idle effect.
            if (GvrController.IsTouching || Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                if (!laserOn)
                {
                    // The AudioSource on this object plays once per press, because laserOn stays
                    // set until release.
                    GetComponent<AudioSource>().Play();
                    laserOn = true;
                }
                if (idleEffect.gameObject.activeInHierarchy)
                {
                    idleEffect.gameObject.SetActive(false);
                    onEffect.gameObject.SetActive(true);
                }
                if (canThrowLaser && InputsManager.InputsEnabled)
                {
                    handLaser.GetComponent<LineRenderer>().enabled = true;
                    // Scrolls the laser texture: the offset is −Time.time × 0.1, so at 20 seconds
                    // the x offset is −2.
                    handLaser.GetComponent<LineRenderer>().material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 0.1F, 0));
                    handLaser.GetComponent<LineRenderer>().SetPosition(0, transform.position);

                    // hitBlocked and Hit come from the previous frame's casts, because this
                    // frame's rays are cast below.
                    if (hitBlocked)
                    {
                        handLaser.GetComponent<LineRenderer>().SetPosition(1, Hit.point);
                        hitEffect.gameObject.SetActive(true);
                        // Pulls the effect 0.05 units toward the camera so it is not buried in the
                        // hit surface.
                        hitEffect.transform.position = Hit.point - CameraTransform.forward * 0.05f;

                        if(isInteractiveObjectHited)
                        {
                            handLaser.GetComponent<LineRenderer>().SetColors(colorStates[2], colorStates[3]);
                            hitEffect.transform.localScale = new Vector3(2, 2, 2);
                        }
                        else
                        {
                            handLaser.GetComponent<LineRenderer>().SetColors(colorStates[0], colorStates[1]);
                            hitEffect.transform.localScale = new Vector3(7, 7, 7);
                        }
                    }
                    else
                    {
                        // With no hit, the line runs the full DetectionMaxRange along this
                        // transform's forward.
                        handLaser.GetComponent<LineRenderer>().SetPosition(1, transform.position + transform.forward * DetectionMaxRange);
                        hitEffect.gameObject.SetActive(false);
                    }
                    
                }
                else
                {
                    handLaser.GetComponent<LineRenderer>().enabled = false;
                    hitEffect.gameObject.SetActive(false);
                }
            }
            else
            {
                handLaser.GetComponent<LineRenderer>().enabled = false;
                laserOn = false;
                if (!idleEffect.gameObject.activeInHierarchy)
                {
                    idleEffect.gameObject.SetActive(true);
                    onEffect.gameObject.SetActive(false);
                    hitEffect.gameObject.SetActive(false);
                }
            }
        }

        //RAY FROM CAMERA FOR RAY
        //building the physical ray
        if (Physics.Raycast(RaySourceTransform.position, RaySourceTransform.forward, out Hit, DetectionMaxRange, ~IgnoredLayers))
        {
            SourceRayPosition = Hit.point;
        }

        //reticle generation
        if (Physics.Raycast(platformSourceTransform.position, platformSourceTransform.forward, out Hit, DetectionMaxRange, ~IgnoredLayers))
        {
            //Using the Reticle main script to access the cursor and use the SetPosition function
            if (Camera.main.GetComponent<Reticle>())
            {
                if (currScheme == EOControlScheme.NONE)
                {
                    Camera.main.GetComponent<Reticle>().Show();
                    Camera.main.GetComponent<Reticle>().SetPosition(Hit);
                }
                else
                {
                    Camera.main.GetComponent<Reticle>().Hide();
                }
            }
        }

        //Normal Raycast
        //continuing the detection performed in the main camera
        bool platformRayHandled = false;
        // Objects and buttons react only while the laser is on, or always under the NONE scheme.
        if (laserOn || PlatformDetector.Instance.currentControlScheme == EOControlScheme.NONE)
        {
            if (Physics.Raycast(platformSourceTransform.position, platformSourceTransform.forward, out Hit, DetectionMaxRange, ~IgnoredLayers))
            {
                Debug.DrawLine(platformSourceTransform.position, Hit.point, Color.blue);
                //Let GetComponent know if we are hitting an interactable object (in this case teleporters)
                InteractiveObject HitedObject = Hit.collider.GetComponent<InteractiveObject>();
                hitBlocked = true;

                // Under the NONE scheme, gaze counts as a laser that is always on.
                bool localLaserOn = laserOn;
                if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.NONE)
                {
                    localLaserOn = true;
                }

                if (HitedObject != null && localLaserOn && InputsManager.InputsEnabled)
                {
                    isInteractiveObjectHited = true;

                    // The bar is moved only while it is visible, which SetFillBarActive controls.
                    if (FillBar != null && FillBarGO.activeInHierarchy)
                    {
                        TeleportPointScript teleporterGO = (HitedObject as TeleportPointScript);
                        MovableBlockScript movableBlockGO = (HitedObject as MovableBlockScript);
                        if (teleporterGO != null)
                        {
                            // For a teleporter, the bar sits one unit above the collider's pivot
                            // and turns to face the camera.
                            FillBarGO.transform.position = Hit.collider.transform.position + Vector3.up;
                            FillBarGO.transform.LookAt(CameraTransform.position);
                        }
                        else if (movableBlockGO != null)
                        {
                            Bounds bounds = movableBlockGO.CollisionCollider.bounds;
                            Vector3 aabb_min = bounds.min;
                            Vector3 aabb_max = bounds.max;
                            Vector3 aabb_center = bounds.center;

                            // Index i of directions and of boundsPositions refers to the same
                            // face: each bounds position is the centre of the box face that points
                            // along that axis.
                            Vector3[] directions =
                            {
                                Vector3.right,
                                Vector3.left,
                                Vector3.up,
                                Vector3.down,
                                Vector3.forward,
                                Vector3.back
                            };

                            Vector3[] boundsPositions =
                            {
                                new Vector3(aabb_max.x, aabb_center.y, aabb_center.z),
                                new Vector3(aabb_min.x, aabb_center.y, aabb_center.z),
                                new Vector3(aabb_center.x, aabb_max.y, aabb_center.z),
                                new Vector3(aabb_center.x, aabb_min.y, aabb_center.z),
                                new Vector3(aabb_center.x, aabb_center.y, aabb_max.z),
                                new Vector3(aabb_center.x, aabb_center.y, aabb_min.z),
                            };

                            int positionIndex = 0;

                            if (UseHitedFaceToPosionateLoadingBar)
                            {
                                // Takes the last direction whose dot product with the hit normal
                                // is at least 0.9. For example, a normal of (0,1,0) picks index 2
                                // (the top face). If nothing matches, the index stays 0.
                                for (int i = 0; i < directions.Length; i++)
                                {
                                    if (Vector3.Dot(directions[i], Hit.normal) >= 0.9f)
                                    {
                                        positionIndex = i;
                                    }
                                }
                            }
                            else
                            {
                                float dotMax = Mathf.NegativeInfinity;
                                RaycastHit checkHit;
                                float maxDistanceToPoint = Mathf.Infinity;
                                // Probes a point 0.1 units outside each face centre. A face is
                                // taken when no collider blocks the probe, its direction aligns
                                // with the hit normal at least as well as the best so far, and it
                                // is closer than the best so far. If no face qualifies, the index
                                // stays 0.
                                for (int i = 0; i < directions.Length; i++)
                                {
                                    Vector3 dir = boundsPositions[i] + directions[i] * 0.1f - transform.position;
                                    bool checkObjects = Physics.Raycast(transform.position, dir.normalized, out checkHit, dir.magnitude, ~IgnoredLayers);
                                    if (Vector3.Dot(dir.normalized, Hit.normal) >= dotMax &&
                                       Vector3.Distance(transform.position, boundsPositions[i]) < maxDistanceToPoint && !checkObjects)
                                    {
                                        maxDistanceToPoint = Vector3.Distance(transform.position, (boundsPositions[i] + directions[i] * 0.1f));
                                        dotMax = Vector3.Dot(dir.normalized, Hit.normal);
                                        positionIndex = i;
                                    }
                                }
                            }

                            // Puts the bar 0.05 units outside the chosen face, facing outward
                            // along that face's direction.
                            FillBarGO.transform.position = boundsPositions[positionIndex] + directions[positionIndex] * 0.05f;
                            FillBarGO.transform.rotation = Quaternion.LookRotation(directions[positionIndex]);
                        }
                        else
                        {
                            // For any other object, the bar sits 0.5 units back from the hit point
                            // along this transform's forward and is aligned with the camera's
                            // view.
                            FillBarGO.transform.position = Hit.point - transform.forward * 0.5f;
                            FillBarGO.transform.rotation = Quaternion.LookRotation(CameraTransform.forward);
                        }

                        FillBarGO.transform.localScale = Vector3.one * Mathf.Max(Hit.distance, LoadingBarMinScale) * LoadingBarScale;
                    }

                    //check if there is an object being interactive
                    //if not being nothing then proceed with the object in view
                    if (LastInteractiveObject == null || !LastInteractiveObject.IsInView)
                    {
                        //First set an object in view
                        float dist = Vector3.Distance(RaySourceTransform.position, HitedObject.transform.position);
                        if (dist <= MaxDistanceToInteractWithTeleporter)
                        {
                            LastInteractiveObject = HitedObject;
                            LastInteractiveObject.ObjectInView(Hit.point);
                        }
                    }
                    else
                    {
                        //The object in reticle is the same as the last one
                        if (HitedObject == LastInteractiveObject)
                        {
                            if (Vector3.Distance(RaySourceTransform.position, HitedObject.transform.position) >= MaxDistanceToInteractWithTeleporter)
                            {
                                //turn off the object in reticle
                                ClearLastInteractiveObject();
                            }
                            else
                            {
                                //checking if it is on view because it can be set off by
                                //lost raycast
                                //or jumping to the next object in the reticle
                                if (!LastInteractiveObject.IsInView)
                                {
                                    LastInteractiveObject = HitedObject;
                                    LastInteractiveObject.ObjectInView(Hit.point);
                                }
                                LastInteractiveObject.UpdateHitPosition(Hit.point);
                            }
                        }
                        else
                        {
                            // A different object was hit: the old one is told it is out of view
                            // before the new one takes its place.
                            LastInteractiveObject.ObjectOutOfView();
                            LastInteractiveObject = HitedObject;
                            LastInteractiveObject.ObjectInView(Hit.point);
                        }
                    }


                }
                else
                {
                    //is this is because the raycast is not reaching any object
                    //so we destroy the ui that is being displayed (if any)
                    if (!laserOn || (LastInteractiveObject != null && !LastInteractiveObject.isFastPossessed))
                    {
                        //first check the case of the trigger being pressed
                        //this can mean the player is trying to deactivate the teleporter
                        ClearLastInteractiveObject();
                    }
                    isInteractiveObjectHited = false;
                }
            
                //UI Detection for scripts implementing "MenuButtonScript"
                UIDetection(Hit);
                platformRayHandled = true;
            }
        }

        // The platform ray missed, or it was not cast because the laser is off on Daydream.
        if (!platformRayHandled)
        {
            hitBlocked = false;
            // A pending button is clicked on a miss unless it carries an ArtifactMenuContainer.
            // Only the clicked button is cleared, so such a container button stays pending.
            if (HitedButton != null)
            {
                ArtifactMenuContainer painting = HitedButton.GetComponent<ArtifactMenuContainer>();
                if(painting == null)
                {
                    HitedButton.OnButtonClicked();
                    HitedButton = null;
                }
                
            }
            Debug.DrawLine(platformSourceTransform.position, transform.forward * DetectionMaxRange, Color.red);

            if (!laserOn || (LastInteractiveObject != null && !LastInteractiveObject.isFastPossessed))
            {
                //first check the case of the trigger being pressed
                //this can mean the player is trying to deactivate the teleporter
                ClearLastInteractiveObject();
            }
            

            //Using the Reticle main script to access the cursor and use the SetPosition function
            if (Camera.main.GetComponent<Reticle>())
            {
                if (currScheme == EOControlScheme.NONE)
                {
                    Camera.main.GetComponent<Reticle>().Show();
                    Camera.main.GetComponent<Reticle>().SetPosition();
                }
                else
                {
                    Camera.main.GetComponent<Reticle>().Hide();
                }
            }

            if (ButtonInView != null)
            { 
                ButtonInView.OnOverEnd();
                ButtonInView = null;
            }
        }

        ///////CHECK IF CAMERA HAS HIT ANYTHING IN CASE THE CONTROLLER IS DISABLED PROBLEMS
        // The camera ray keeps its own hit, so the laser drawn next frame still ends where the
        // platform ray hit, not where the head looks.
        RaycastHit cameraHit;
        if (Physics.Raycast(CameraTransform.position, CameraTransform.forward, out cameraHit, DetectionMaxRange, ~cameraIgnoredLayers))
        {
            Debug.DrawLine(CameraTransform.position, cameraHit.point, Color.magenta);
            InteractiveObject HitedObject = cameraHit.collider.GetComponent<InteractiveObject>();

            if (HitedObject != null)
            {
                isInteractiveObjectHited = true;

                //check if there is an object being interactive
                //if not being nothing then proceed with the object in view
                if (LastInteractiveObject == null || !LastInteractiveObject.IsInView)
                {
                    //First set an object in view
                    float dist = Vector3.Distance(CameraTransform.position, HitedObject.transform.position);
                    if (dist <= MaxDistanceToInteractWithTeleporter)
                    {
                        LastInteractiveObject = HitedObject;
                        LastInteractiveObject.ObjectInView(cameraHit.point);
                    }
                }
                else
                {
                    //The object in reticle is the same as the last one
                    if (HitedObject == LastInteractiveObject)
                    {
                        if (Vector3.Distance(CameraTransform.position, HitedObject.transform.position) >= MaxDistanceToInteractWithTeleporter)
                        {
                            //turn off the object in reticle
                            ClearLastInteractiveObject();
                        }
                        else
                        {
                            //checking if it is on view because it can be set off by
                            //lost raycast
                            //or jumping to the next object in the reticle
                            if (!LastInteractiveObject.IsInView)
                            {
                                LastInteractiveObject = HitedObject;
                                LastInteractiveObject.ObjectInView(cameraHit.point);
                            }
                            LastInteractiveObject.UpdateHitPosition(cameraHit.point);
                        }
                    }
                    else
                    {
                        LastInteractiveObject.ObjectOutOfView();
                        LastInteractiveObject = HitedObject;
                        LastInteractiveObject.ObjectInView(cameraHit.point);
                    }
                }
            }
        }

        // With inputs disabled, the held object is released and any click this frame is dropped.
        if (InputsManager.InputsEnabled == false)
        {
            ClearLastInteractiveObject();
            doInteraction = false;
            return;
        }

        // A release click triggers the held object's touch interaction at most once per frame.
        if (LastInteractiveObject != null && doInteraction && InputsManager.InputsEnabled)
        {
            LastInteractiveObject.TouchInteraction();
            doInteraction = false;
        }
    }

    /// <summary>
    /// Repeats the wand pose after all Update calls, so the wand follows anchors that moved during
    /// this frame.
    /// </summary>
    void LateUpdate()
    {
        EOControlScheme currScheme = PlatformDetector.Instance.currentControlScheme;

        if (currScheme == EOControlScheme.DAYDREAM && canControlWand)
        {

            if (GvrController.State == GvrConnectionState.Connected && GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Right)
            {

                wandObject.transform.rotation = GvrController.Orientation;
                wandObject.transform.position = wandAnchorPoint.position;
            }
            else if (GvrController.State == GvrConnectionState.Connected && GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Left)
            {
                wandObject.transform.rotation = GvrController.Orientation;
                wandObject.transform.position = wandAnchorPointLEFT.position;
            }

        }
    }

    /// <summary>
    /// Acts only on Daydream. true shows the wand, the idle effect and the laser line; false hides
    /// all three. The on-effect and the hit effect are switched off either way.
    /// </summary>
    public void HideWandEvent(bool value)
    {
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {
            canControlWand = value;
            wandObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = value;
            idleEffect.gameObject.SetActive(value);
            onEffect.gameObject.SetActive(false);

            handLaser.GetComponent<LineRenderer>().enabled = value;
            hitEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike HideWandEvent, this has no scheme check and leaves the laser line as it is.
    /// </summary>
    public void DesactivateWand()
    {
        canControlWand = false;
        wandObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        idleEffect.gameObject.SetActive(false);
        onEffect.gameObject.SetActive(false);
    }

    public void HideTheDamnLaser()
    {
        canThrowLaser = false;
        handLaser.GetComponent<LineRenderer>().enabled = false;
    }

    /// <summary>
    /// Plays the fade at AnimSpeed, releases the held object, hides the laser on Daydream and
    /// disables inputs. While inputs stay disabled, Update keeps releasing objects and ignoring
    /// clicks.
    /// </summary>
    public void OnTeleport(float AnimSpeed = 1)
    {
        //Setting the speed of the animation
        FadingEffect["FadingEffect"].speed = AnimSpeed;

        //Playing the animation from the godmode camera
        FadingEffect.Play("FadingEffect");
        ClearLastInteractiveObject();


        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {
            handLaser.GetComponent<LineRenderer>().enabled = false;
            hitEffect.gameObject.SetActive(false);
        }

        InputsManager.SetInputsEnabled(false);
    }

    public void StopFadingAnimation()
    {
        FadingEffect.Stop();
    }

    public void PlayStartFadeAnimation()
    {
        //Playing the animation from the godmode camera
        FadingEffect.Play("StartFadingEffect");
    }

    public void PlayEndFadeAnimation()
    {
        //Playing the animation from the godmode camera
        FadingEffect.Play("EndFadingEffect");
    }

    public void PlayEndFadeAnimationWhite()
    {
        //Playing the animation from the godmode camera
        FadingEffect.Play("EndFadingEffectWhite");
    }

    public void PlayFadeInOutAnimation()
    {
        //Playing the animation from the godmode camera
        FadingEffect.Play("FadingEffect");
    }

    /// <summary>
    /// Restarts the animator only when the bar goes from hidden to shown. Its speed is 1/AnimSpeed,
    /// so with AnimSpeed 2 a one-second clip lasts two seconds.
    /// </summary>
    public void SetFillBarActive(bool IsActive, float AnimSpeed)
    {
        if (FillBarGO.activeInHierarchy == false && IsActive == true)
        {
            //set animation speed
            InterractionAnimation.speed = 1/AnimSpeed;
            InterractionAnimation.enabled = true;
            InterractionAnimation.Play(0);
        }
        else if (FillBarGO.activeInHierarchy == true && IsActive == false)
        {
            InterractionAnimation.enabled = false;
        }

        FillBarGO.SetActive(IsActive);
    }

    public bool IsFillBarActive()
    {
       return FillBarGO.activeInHierarchy;
    }

    /// <summary>
    /// Looks for MenuButtonScript on the hit collider, then on its grandparent. The grandparent
    /// lookup runs only when both the parent and the grandparent exist.
    /// </summary>
    void UIDetection(RaycastHit CurrentHit)
    {
        //checking if the Ray has hit a menu button
        HitedButton = CurrentHit.collider.GetComponent<MenuButtonScript>(); 
        if (HitedButton == null && CurrentHit.collider.transform.parent != null && CurrentHit.collider.transform.parent.parent != null)
        {
            HitedButton = CurrentHit.collider.transform.parent.parent.GetComponent<MenuButtonScript>();
        }

        bool localLaserOn = laserOn;
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.NONE)
        {
            localLaserOn = true;
        }

        // While a button is hovered, the counter grows and a change of button ends the old hover
        // before starting the new one. Only the Daydream click release clicks the button here, not
        // the mouse. OnOverUpdate follows the hit point every frame.
        if (HitedButton != null && InputsManager.InputsEnabled && localLaserOn)
        {
            //if cursor is being pointed at the button
            laserClickCounter += Time.deltaTime;

            if (ButtonInView == null)
            {
                //Do something if the button is being observed
                HitedButton.OnOverStart();

                //Let the cursor know that it is on top of a button
                ButtonInView = HitedButton;
            }
            else if (HitedButton != ButtonInView)
            {

                ButtonInView.OnOverEnd();

                //Do something if the button is being observed
                HitedButton.OnOverStart();

                //Let the cursor know that it is on top of a button
                ButtonInView = HitedButton;
            }

            //check if you have pressed the mouse button while the button is being observed
            if (GvrController.ClickButtonUp)
            {
                HitedButton.OnButtonClicked();
            }

            ButtonInView.OnOverUpdate(CurrentHit.point);

        }
        else if (laserOn && !GvrController.IsTouching)//if the laser is on, but we are not hitting anything, force the button
            {
            if (HitedButton != null)
            {
                ArtifactMenuContainer painting = HitedButton.GetComponent<ArtifactMenuContainer>();
                if (painting == null)
                {
                    HitedButton.OnButtonClicked();
                   
                }
            }
        }
        else if (HitedButton == null || !InputsManager.InputsEnabled)
        {
            if (ButtonInView != null)
            {
                ButtonInView.OnOverEnd();
                ButtonInView = null;
            }

            laserClickCounter = 0;
        }
    }

    /// <summary>
    /// Calls ObjectOutOfView, which ends the object's in-view state; it does not make the object
    /// disappear.
    /// </summary>
    void ClearLastInteractiveObject()
    {
        //object out of view NOT OUT OF SIGHT

        if (LastInteractiveObject != null)
        {
            LastInteractiveObject.ObjectOutOfView();
            LastInteractiveObject = null;
        }
    }

    public void LookAtTarget(Transform Target)
    {
        // Aims the ray source at a target; ResetRotationRaySource later zeroes its local rotation
        // so it faces its parent's forward again.
        RayPTf.LookAt(Target);
    }

    public void LookAtDirection(Vector3 Direction)
    {
        RayPTf.rotation = Quaternion.LookRotation(Direction);
    }

    public void ResetRotationRaySource()
    {
        RaySourceTransform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Coroutine. It points the wand straight down, then tweens it by the controller's orientation
    /// in world axes over 0.5 s. Control returns after 0.6 s, just after the tween ends, so Update
    /// does not overwrite the tween.
    /// </summary>
    public IEnumerator ShowWandAnimation()
    {
        wandObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        if (GvrController.State == GvrConnectionState.Connected)
        {
            wandObject.transform.DORotate(GvrController.Orientation.eulerAngles, 0.5f, RotateMode.WorldAxisAdd);
        }
        yield return new WaitForSeconds(0.6f);
        canControlWand = true;
    }
}
