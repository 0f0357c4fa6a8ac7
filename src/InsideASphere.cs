/*
 * Tracks energy-sphere pickups in static counters shared by all spheres and drives the level's
 * reaction to them. Start resets the counters, copies the assigned portal and animators into
 * static fields, and moves the path follower onto a child effect so the effect, not the sphere,
 * travels the path. Touching a sphere starts that travel and may change the music. Arrival bursts
 * the effect and can start the demo ending, and twelve pickups open the portal and set the laser
 * flag.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InsideASphere : MonoBehaviour
{
    /// <summary>
    /// Shared by every sphere in the scene and kept across scene reloads, which is why Start zeroes
    /// it.
    /// </summary>
    public static int count = 0;
    /// <summary>
    /// Highest music threshold already played (0, 4 or 8), so each music change happens only once.
    /// </summary>
    private static int lastCount;
    private SWS.splineMove spline;
    private bool entered;
    public GameObject portal;
    public Animator animGiant, camAnim;
    /// <summary>
    /// Filled from whichever sphere has these assigned, so every sphere can reach the single portal
    /// and the ending animators.
    /// </summary>
    public static Animator animEnd, camAnimEnd;
    public static GameObject p;
    public ParticleSystem CollectedEnergy, ExplosionEnergy, followEnergy;
    private Animator anim;

    // Just for debugging
    public bool simulateTrigger = false;

    void Start()
    {
        if (count != 0)
        {
            count = 0;
            Debug.Log("Spheres Count Zero");
        }
        if (lastCount != 0)
        {
            lastCount = 0;
            Debug.Log("Spheres last Count Zero");
        }
        if (DetectionComponent.Instance.canThrowLaser)
        {
            DetectionComponent.Instance.canThrowLaser = false;
        }

        if (portal)
        {
            p = portal;
        }
        if (animGiant)
        {
            animEnd = animGiant;
        }
        if (camAnim)
        {
            camAnimEnd = camAnim;
        }


        anim = gameObject.GetComponent<Animator>();
        
        spline = GetComponent<SWS.splineMove>(); ;

        #region Getting Necessary Components and Setting it to false at Start
        // Expects the first child's first three children to hold the collected, explosion and
        // follow effects in that order; any other hierarchy leaves these null and the lines below
        // throw.
        CollectedEnergy = transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
        ExplosionEnergy = transform.GetChild(0).GetChild(1).GetComponent<ParticleSystem>();
        followEnergy = transform.GetChild(0).GetChild(2).GetComponent<ParticleSystem>();

        followEnergy.transform.localPosition = Vector3.zero;
        followEnergy.gameObject.SetActive(false);
        ExplosionEnergy.gameObject.SetActive(false);

        // Clones the path mover onto the follow effect with the same speed and path, then disables
        // the original so only the effect moves and spline now refers to the copy.
        SWS.splineMove copySpline = followEnergy.gameObject.AddComponent<SWS.splineMove>();
        copySpline.speed = spline.speed;
        copySpline.pathContainer = spline.pathContainer;
        spline.enabled = false;
        spline = copySpline;

        spline.callback += OnEndReached;

        #endregion

        // Simulate calling OnTriggerEnter to test without having to play the level
        if (simulateTrigger == true)
        {
            SimulateTriggerEnter();
        }
    }
    void OnEndReached()
    {
        ExplosionEnergy.transform.position = followEnergy.transform.position;
        ExplosionEnergy.gameObject.SetActive(true);
        followEnergy.gameObject.SetActive(false);

       
        // Only demo scenes count here, so in them a player-collected sphere adds two to count: one
        // on touch and one on arrival.
        if (SceneManager.GetActiveScene().name.ToLower().Contains("demo"))
        {
            count++;
        }

        // The first sphere that arrives while count is 11 or more raises the hand and starts the
        // ending coroutine.
        if (count >= 11)
        {
            if (SceneManager.GetActiveScene().name.ToLower().Contains("demo") && !animEnd.GetBool("HandUp"))
            {
                animEnd.SetBool("HandUp", true);
                StartCoroutine(waitSec());
            }
        }

    }
    /// <summary>
    /// Timed ending: after 1.35 s the hand-up clip replaces the current music, 3 s later the camera
    /// animator starts, and 3 s after that the last song plays and the scene pieces are swapped.
    /// </summary>
    IEnumerator waitSec()
    {
        yield return new WaitForSeconds(1.35f);
        AudioController.instance.audioSrc.Stop();
        AudioController.instance.PlayAudioSrc(AudioController.instance.HandUp, true);
        yield return new WaitForSeconds(3f);
        camAnimEnd.enabled = true;
        yield return new WaitForSeconds(3f);

        AudioController.instance.PlayAudioSrc(AudioController.instance.LastSong, false);
        
        GameObject.Find("Map15").SetActive(false);

        GameObject.Find("Gnagen").transform.GetChild(0).localPosition = new Vector3(3.350076f, 6.718514f, -11.44761f);
        GameObject.Find("Gnagen").transform.GetChild(1).gameObject.SetActive(true);
    }
    void Update()
    {
        // Runs every frame on every sphere; setting the laser flag makes the portal opening happen
        // once.
        if (count >= 12 && DetectionComponent.Instance.canThrowLaser == false)
        {
            p.SetActive(true);
            Debug.Log("Finished !");
            DetectionComponent.Instance.canThrowLaser = true;
            Debug.Log(DetectionComponent.Instance.canThrowLaser);
        }
    }


    public void ShowFollowEnergy()
    {
        ExplosionEnergy.gameObject.SetActive(true);
        followEnergy.gameObject.SetActive(true);
    }
    /// <summary>
    /// The entered flag limits each sphere to one pickup; any collider starts the animation and the
    /// path, but only the main character raises count.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (entered) return;

        GameSoundManager.Instance.PlayCollectSFX();

        anim.SetBool("entered", true);
        entered = true;
        spline.StartMove();
        

        if (col.gameObject.tag == "MainCharacter")
        {
            count++;
            Debug.Log("Count is : " + count);
        }
        // Example: the fifth pickup makes count 5 with lastCount 0, so the first transition plays
        // and lastCount becomes 4; the ninth then fails this test and takes the second branch.
        if (count > 4 && lastCount < 4)
        {
            lastCount = 4;
            AudioController.instance.PlayAudioSrc(AudioController.instance.transitionOne, true);
            AudioController.instance.PlayAudioSrc(AudioController.instance.secondClip, false);

        }
        else if (count > 8 && lastCount < 8)
        {
            lastCount = 8;
            AudioController.instance.PlayAudioSrc(AudioController.instance.transitionTwo, true);
            AudioController.instance.PlayAudioSrc(AudioController.instance.thirdClip, false);
        }

        if (count >= 12)
        {
            p.SetActive(true);
            DetectionComponent.Instance.canThrowLaser = true;
            Debug.Log(DetectionComponent.Instance.canThrowLaser);



        }
    }


    /// <summary>
    /// Call this method to simulate triggering the first object, to test specific behavior without having to
    /// enter the trigger.
    /// </summary>
    private void SimulateTriggerEnter()
    {
        GameSoundManager.Instance.PlayCollectSFX();
        anim.SetBool("entered", true);
        entered = true;
        spline.StartMove(); 
    }
}
