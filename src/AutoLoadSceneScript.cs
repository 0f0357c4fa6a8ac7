using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object who performs an action to open a new scene after some waiting time.
/// </summary>
public class AutoLoadSceneScript : MonoBehaviour 
{
	/// <summary>
	/// Is this the story scene.
	/// </summary>
	public bool IsStoryScene; // So that special action is done on that scene

	/// <summary>
	/// The next scene index to load.
	/// </summary>
	public int NextScene = 1;

	/// <summary>
	/// The wait time in seconds before performing the specified action.
	/// </summary>
	public float WaitTime = 3.0f;

	private void Start()
	{
		StartCoroutine (LoadNextSceneDelayed ());
	}

	/// <summary>
	/// Loads the next scene delayed thread
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadNextSceneDelayed ()
	{
		yield return new WaitForSeconds(WaitTime);

        if (IsStoryScene)
        {
            SavingSystemStaticLibrary.SetStorySceneFinished(true);
            ScenesStaticLibrary.OpenIntroScene0();
        }
        else
        {
            ScenesStaticLibrary.OpenScene(NextScene, ESceneLoadingType.Directly);
        }
	}
}
