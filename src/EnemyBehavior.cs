/*
 * Runs a character, enemy or friendly, that can patrol a spline, sleep, turn round and attack. A
 * non-sleeping enemy starts moving after timeToWait. At each path end OnPathEnd stops it,
 * TimeToWait pauses, and TurnCharacter plays a jump, turns 180 degrees over turnTime and resumes
 * the spline. Walking and turning sounds run as looping coroutines started and stopped by
 * SetWalking. Because deactivation stops coroutines, flags record which step was running, and
 * OnEnable restarts it. Material and mask come from parallel flag lists, and KillGonGon switches
 * to the death state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBehavior : MonoBehaviour
{
    public SWS.splineMove spm;

    public Animator anim;

    public KillEnemy kill;
    // is displayed during walk loop
    public bool lookAround;

    /// <summary>
    /// Sent to the animator as GoGonAnim2, and when at least two masks exist it selects the second
    /// mask in SetGonGonMask.
    /// </summary>
    public bool isType2;

    // allows the character to walk / idle when he reaches the point
    public bool isWalkingCycle;

    public bool isSleeping;

    /// <summary>
    /// Seconds waited before the first move, and again at every path end before the turn starts.
    /// </summary>
    public float timeToWait;
    // time that the character will take to turn to the other way
    public float turnTime;

    public SkinnedMeshRenderer skn;

    // indices of the masks appearing ann given GonGon
    public List<bool> gongonmaskType;

    public List<GameObject> maskGonGon;

    public List<Material> maskGonGonMat;

    // the GameObject parented to the bone with the detection cube
    public GameObject cubeDetection;

    public ParticleSystem psZzz;

    public ParticleSystem deathPS;

    public ParticleSystem enemyDust;

    /// <summary>
    /// Flags parallel to gongonMaterialList; SetGonGonType applies the material of each true flag
    /// in order, so the last true index wins.
    /// </summary>
    public List<bool> gongonType;

    public List<Material> gongonMaterialList;

    public bool isEnemy;

    public List<bool> enemymaskType;

    public List<GameObject> maskEnemy;

    public List<Material> maskEnemyMat;

    public List<bool> enemyType;

    public List<Material> enemyMaterialList;

    private GameObject currentMask = null;



    //Audio P: Musiques
    private AudioSource AS;

    public AudioClip audioClipWalk;

    public AudioClip turnAudioClip;

    public AudioClip attackClip;

    public AudioClip sleepingClip;

    public AudioClip dyingClip;

    /// <summary>
    /// Seconds between footstep one-shots while walking, also used between turn sound one-shots.
    /// </summary>
    public float timeToWaitBeforeNextWalkSound;

    //Audio P: Musiques

    //Allows to play audio WHILE character is walking
    bool firstMoveStarted = false;

    //Audio P: Security vars For walk
    bool isCurrentlyWalking = false;
    //Audio P: Security vars For walk


    //Audio P: Security vars For turn
    bool isCurrentlyTurning = false;
    //Audio P: Security vars For turn


    bool timeToWaitEnded = true;
    /// <summary>
    /// These flags record which patrol step was running, since deactivating the object stops its
    /// coroutines; OnEnable reads them to restart that step.
    /// </summary>
    bool finishedRotating = true;

    //this bool purpose is to play the audio while still being in the coroutine
    bool firstLaunchFinished = false;
    /// <summary>
    /// Set when a wait should begin while the object is inactive, where StartCoroutine can't run;
    /// OnEnable clears it and starts TimeToWait.
    /// </summary>
    bool shouldStartCoroutine = false;
    /// <summary>
    /// t holds the seconds of the current turn already done and survives deactivation, so a
    /// restarted TurnCharacter only rotates what remains; it returns to 0 once the turn ends.
    /// </summary>
    [HideInInspector]
    public float t;
    bool turnCoroutineFinished = true;
    Coroutine walkAudio;
    Coroutine turnAudio;
    // Use this for initialization
    void Start()
    {
            if (this.GetComponent<AudioSource>() == null)
            {
                AS = this.gameObject.AddComponent<AudioSource>();

            }
            else
            {
                AS = this.GetComponent<AudioSource>();
            }
            // Fully 3D sound at full volume within 50 units; a sleeping enemy narrows this to 10
            // below.
            AS.spatialBlend = 1f;
            AS.minDistance = 50f;

            SetGonGonType();
            SetCharacterState(isEnemy, isType2);
            if (!isSleeping)
            {
                psZzz.gameObject.SetActive(false);
            }
            anim.SetBool("Sleeping", isSleeping);
            anim.SetBool("IsWalkingState", isWalkingCycle);

            SetWalking(false);

            spm.callback = OnPathEnd;

            // Awake enemies start patrolling after timeToWait, sleeping enemies loop the sleeping
            // clip from half a second on, and friendly characters do neither.
            if (!isSleeping && isEnemy)
            {
                StartCoroutine(StartMove(timeToWait));
            }
            else if(isSleeping && isEnemy)
            {
                AS.clip = sleepingClip;
                AS.minDistance = 10f;
                AS.loop = true;
                AS.PlayDelayed(0.5f);
            }

            // Set last, so OnEnable, which Unity runs before Start on the first enable, doesn't
            // start a second StartMove.
            firstLaunchFinished = true;
        
    }

    void SetGonGonMask()
    {
        HideMasks();
        if (isEnemy)
        {
            // With two or more masks, type 2 shows the second mask and other characters the first;
            // with no masks, all stay hidden.
            if (isType2 && maskEnemy.Count >= 2)
            {
                maskEnemy[1].SetActive(true);
            }
            else if (maskEnemy.Count > 0)
            {
                maskEnemy[0].SetActive(true);
            }
        }
        else
        {
            if (isType2 && maskGonGon.Count >= 2)
            {
                maskGonGon[1].SetActive(true);
            }
            else if (maskGonGon.Count > 0)
            {
                maskGonGon[0].SetActive(true);
            }
        }
    }

    void SetGonGonType()
    {
        HideMasks();
        // material
        if (isEnemy)
        {
            // aggressive character
            int i = 0;
            // Each true entry overwrites the previous material, e.g. flags [true, false, true] end
            // with material 2 applied.
            foreach (var item in enemyType)
            {
                if (item)
                {
                    skn.material = enemyMaterialList[i];
                }
                i++;
            }

            i = 0;
            foreach (var item in enemymaskType)
            {
                // With several masks, every flagged mask is shown and currentMask is the last one.
                // With a single mask, that mask is shown and takes the material at the flagged
                // index, e.g. flags [false, true] give maskEnemyMat[1].
                if (item && maskEnemy.Count > 1)
                {
                    maskEnemy[i].SetActive(true);
                    currentMask = maskEnemy[i];
                }
                else if (item && maskEnemy.Count == 1)
                {
                    currentMask = maskEnemy[0];
                    maskEnemy[0].SetActive(true);
                    maskEnemy[0].GetComponent<MeshRenderer>().material = maskEnemyMat[i];

                }
                i++;
            }

        }
        else
        {
            // friendly character
            int j = 0;
            foreach (var item2 in gongonType)
            {
                if (item2)
                {
                    skn.material = gongonMaterialList[j];
                }
                j++;
            }

            j = 0;
            foreach (var item2 in gongonmaskType)
            {
                if (item2 && maskGonGon.Count > 1)
                {
                    maskGonGon[j].SetActive(true);
                    currentMask = maskGonGon[j];
                }
                else if (item2 && maskGonGon.Count == 1)
                {
                    maskGonGon[0].SetActive(true);
                    currentMask = maskGonGon[0];
                    maskGonGon[0].GetComponent<MeshRenderer>().material = maskGonGonMat[j];

                }
                j++;
            }

        }
    }
    /// <summary>
    /// Expects currentMask to hold the mask chosen in SetGonGonType, since that mask's Rigidbody is
    /// made non-kinematic so physics takes it over.
    /// </summary>
    public void KillGonGon()
    {
        skn.enabled = false;
        anim.enabled = false;
        AS.Stop();
        // Spatial blend 0 makes the dying clip play as 2D sound, not faded by distance.
        AS.spatialBlend = 0;
        AS.PlayOneShot(dyingClip);

        currentMask.GetComponent<Rigidbody>().isKinematic = false;

        gameObject.GetComponent<CapsuleCollider>().enabled = false;

        cubeDetection.SetActive(false);

        deathPS.gameObject.SetActive(true);
        enemyDust.gameObject.SetActive(false);
        psZzz.gameObject.SetActive(false);

    }
    void HideMasks()
    {
        foreach (GameObject item in maskEnemy)
        {
            item.SetActive(false);
        }

        foreach (GameObject item in maskGonGon)
        {
            item.SetActive(false);
        }
    }

    IEnumerator StartMove(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        spm.StartMove();
        firstMoveStarted = true;
        SetWalking(true);
    }

    void OnEnable()
    {
        // Covers an enemy disabled before its delayed first move began: the move starts at once,
        // and firstLaunchFinished keeps this check out of the first enable.
        if (!isSleeping && isEnemy && !firstMoveStarted && firstLaunchFinished)
        {
            StartCoroutine(StartMove(0));
        }
        if(isWalkingCycle && !isSleeping && isEnemy && !shouldStartCoroutine)
        {
            anim.SetBool("Walking", true);
            anim.Play("WALK");
        }

        SetCharacterState(isEnemy, isType2);
        anim.SetBool("Sleeping", isSleeping);
        anim.SetBool("IsWalkingState", isWalkingCycle);

        // Checked in this order, only one step restarts: a wait flagged while inactive, an
        // interrupted turn, a turn whose rotation finished but whose resume didn't, then an
        // interrupted wait, which waits its full time again.
        if (shouldStartCoroutine)
        {
            shouldStartCoroutine = false;
            StartCoroutine(TimeToWait());
        }
        else if (!finishedRotating)
        {
                StartCoroutine(TurnCharacter(turnTime));
        }
        else if (!turnCoroutineFinished)
        {
            StartCoroutine(FinishTurnCharacter());
        }
        else if (!timeToWaitEnded)
        {
            StartCoroutine(TimeToWait());
        }
    }

    void OnDisable()
    {
    }

    void OnPathEnd()
    {
        // Pauses the spline and the walk sounds, then waits, or leaves the wait to OnEnable when
        // the object is inactive.
        spm.ShouldPause = true;
        SetWalking(false);
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(TimeToWait());
        }
        else
        {
            shouldStartCoroutine = true;
        }
    }

    IEnumerator TimeToWait()
    {
        timeToWaitEnded = false;
        yield return new WaitForSeconds(timeToWait);
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(TurnCharacter(turnTime));
        }
        else
        {
            shouldStartCoroutine = true;
        }
        timeToWaitEnded = true;


    }

    //coroutine calling all the others
    IEnumerator TurnCharacter(float turnTime, float tempT = 0)
    {
        finishedRotating = false;
        turnCoroutineFinished = false;

        isCurrentlyTurning = true;

        turnAudio = StartCoroutine(playAudioTurn());
        anim.SetBool("Jump", true);

        yield return new WaitForSeconds(0.01f);
        // Jump stays true until the animator's next state is Jump, so the bool is cleared only
        // once the transition has begun.
        while (!anim.GetNextAnimatorStateInfo(0).IsName("Jump"))
        {
            yield return null;
        }
        anim.SetBool("Jump", false);

        yield return new WaitForSeconds(0.25f);

        while (t < turnTime)
        {
            t += Time.deltaTime;
            // Turns about Y at 180/turnTime degrees per second, e.g. turnTime 2 gives 90 degrees
            // per second, about half a turn in total.
            transform.rotation *= Quaternion.Euler(0f, ((180f / turnTime) * Time.deltaTime), 0f);
            yield return null;
        }
        t = 0;
        finishedRotating = true;
        yield return new WaitForSeconds(1.5f);

        // Re-registers OnPathEnd and resumes the spline after a 1.5 second pause;
        // FinishTurnCharacter repeats just this part.
        spm.callback = OnPathEnd;

        SetWalking(true);
        spm.Resume();
        turnCoroutineFinished = true;
    }

    //that one is a security if the gameobject is switched OFF during TurnCharacter
    IEnumerator FinishTurnCharacter()
    {
        spm.callback = OnPathEnd;
        SetWalking(true);
        spm.Resume();
        turnCoroutineFinished = true;
        yield return null;
    }

    public void SetWalking(bool isWalking)
    {
        anim.SetBool("Walking", isWalking);

        isCurrentlyWalking = isWalking;
        if (isWalking)
        {
            // Starting a walk stops the turn sound, and stopping one ends the footstep loop; each
            // start replaces the stored walk coroutine handle.
            walkAudio = StartCoroutine(playAudioWalk());

            if (turnAudio != null)
                StopCoroutine(turnAudio);
            isCurrentlyTurning = false;
        }
        else
        {
            if (walkAudio != null)
                StopCoroutine(walkAudio);
        }

    }
    //usefull for gongons animations
    public void Attack(bool attack)
    {

        anim.SetBool("Attacking", attack);
        if (attack == true)
            StartCoroutine(StopAttackingState());
    }

    public void SetCharacterState(bool isEnemy, bool isType2)
    {
        anim.SetBool("IsEnemy", isEnemy);
        anim.SetBool("GoGonAnim2", isType2);
        anim.SetBool("LookAround", lookAround);
    }

    IEnumerator StopAttackingState()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("Attacking", false);
    }

    IEnumerator playAudioWalk()
    {

        // The flag is checked before each wait, and SetWalking(false) also stops this coroutine,
        // so footsteps end with the walk.
        while (isCurrentlyWalking)
        {
            yield return new WaitForSeconds(this.timeToWaitBeforeNextWalkSound);
            AS.PlayOneShot(audioClipWalk);
        }
    }

    IEnumerator playAudioTurn()
    {


        while (isCurrentlyTurning)
        {
            yield return new WaitForSeconds(this.timeToWaitBeforeNextWalkSound);
            AS.PlayOneShot(turnAudioClip);

        }
    }
    //Plays the attack sound per 1 sec and also sets Attacking true
    bool couldPlayAttackSound = true;
    public void OnTriggerEnter(Collider col)
    {
       
        if(col.tag == "MainCharacter")
        {
            // The attack sound plays at most once per second, gated by couldPlayAttackSound, while
            // Attacking is set on every entry and cleared 0.5 seconds later.
            if(couldPlayAttackSound)
            {
                AS.PlayOneShot(attackClip);
                couldPlayAttackSound = false;
                StartCoroutine(PlayAttackSound());
            }
            Attack(true);

         
        }
    }

    IEnumerator PlayAttackSound()
    {
        yield return new WaitForSeconds(1.0f);
        couldPlayAttackSound = true;
    }
}
