/*
 * Tracks how the block's transform moves and turns each frame, and drives a looping sound and dust
 * particle effects from that. Update derives a smoothed speed and a move direction from position
 * deltas, and a rotation change from Euler angle deltas; IsMoving, IsRotating and GetMovementSpeed
 * read those values. Start and stop edges call OnBlockStartMoving and OnBlockStopMoving, which
 * fade the AudioSource volume in or out through coroutines tracked by CoroutineState. UpdateDustFx
 * either switches every dust particle child on or off together, or raycasts from the mesh bounds
 * to find surfaces the block slides along and plays only the children nearest those hit points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records which volume fade is in progress, so PlaySoundEffects can tell whether to restart a
/// fade-in, leave a running one alone, or begin a new one.
/// </summary>
public enum ERunningCoroutine { NONE, MOVING, STOPPING };
/// <summary>
/// Selects which looping clip Start assigns to the added AudioSource.
/// </summary>
public enum EDynamicBlockType { DEFAULT_ROCK, FallingBlock13 };

public class MovableBlockEffectsScript : MonoBehaviour
{
    /// <summary>
    /// Six axis rays whose order pairs with the Lengths array in UpdateDustFx (x, x, y, y, z, z),
    /// so each ray reaches as far as the bounds extent along its own axis.
    /// </summary>
    private Vector3[] Directions = new Vector3[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };

    /// <summary>
    /// Renderer whose bounds give the raycast origin and extents for dust placement; Start disables
    /// it, and the non-static dust path dereferences it, so that path needs a MeshRenderer on this
    /// object.
    /// </summary>
    private MeshRenderer EffectsMeshTemp;

    private AudioSource SoundEffectSource;
    private ERunningCoroutine CoroutineState;

    /// <summary>
    /// These raytrace effect positions are calculated on the perimeter of the block when it's moving.
    /// </summary>
    private List<Vector3> FxPositions;
    /// <summary>
    /// First active child found in Start; its own children are the dust particle systems, addressed
    /// by child index.
    /// </summary>
    private GameObject DustFxHolder;
    private RaycastHit FxHit;
    /// <summary>
    /// Last frame's position and rotation, kept so Update can difference them against the current
    /// transform.
    /// </summary>
    private Vector3 TempPosition;
    private Vector3 TempVelocity;
    private float TempSpeed;
    /// <summary>
    /// Speed smoothed toward the raw per-frame speed; the movement thresholds all test this value,
    /// not the raw one.
    /// </summary>
    private float CurrentSpeed;
    private Vector3 CurrentMoveDirection;
    /// <summary>
    /// Seconds the smoothed speed has stayed above 0.25; it must pass 0.05 before a move start is
    /// reported, so a one-frame jolt does not start the sound.
    /// </summary>
    private float MoveTime;
    /// <summary>
    /// Edge flags for translation and rotation, so the start and stop handlers fire once per
    /// transition rather than every frame.
    /// </summary>
    private bool MovingStarted;
    private bool RotatingStarted;
    private Vector3 TempRotation;
    /// <summary>
    /// Previous minus current Euler angles; any nonzero change counts as rotating.
    /// </summary>
    private Vector3 RotationDelta;

    /// <summary>
    /// When true, all dust children play or stop together; when false, only the children nearest
    /// raycast contacts play.
    /// </summary>
    public bool IsStaticDustEffect;
    /// <summary>
    /// With static dust, false makes Start detach the dust holder so it stays in world place while
    /// the block moves.
    /// </summary>
    public bool IsFollowing;

    public EDynamicBlockType SoundType;

    #region Unity_Methods

    private void Start()
    {
        TempPosition = transform.position;
        TempRotation = transform.eulerAngles;
        TempVelocity = Vector3.zero;
        CurrentMoveDirection = Vector3.zero;
        RotationDelta = Vector3.zero;
        CurrentSpeed = 0f;
        TempSpeed = 0f;
        MoveTime = 0f;
        MovingStarted = false;

        EffectsMeshTemp = GetComponent<MeshRenderer>();
        if (EffectsMeshTemp != null) { EffectsMeshTemp.enabled = false; }

        MovingStarted = false;
        RotatingStarted = false;

        if (transform.childCount > 0)
        {
            // Iterating a Transform walks its direct children; the first active one becomes the
            // dust holder and later children are ignored.
            foreach (Transform dust in transform)
            {
                if (dust.gameObject.activeSelf)
                {
                    DustFxHolder = dust.gameObject;
                    break;
                }
            }

            if ((IsStaticDustEffect) && (!IsFollowing) && (DustFxHolder))
            {
                // Unparenting keeps the holder's world position, so it no longer follows the
                // block.
                DustFxHolder.transform.SetParent(null);
            }

            // Turns looping off on every dust system so none keep emitting at load;
            // already-emitted particles finish on their own.
            DisableAllDustFx(1f);
        }

        if ((Directions == null) || (Directions.Length < 6))
        { 
            Directions = new Vector3[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
        }

        CoroutineState = ERunningCoroutine.NONE;

        // The AudioSource is added at runtime; spatialBlend 0 makes it fully 2D, so the distance
        // and linear rolloff settings do not change its loudness.
        SoundEffectSource = gameObject.AddComponent<AudioSource>();
        SoundEffectSource.spatialBlend = 0f;
        SoundEffectSource.maxDistance = 16f;
        SoundEffectSource.minDistance = 5f;
        SoundEffectSource.rolloffMode = AudioRolloffMode.Linear;
        // The clip comes from the GameSoundManager singleton, which must already exist when Start
        // runs.
        if (SoundType == EDynamicBlockType.DEFAULT_ROCK)
        {
            SoundEffectSource.clip = GameSoundManager.Instance.GamePlaySFX.DefaultRockLoop;
        }
        if (SoundType == EDynamicBlockType.FallingBlock13)
        {
            SoundEffectSource.clip = GameSoundManager.Instance.GamePlaySFX.FallingRock13;
        }
        SoundEffectSource.loop = true;
        SoundEffectSource.priority = 0;
        // Starts silent and disabled; OnMoveCoroutine enables it, and with playOnAwake set,
        // enabling the component starts the looping clip.
        SoundEffectSource.volume = 0f;
        SoundEffectSource.playOnAwake = true;
        SoundEffectSource.enabled = false;
    }

    private void Update()
    {
        // a frame without time (time scale zero) tells no velocity
        if (Time.deltaTime <= 0f)
        {
            return;
        }

        // Euler angles wrap between 0 and 360, so crossing the wrap gives a delta near 360; only a
        // nonzero magnitude matters, so it still counts as rotating.
        RotationDelta = TempRotation - transform.eulerAngles;
        TempRotation = transform.eulerAngles;

        // Example: moving 0.02 units in a 0.016 s frame gives a raw speed of 1.25 units per
        // second.
        TempVelocity = (transform.position - TempPosition) / Time.deltaTime;
        TempPosition = transform.position;

        TempSpeed = TempVelocity.magnitude;
        // The blend factor is deltaTime / 0.08, so at 0.016 s per frame each frame closes 20% of
        // the gap, and a frame of 80 ms or longer jumps straight to the raw speed.
        CurrentSpeed = Mathf.Lerp(CurrentSpeed, TempSpeed, Time.deltaTime / 0.08f);
        
        // Direction is refreshed only above 0.25 raw speed so slow creeping gives no noisy
        // direction; while slowing it keeps the last direction and is zeroed only once smoothed
        // speed reaches 0.001.
        if (TempVelocity.magnitude >= 0.25f)
        {
            CurrentMoveDirection = TempVelocity.normalized;
        }
        else
        {
            if (CurrentSpeed <= 0.001f)
            {
                CurrentMoveDirection = Vector3.zero;
            }
        }

        // Dust is refreshed only while moving or rotating; OnBlockStopMoving makes one more call
        // so the stop frame switches dust off.
        if ((IsMoving()) || (IsRotating()))
        {
            UpdateDustFx();
        }
        
        if (CurrentSpeed > 0.25f)
        {
            MoveTime += Time.deltaTime;
        }
        else
        {
            MoveTime = 0f;
        }

        // Start needs smoothed speed above 0.25 for more than 0.05 s, while stop fires once it
        // falls to 0.15 or below, so speeds between the two change nothing.
        if ((MoveTime > 0.05f) && (GetMovementSpeed() > 0f) && (!MovingStarted))
        {
            MovingStarted = true;
            OnBlockStartMoving();
        }
        else if ((GetMovementSpeed() <= 0f) && (MovingStarted))
        {
            MovingStarted = false;
            OnBlockStopMoving();
        }

        // Rotation has its own flag but the same handlers, so whichever of moving or rotating
        // stops first calls OnBlockStopMoving and fades the sound.
        if ((IsRotating()) && (!RotatingStarted))
        {
            RotatingStarted = true;
            OnBlockStartMoving();
        }
        else if ((!IsRotating()) && (RotatingStarted))
        {
            RotatingStarted = false;
            OnBlockStopMoving();
        }
    }

    #endregion Unity_Methods

    #region Movement_Check

    /// <summary>
    /// True only when the smoothed speed clears the 0.15 dead zone in GetMovementSpeed.
    /// </summary>
    public bool IsMoving()
    {
        return (GetMovementSpeed() > 0f);
    }

    /// <summary>
    /// True for any Euler angle change in the last frame that had nonzero deltaTime.
    /// </summary>
    public bool IsRotating()
    {
        return (RotationDelta.magnitude > 0f);
    }

    /// <summary>
    /// Dead zone on the smoothed speed: 0.1 returns 0, while 0.4 returns 0.4 unchanged.
    /// </summary>
    public float GetMovementSpeed()
    {
        if (CurrentSpeed <= 0.15f)
        {
            return 0f;
        }
        else
        {
            return CurrentSpeed;
        }
    }

    /// <summary>
    /// Zero at rest; otherwise the last unit direction seen above 0.25 raw speed.
    /// </summary>
    public Vector3 GetMoveDirection()
    {
        return CurrentMoveDirection;
    }

    #endregion Movement_Check

    #region Event_Handlers

    private void OnBlockStartMoving()
    {
        PlaySoundEffects();
    }

    private void OnBlockStopMoving()
    {
        UpdateDustFx();
        StopSoundEffects();
    }

    #endregion Event_Handlers

    #region Sound_Methods

    /// <summary>
    /// A running fade-out is cancelled and replaced by a fade-in from the current volume; when idle
    /// a fade-in starts; when already MOVING nothing happens, so fade-ins never stack.
    /// </summary>
    private void PlaySoundEffects()
    {
        if (CoroutineState == ERunningCoroutine.STOPPING)
        {
            StopAllCoroutines();
            StartCoroutine(OnMoveCoroutine());
        }
        else
        {
            if (CoroutineState == ERunningCoroutine.NONE)
            {
                StartCoroutine(OnMoveCoroutine());
            }
        }
    }

    private void StopSoundEffects()
    {     
        // Cancels any fade-in first so only the fade-out writes the volume.
        StopAllCoroutines();
        StartCoroutine(OnStopCoroutine());
    }

    /// <summary>
    /// LerpAlpha starts at the current volume, so a half-faded source needs less time; from silence
    /// alpha climbs by deltaTime and takes about one second to reach the 1.5 target. CoroutineState
    /// stays MOVING afterward, so further start calls are ignored until a stop.
    /// </summary>
    private IEnumerator OnMoveCoroutine()
    {
        // Enabling the source starts playback through playOnAwake.
        if ((!SoundEffectSource.enabled) || (CoroutineState == ERunningCoroutine.NONE))
        {
            SoundEffectSource.enabled = true;
        }
        CoroutineState = ERunningCoroutine.MOVING;

        float CurrentVolume = SoundEffectSource.volume;
        float LerpAlpha = SoundEffectSource.volume;

        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime;

            SoundEffectSource.volume = Mathf.Lerp(CurrentVolume, 1.5f, LerpAlpha);

            yield return null;
        }
    }

    private IEnumerator OnStopCoroutine()
    {
        CoroutineState = ERunningCoroutine.STOPPING;

        StopCoroutine(OnMoveCoroutine());

        float CurrentVolume = SoundEffectSource.volume;
        float LerpAlpha = 0f;
        // Fade speed scales with loudness, clamped to 1..2: volume 0.1 gives 0.7, raised to 1, for
        // a one-second fade; volume 1 gives 7, cut to 2, for a half-second fade.
        float Speed = SoundEffectSource.volume * 7f;
        Speed = Mathf.Clamp(Speed, 1f, 2f);

        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime * Speed;

            SoundEffectSource.volume = Mathf.Lerp(CurrentVolume, 0f, LerpAlpha);

            yield return null;
        }

        // During this 0.15 s wait the state is still STOPPING, so a start call here restarts the
        // fade-in and cancels the disable below.
        yield return new WaitForSeconds(0.15f);

        SoundEffectSource.enabled = false;
        SoundEffectSource.volume = 0f;

        // Returning to NONE lets the next start call begin a fresh fade-in.
        CoroutineState = ERunningCoroutine.NONE;
    }

    #endregion Sound_Methods

    #region Outline_Methods

    private void UpdateOutlineColor(bool IsFocused)
    {
        // Reading .material gives this renderer its own material instance, so the tint affects
        // only this block.
        GetComponent<MeshRenderer>().material.SetColor("_TintColor", IsFocused ? AssetsContainer.Instance.CubeOutlineColors.Focus : AssetsContainer.Instance.CubeOutlineColors.FocusLost);
    }

    #endregion Outline_Methods

    public void UpdateDustFx()
    {
        if (DustFxHolder == null)
        {
            return;
        }

        if (IsStaticDustEffect)
        {
            if ((IsMoving()) || (IsRotating()))
            {
                EnableAllDustFx();
            }
            else
            {
                DisableAllDustFx();
            }
        }
        else
        {
            // Non-static dust stops whenever the block is not translating; rotation alone produces
            // no dust on this path.
            if (!IsMoving())
            {
                if (FxPositions != null)
                {
                    FxPositions = null;
                }
                DisableAllDustFx();
                return;
            }

            // Rays run from the bounds centre along each axis, reaching half the bounds size plus
            // 0.25, so they hit surfaces at the block's faces or up to 0.25 beyond them, skipping
            // the ignored layers.
            FxPositions = new List<Vector3>();
            Vector3 HalfSize = EffectsMeshTemp.bounds.extents;
            float[] Lengths = new float[] { HalfSize.x, HalfSize.x, HalfSize.y, HalfSize.y, HalfSize.z, HalfSize.z };
            float HeightOffset = 0.25f;
            for (int i = 0; i < Directions.Length; i++)
            {
                if (Physics.Raycast(EffectsMeshTemp.bounds.center, Directions[i], out FxHit, Lengths[i] + HeightOffset, ~AssetsContainer.Instance.FxRaycastIgnoredLayers))
                {
                    // Keeps surfaces nearly parallel to the motion: moving along +x over a floor
                    // with normal up gives a dot of 0 and is kept, while a wall ahead with normal
                    // -x gives -1 and is dropped.
                    if (Mathf.Abs(Vector3.Dot(FxHit.normal, GetMoveDirection())) <= 0.05f)
                    {
                        FxPositions.Add(FxHit.point);
                    }
                }
            }

            // Each contact maps to its nearest dust child; duplicate indexes are harmless because
            // only Contains is checked.
            List<int> ActiveChildsIndexes = new List<int>();

            if ((FxPositions != null) && (FxPositions.Count > 0))
            {
                foreach (Vector3 V3 in FxPositions)
                {
                    ActiveChildsIndexes.Add(GetNearestChild(V3));
                }

                // Children near no contact have looping turned off, so their dust dies out.
                for (int i = 0; i < DustFxHolder.transform.childCount; i++)
                {
                    SetDustActive(i, ActiveChildsIndexes.Contains(i));
                }
            }
            else
            {
                DisableAllDustFx();
            }
        }
    }

    /// <summary>
    /// Turning on restarts a stopped system with looping; turning off only clears looping, so the
    /// current cycle finishes instead of cutting off.
    /// </summary>
    private void SetDustActive(int ChildIndex, bool IsActive)
    {
        if (!DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>())
        {
            return;
        }

        if (IsActive)
        {
            if (!DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().isPlaying)
            {
                DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().playbackSpeed = 1f;
                DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().Play(true);

                DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().loop = true;
            }
        }
        else
        {
            if (DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().isPlaying)
            {
                DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().playbackSpeed *= 1f;
                DustFxHolder.transform.GetChild(ChildIndex).GetComponent<ParticleSystem>().loop = false;
            }
        }
    }

    /// <summary>
    /// Linear scan using &lt;=, so on equal distances the later child wins; returns -1 with no
    /// holder or no children.
    /// </summary>
    private int GetNearestChild(Vector3 Position)
    {
        if (DustFxHolder == null)
        {
            return -1;
        }

        float TempDist = Mathf.Infinity;
        int DistIndex = -1;

        for (int i = 0; i < DustFxHolder.transform.childCount; i++)
        {
            if (Vector3.Distance(DustFxHolder.transform.GetChild(i).position, Position) <= TempDist)
            {
                TempDist = Vector3.Distance(DustFxHolder.transform.GetChild(i).position, Position);
                DistIndex = i;
            }
        }

        return DistIndex;
    }

    /// <summary>
    /// Stops dust by clearing looping rather than calling Stop, so emitted particles fade
    /// naturally; PlaybackSpeed sets their simulation speed meanwhile.
    /// </summary>
    private void DisableAllDustFx(float PlaybackSpeed = 1f)
    {
        if (DustFxHolder == null)
        {
            return;
        }

        foreach (Transform child in DustFxHolder.transform)
        {
            if (child.GetComponent<ParticleSystem>())
            {
                child.GetComponent<ParticleSystem>().playbackSpeed = PlaybackSpeed;
                child.GetComponent<ParticleSystem>().loop = false;
            }
        }
    }

    /// <summary>
    /// Only systems not already playing are started, so running ones keep their current emission.
    /// </summary>
    private void EnableAllDustFx()
    {
        if (DustFxHolder == null)
        {
            return;
        }

        foreach (Transform child in DustFxHolder.transform)
        {
            if (child.GetComponent<ParticleSystem>())
            {
                if (!child.GetComponent<ParticleSystem>().isPlaying)
                {
                    child.GetComponent<ParticleSystem>().Play();
                    child.GetComponent<ParticleSystem>().playbackSpeed = 1f;
                    child.GetComponent<ParticleSystem>().loop = true;
                }
            }
        }
    }
}
