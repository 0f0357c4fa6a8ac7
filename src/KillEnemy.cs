/*
 * Makes a hazard kill the player on contact and, when scie is set, destroy BlockKill objects and
 * hit moving platforms. BlockMovement halts the hazard's path mover and sets blocked, which makes
 * every contact handler return early and lets Update start a looping block sound. Leaving contact
 * with the stored blocker resumes movement, after timeToWait seconds if that is positive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class KillEnemy : MonoBehaviour
{
    public bool scie;
    public MovementPathScript mvm;
    public bool blocked = false;
    public bool DestroyWhateverDontFuckingStopMe;
    public GameObject Blocker;
    public AudioClip clipBlock;
    /// <summary>
    /// Seconds to stay stopped after the blocker separates; zero or less resumes at once.
    /// </summary>
    public float timeToWait;

    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject == Blocker)
        {
            ContinueMovementScie();

        }
    }
    private void ContinueMovementScie()
    {
        if (timeToWait > 0)
        {
            StartCoroutine(WaitSomeSec());
            return;
        }
        blocked = false;
        Blocker = null;
        AS.Stop();
        isPlaying = false;
        mvm.CanMove = true;
    }
    /// <summary>
    /// Same reset as the immediate path, only delayed; clearing Blocker means later collision exits
    /// no longer match it.
    /// </summary>
    IEnumerator WaitSomeSec()
    {
        yield return new WaitForSeconds(timeToWait);
        blocked = false;
        Blocker = null;
        AS.Stop();
        isPlaying = false;
        mvm.CanMove = true;

    }
    void OnTriggerEnter(Collider col)
    {
        if (blocked) return;

        // KillPlayer turns inputs off, so the inputs check keeps a second hit from repeating the
        // death.
        if (col.gameObject.tag == "MainCharacter" && InputsManager.InputsEnabled == true)
        {

            GameSoundManager.Instance.PlayDeathSFX();
            GameSoundManager.Instance.StopSoundTrackMusic();

            StartCoroutine(KillPlayer());
        }

        if (col.gameObject.tag == "BlockKill")
        {
            if (scie == true)
            {
                Destroy(col.gameObject);
            }
            else if (gameObject.GetComponent<EnemyBehavior>())
            {
                gameObject.GetComponent<EnemyBehavior>().KillGonGon();
            }
        }

        // The trigger path passes true and the collision path passes false as the second argument.
        if (col.gameObject.tag == "MovingPTF" && scie == true)
        {
            col.gameObject.GetComponent<ExplosingMovingPlatform>().ResetPosition(this, true, DestroyWhateverDontFuckingStopMe);
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (blocked) return;

        if (col.gameObject.tag == "MovingPTF" && scie == true)
        {
            col.gameObject.GetComponent<ExplosingMovingPlatform>().ResetPosition(this, false, DestroyWhateverDontFuckingStopMe);
        }
    }

    public void BlockMovement(GameObject Blocker, Vector3 curPos)
    {
        this.Blocker = Blocker;
        // A zero curPos leaves the blocker where it is.
        if (curPos != Vector3.zero)
        {
            Blocker.transform.position = curPos;
        }

        blocked = true;
        mvm.CanMove = false;

    }
    IEnumerator ReloadScene()
    {
        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public float waitTime = 5f;
    public IEnumerator KillPlayer()
    {
        // Disabling input first keeps the player frozen through the waitTime delay before the
        // game-over menu appears.
        InputsManager.SetInputsEnabled(false);

        yield return new WaitForSeconds(waitTime);

        InGameMenuManager.Instance.ShowGameOverMenu();
    }
    AudioSource AS;
    bool isPlaying;
    /// <summary>
    /// A fully 3D looping source at full volume within 50.5 units, started only from Update.
    /// </summary>
    void Start()
    {
     
        AS = gameObject.AddComponent<AudioSource>();
        AS.clip = clipBlock;
        AS.loop = true;
        AS.spatialBlend = 1;
        AS.volume = 1;
        AS.minDistance = 50.5f;
        AS.playOnAwake = false;
       
    }

    void Update()
    {
        // isPlaying makes Play run once per blocking; the resume code stops the sound and clears
        // the flag.
        if (blocked && !isPlaying && clipBlock != null)
        {
            isPlaying = true;
            AS.Play();
        }
     

    }


}
