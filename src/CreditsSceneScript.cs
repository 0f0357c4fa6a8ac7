/*
 * Waits a set time on the credits scene, fades the music and noise audio sources to silence, then
 * loads the main menu map.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SavingSystemStaticLibrary;
using static AudioSourceAutoVolume;

public class CreditsSceneScript : MonoBehaviour {

    public float WaitTimeToSwitchScene = 15.0f;

    // Start is called before the first frame update
    void Start() {
        StartCoroutine(GoToNextLevelSequence());
    }

    /// <summary>
    /// Audio sources are gathered once, when the fade begins, so sources created during it keep
    /// their volume; sources without AudioSourceAutoVolume, or of another sound type, are left
    /// unchanged.
    /// </summary>
    IEnumerator GoToNextLevelSequence() {
        yield return new WaitForSeconds(WaitTimeToSwitchScene);

        float A_LerpT = 0.0f;
        AudioSource[] SceneAudioSources = FindObjectsOfType<AudioSource>();
        while (A_LerpT < 1.0f) {
            // Doubling deltaTime makes the fade last about half a second; Mathf.Lerp clamps t, so
            // a last step past 1 still yields 0.
            A_LerpT += Time.deltaTime * 2.0f;

            foreach (var CurrentAudioSource in SceneAudioSources) {
                AudioSourceAutoVolume TempAudioSourceAutoVolume = CurrentAudioSource.GetComponent<AudioSourceAutoVolume>();
                if (TempAudioSourceAutoVolume) {
                    if (TempAudioSourceAutoVolume.AudioSourceType == ESoundType.MUSIC) {
                        CurrentAudioSource.volume = Mathf.Lerp(CheckMusicVolumeSaveData(), 0.0f, A_LerpT);
                    } else if (TempAudioSourceAutoVolume.AudioSourceType == ESoundType.NOISE) {
                        CurrentAudioSource.volume = Mathf.Lerp(CheckNoiseVolumeSaveData(), 0.0f, A_LerpT);
                    }
                }
            }

            yield return null;
        }
        
        yield return new WaitForEndOfFrame();

        ScenesStaticLibrary.OnMainMenuMap();

    }
}
