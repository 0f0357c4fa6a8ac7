/*
 * A focus target that teleports the player onto itself. Awake copies this point's speed and
 * smooth-teleport settings into static fields, so the last point to wake sets them. If its Spawner
 * is the start spawner, Start places the player here at once. Starting an interaction is refused
 * while inputs are off or a cutscene event runs; otherwise TeleportCharacter runs. It disables
 * this point's collider and plays a sound, then after 0.3 s moves the character collider here. It
 * then restores the previous point and, optionally, applies a rotation from it. After another 0.3
 * s it re-enables input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Examples;
using DG.Tweening;

public enum ETeleportRotationType { None, Player, Spawner, PlayerAndSpawner, Custom};

public class TeleportPointScript : InteractiveObject {

    public Vector3 PlayerPositionOffset = new Vector3(0f, 1.5f, 0f);
    public float TeleportionSpeed = 5f;
    public bool ForceSpawnerRotation;
    public ETeleportRotationType TeleportRotationType;

    public bool SmoothTeleportEnabled;

    /// <summary>
    /// Static fields shared by all points; each point's Awake overwrites them.
    /// </summary>
    public static float TELEPORT_SPEED;
    public static bool SMOOTH_TELEPORT_ENABLED;

    private Spawner SpawnerScript;

    public override void Awake()
    {
        base.Awake();

        SpawnerScript = GetComponent<Spawner> ();

        TELEPORT_SPEED = TeleportionSpeed;
        SMOOTH_TELEPORT_ENABLED = SmoothTeleportEnabled;

    } 

    public override void Start () {

        base.Start ();
        isFastPossessed = false;

        if(MainCharacterBase.Instance == null)
        {
            return;
        }

        // A start spawner places the player here immediately instead of waiting for focus.
        if (SpawnerScript.startSpawner)
        {

            SpawnerScript.NewIndicatorImage.gameObject.SetActive(false);

            transform.rotation = Quaternion.Euler(0f, 0f, 0f);

            // The occupied point's collider is off so it cannot be targeted; another point's
            // teleport turns it back on.
            GetComponent<Collider>().enabled = false;

            Vector3 landingPosition = transform.position + PlayerPositionOffset;
            MainCharacterBase.Instance.CharacterCollider.transform.position = landingPosition;

            // The character's current parent is taken to be the previous point, so its collider is
            // re-enabled.
            if (MainCharacterBase.Instance.transform.parent != null)
                MainCharacterBase.Instance.transform.parent.GetComponent<Collider>().enabled = true;

            MainCharacterBase.Instance.CharacterCollider.transform.parent = transform;
            MainCharacterBase.Instance.CharacterCollider.transform.rotation = transform.rotation;

            float yRot = DetectionComponent.Instance.transform.localEulerAngles.y;
            // Subtracts DetectionComponent's local yaw, e.g. a yaw of 30° turns the collider −30°
            // about Y, so the combined view faces the point's rotation.
            MainCharacterBase.Instance.CharacterCollider.transform.eulerAngles -= new Vector3(0f, yRot, 0f);

        }

        MinTimeToInterract = DetectionComponent.Instance.minSpawnerTime;
        // A minSpawnerTime of 0 falls back to 0.8 s; the base class's delayed setup replaces this
        // value 2 s after Start.
        if (MinTimeToInterract == 0)
            MinTimeToInterract = 0.8f;
    }

    public void OnEnable()
    {
        // Runs before Start on first enable, so DetectionComponent.Instance must already exist.
        MinTimeToInterract = DetectionComponent.Instance.minSpawnerTime;
        if (MinTimeToInterract == 0)
            MinTimeToInterract = 0.8f;
    }
    
    public void Teleprot()
    {

    }
    public override void OnUpdate () {

        base.OnUpdate ();

        // While in use, the spawner's hover handling runs each frame.
        SpawnerScript.HandleOver ();
    }

    void SetInteractionTime()
    {
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
            MinTimeToInterract = 0.5f;
        else
            MinTimeToInterract = 1f;
    }

    public override void OnInteractionStart () {

        // Returning before base leaves IsInUse false; if focus stays past the threshold, Update
        // retries AutoInteraction every frame until teleporting is allowed.
        if (!InputsManager.InputsEnabled || TeleportPointsManager.isCutsceneEvent)
            return;

        base.OnInteractionStart ();

        DetectionComponent.Instance.OnTeleport(1f);

        StartCoroutine("TeleportCharacter");
    }

    public override void OnInteractionEnd () {

        base.OnInteractionEnd ();
    }

    IEnumerator TeleportCharacter () {

        if(TeleportPointsManager.isCutsceneEvent)
        {
            yield break;
        }

        if (SpawnerScript != null)
        {
            SpawnerScript.NewIndicatorImage.gameObject.SetActive(false);
        }

        // The previous point is read from the character's parent before the collider is reparented
        // here.
        Collider LastTeleportCollider = (MainCharacterBase.Instance.transform.parent != null) ? MainCharacterBase.Instance.transform.parent.GetComponent<Collider>() : null;

        //Synchronize the Collider transform with the platform current position
        MainCharacterBase.Instance.CharacterCollider.transform.parent = transform;
        GetComponent<Collider>().enabled = false;
        if(GameSoundManager.Instance != null)
        {
            GameSoundManager.Instance.PlayTeleportSFX(SpawnerScript.AS, true);
        }
      
        //Spawner Anim to happened bedore the player teleport
        yield return new WaitForSeconds(0.3f);

        SpawnerScript.HandleStandOn();
        SpawnerScript.HandleClick();
        Vector3 lastposition = MainCharacterBase.Instance.transform.position;
        // The landing spot is the point's position plus PlayerPositionOffset, e.g. 1.5 units above
        // it by default.
        Vector3 TeleportLoaction = transform.position + PlayerPositionOffset;

        MainCharacterBase.Instance.CharacterCollider.transform.position = TeleportLoaction;

        // The previous point becomes targetable again, its indicator reappears and its spawner
        // runs its exit handling.
        if (LastTeleportCollider != null)
        {
            LastTeleportCollider.enabled = true;
            if (LastTeleportCollider.GetComponent<VRStandardAssets.Examples.Spawner>())
            {
                LastTeleportCollider.GetComponent<VRStandardAssets.Examples.Spawner>().NewIndicatorImage.gameObject.SetActive(true);
            }
            if (LastTeleportCollider.gameObject.GetComponent<VRStandardAssets.Examples.Spawner>() != null)
            {
                LastTeleportCollider.gameObject.GetComponent<VRStandardAssets.Examples.Spawner>().HandleOut();
            }
        }

        SpawnerScript.HandleStandOn();

        if (ForceSpawnerRotation)
        {
            Quaternion CurPointRotation = Quaternion.identity;
            
            // The rotation is applied only if the previous point has a TeleportPointRotationHolder
            // and GetpointRotation reports success; otherwise the character keeps its rotation.
            bool Success = (LastTeleportCollider != null && LastTeleportCollider.GetComponent<TeleportPointRotationHolder>() != null) ? LastTeleportCollider.GetComponent<TeleportPointRotationHolder>().GetpointRotation (transform, ref CurPointRotation) :  false;

            if (Success)
            {

                MainCharacterBase.Instance.CharacterCollider.transform.rotation = CurPointRotation;
                float yRot = DetectionComponent.Instance.transform.localEulerAngles.y;
                MainCharacterBase.Instance.CharacterCollider.transform.eulerAngles -= new Vector3(0f, yRot, 0f);
            }
        }


        if (LastTeleportCollider != null)
        {
            LastTeleportCollider.enabled = true;
            if (LastTeleportCollider.gameObject.GetComponent<VRStandardAssets.Examples.Spawner>() != null)
            {
                LastTeleportCollider.GetComponent<VRStandardAssets.Examples.Spawner>().HandleOut();
            }
        }

        yield return new WaitForSeconds(0.3f);

        // Re-enables global input and clears IsInUse so a later focus can start a new interaction.
        InputsManager.SetInputsEnabled(true);
        IsInUse = false;

        if (PlatformDetector.Instance.isDemoScene)
        {
            PlatformDetector.Instance.DemoRotateOculusIcon();
        }
    }
}
