/*
 * Runs a timed demo ending: four seconds in it plays a sound, ten seconds later it starts the end
 * fade, hiding the laser under Daydream, and one second after that it opens the menu scene, about
 * fifteen seconds in all. FadeDemo hands off to demoPlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scriptFadingDemoScene : MonoBehaviour
{
    public DemoPlayInterractiveButtonScript demoPlay;
    // Use this for initialization
    IEnumerator Start ()
    {
        yield return new WaitForSeconds(4f);
        AudioController.instance.PlayAudioSrc(AudioController.instance.GonGonSound, true);
        yield return new WaitForSeconds(10f);
        DetectionComponent.Instance.PlayEndFadeAnimation();
        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {

            DetectionComponent.Instance.HideTheDamnLaser();
        }
        yield return new WaitForSeconds(1f);
        ScenesStaticLibrary.OpenSceneDirectly("menu_demo_3d");
    }

    public void FadeDemo()
    {
        demoPlay.ShowDemoScene();
    }

    public void FadeThanks()
    {
        SceneManager.LoadSceneAsync(string.Empty);
    }
}
