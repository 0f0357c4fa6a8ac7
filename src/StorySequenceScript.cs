using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An object to be used across the scene which responsible of running the story sequence (images and text)
/// </summary>
public class StorySequenceScript : MonoBehaviour 
{

	/// <summary>
	/// A first and initial waiting time before the story animation starts
	/// </summary>
	public float InitialWaitTime = 1.0f;

	/// <summary>
	/// The colored sprites to use on this story sequence. 
	/// </summary>
	public Sprite[] ColoredSpritesList = new Sprite[3];

	/// <summary>
	/// The grey scale sprites to use on this story sequence. 
	/// </summary>
	public Sprite[] GrayscaleSpritesList = new Sprite[3];

	/// <summary>
	/// The colored story sprite renderer referenece.
	/// </summary>
	public SpriteRenderer ColoredStorySpriteRenderer;

	/// <summary>
	/// The gray scale story sprite renderer referenece.
	/// </summary>
	public SpriteRenderer GrayscaleStorySpriteRenderer;

	/// <summary>
	/// A list of all text to be used on each sequence.
	/// </summary>
	public string[] TextListPart1 =
	{
		"Listen. Do you hear the rhythm? Once it was strong, guiding the beat of our people's hearts. Once it was loud, filling our children with joy,",
		"Long ago, the Music Giants wandered freely, keeping the beat alive. The land of Ota echoed to the sound of their footsteps, and the the people of Nchi knew only peace, joy and harmony. Then came the Matata,",
		"But we are not without hope! For the old men sing of one who will unlock the mysteries of the Matata,"
	};

	/// <summary>
	/// A list of all text to be used on each sequence.
	/// </summary>
	public string[] TextListPart2 =
	{
		"bringing strength to our warriors. Once it was all around us, but now we must seek it out with drumbeats and dancing. This was not always the way of the world...",
		"the interrupters, the stealers of sound. They stole Chúkwú away from the Music Giants, hoarding this life force and locking it away inside secret puzzles. Now the drumbeat ebbs and fades. Some fear it will be lost forever.",
		"one who will return the Chúkwú to the Music Giants and restore the balance of our world. His name is Guruki, and his time has come."
	};

	/// <summary>
	/// The index of the current sequence playing right now.
	/// </summary>
	private int CurrentSequenceIndex;

	/// <summary>
	/// The story text part1.
	/// </summary>
	public Text StoryTextPart1;

	/// <summary>
	/// The story text part2.
	/// </summary>
	public Text StoryTextPart2;

	/// <summary>
	/// The story animator.
	/// </summary>
	public Animator StoryAnimator;

	/// <summary>
	/// The skip button container, needs to be shown after some time.
	/// </summary>
	public GameObject SkipButtonContainer;	// Parent of the skip button

	/// <summary>
	/// The initial wait time to show skip button.
	/// </summary>
	public float InitialWaitTimeToShowSkip = 1.0f;

	private void Awake()
	{
		SkipButtonContainer.SetActive(false);

		CurrentSequenceIndex = 0;
		NextSequence();
		StoryAnimator.Play("Story_Idle_Animation");
	}

	/// <summary>
	/// Thread that runs the story.
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(InitialWaitTime);
		StoryAnimator.Play("Story_Animation");

		// Show skip button after some amount of time
		yield return new WaitForSeconds(InitialWaitTimeToShowSkip);
		SkipButtonContainer.SetActive(true);
	}
		
	/// <summary>
	/// Responsible for moving to the next story sequence being played.
	/// </summary>
	public void NextSequence()
	{
		if (CurrentSequenceIndex >= ColoredSpritesList.Length)
		{
			StoryAnimator.Play("Story_Idle_Animation");
			// Set first launch performed

            SavingSystemStaticLibrary.SetFirstLaunchPerformed(true);

			// Activate the auto loading of the next scene
			AutoLoadSceneGO.SetActive(true);
			return;
		}

		ColoredStorySpriteRenderer.sprite = ColoredSpritesList[CurrentSequenceIndex];
		GrayscaleStorySpriteRenderer.sprite = GrayscaleSpritesList[CurrentSequenceIndex];

		// Translate Text
		if (!TutStrings.initialized)
		{
			TutStrings.TutStringsInit(false);
		}
		StoryTextPart1.text = TextListPart1[CurrentSequenceIndex];
		StoryTextPart2.text = TextListPart2[CurrentSequenceIndex];
		TutStrings.GetTranslationOf(StoryTextPart1, true);
		TutStrings.GetTranslationOf(StoryTextPart2, true);

		CurrentSequenceIndex++;
	}

	/// <summary>
	/// An action to perform on skip button click
	/// </summary>
	public void OnSkipClicked()
	{
		SkipButtonContainer.transform.GetChild(0).GetComponent<UIButtonEventTrigger>().enabled = false;

		// Set first launch performed
		SavingSystemStaticLibrary.SetFirstLaunchPerformed(true);

		// Activate the auto loading of the next scene
		AutoLoadSceneGO.SetActive(true);
	}

	/// <summary>
	/// Reference to the auto load scene gm.
	/// </summary>
	public GameObject AutoLoadSceneGO;
}
