/*
 * Handles the play button on the demo menu. Awake hides the logo and buttons and shows the
 * thank-you object when the static finishedDemo flag is set; ShowDemoScene later brings the menu
 * back with inputs locked for two seconds. Interacting locks input, starts the teleport fade and
 * plays the button sound. After WaitTimeToSwitchScene it re-enables input, sets AutoLoadScene's
 * next scene to 2 and loads DemoMapIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class DemoPlayInterractiveButtonScript : InteractiveObject
{
    /// <summary>
    /// Static, so its value carries across scene loads and is read in Awake.
    /// </summary>
    public static bool finishedDemo = false;

    public Animator PlayAnimatorHolder;
	public string IdleAnimationName;
	public string InViewAnimationName;
    public AudioClip ButtonSfx;
    public GameObject ThankYouForPlaying;
    public SpriteRenderer Logo, buttonPlay, buttonPlayHighlight;

    public int DemoMapIndex = 1;
    public float WaitTimeToSwitchScene = 1f;
    public float FadingAnimationSpeed = 0.25f;

    public void Awake()
    {
        if (finishedDemo)
        {
            // Only alpha is zeroed; the sprite's RGB stays as authored.
            Color color = Logo.color;
            color.a = 0;
            Logo.color = color;

            color = buttonPlay.color;
            color.a = 0;
            buttonPlay.color = color;

            color = buttonPlayHighlight.color;
            color.a = 0;
            buttonPlayHighlight.color = color;

            ThankYouForPlaying.SetActive(true);
            // Deactivates the button's parent; ShowDemoScene reactivates it.
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void ShowDemoScene()
    {
        ThankYouForPlaying.SetActive(false);
        InputsManager.SetInputsEnabled(false);
        transform.parent.gameObject.SetActive(true);
        Logo.GetComponent<Animator>().enabled = true;
        FadePlayButton();
        // Cleared so a later Awake shows the menu normally.
        finishedDemo = false;
        StartCoroutine(EnableInputs());
    }

    IEnumerator EnableInputs()
    {
        yield return new WaitForSeconds(2);
        InputsManager.SetInputsEnabled(true);
    }

    public override void OnInteractionStart()
	{
		base.OnInteractionStart();
        InputsManager.SetInputsEnabled(false);
        DetectionComponent.Instance.OnTeleport(FadingAnimationSpeed);
        StartCoroutine(GoToNextLevelSequence());
	}

    IEnumerator GoToNextLevelSequence()
    {
        if (ButtonSfx != null && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().clip = ButtonSfx;
            GetComponent<AudioSource>().PlayOneShot(ButtonSfx);
        }

        DetectionComponent.Instance.PlayEndFadeAnimation();

        yield return new WaitForSeconds(WaitTimeToSwitchScene);

        // Inputs were switched off at interaction start and are restored before the load.
        InputsManager.SetInputsEnabled(true);        
        // Stored in AutoLoadScene's static field, so an AutoLoadScene component can read it after
        // this load.
        AutoLoadScene.SetNextScene(2);
        SceneManager.LoadScene(DemoMapIndex);
    }

    public override void ObjectInView(Vector3 startHitposition)
	{
		base.ObjectInView(startHitposition);
		// A null or empty animation name skips playback.
		if (PlayAnimatorHolder != null && InViewAnimationName != null && InViewAnimationName.Length > 0)
		{
			PlayAnimatorHolder.Play(InViewAnimationName);
		}
	}

    public void FadePlayButton()
    {
        if (PlayAnimatorHolder != null)
        {
            PlayAnimatorHolder.Play("ShowColor");
        }
    }

    public override void OnInteractionEnd()
	{
		base.OnInteractionEnd();
		if (PlayAnimatorHolder != null && IdleAnimationName != null && IdleAnimationName.Length > 0)
		{
			PlayAnimatorHolder.Play(IdleAnimationName);
		}
	}
}
