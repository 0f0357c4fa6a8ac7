/*
 * Runs a loading scene. Awake activates one demo setup, moves the player to that setup's position
 * and plays a random clip. Start begins a timer that waits out any pause, fades music and noise to
 * silence over about a second, then leaves for the next scene. Demo scenes take the setup index
 * from PlayerPrefs instead of at random and exit through a fade and a black loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SavingSystemStaticLibrary;
using static AudioSourceAutoVolume;

public class LoadingSceneScript : MonoBehaviour {

    public GameObject GongonContainer;
    public AudioSource GongonAudioSource;
    public List<GameObject> GongonsList = new List<GameObject>();
    public List<AudioClip> GongonAudioClipsList = new List<AudioClip>();
    public float WaitTimeToSwitchScene = 5.0f;

    [Header("Demo Properties")]
    public bool isDemoScene;
    public List<GameObject> demoGongonsSetup = new List<GameObject>();
    public Transform[] playerPositions;

    private void Awake() {

        // The chosen index addresses both demoGongonsSetup and playerPositions, so playerPositions
        // needs at least as many entries as there are setups.
        int RandomIndex = 0;

        if (!isDemoScene) {
            // The integer Random.Range excludes its upper bound, so indexes 0 to Count - 1 can
            // come up.
            RandomIndex = Random.Range(0, demoGongonsSetup.Count);
        }
        else {
            // A missing key reads as 0, the first setup.
            RandomIndex = PlayerPrefs.GetInt("loadingDemoIndex");
        }

        // A stored 15 is mapped to the last setup.
        if (RandomIndex == 15) {
            RandomIndex = demoGongonsSetup.Count - 1;
        }

        // GongonAudioClipsList needs at least one clip, or the clip assignment below indexes out
        // of range.
        int RandomIndex_Audio = Random.Range(0, GongonAudioClipsList.Count);

        if (!isDemoScene) {
            // With no setups, Awake returns here, so no setup is activated and no clip plays,
            // while the timer from Start still runs.
            if (demoGongonsSetup == null || demoGongonsSetup.Count <= 0) {
                return;
            }
            demoGongonsSetup[RandomIndex].SetActive(true);
            Debug.Log("Demo Index:" + RandomIndex);
            // The singleton is preferred; otherwise an object tagged MainCharacter must exist and
            // carry MainCharacterScript.
            if(MainCharacterBase.Instance != null) {
                MainCharacterBase.Instance.transform.position = playerPositions[RandomIndex].position;
            }
            else {
                var mainCharacter = GameObject.FindGameObjectWithTag("MainCharacter").GetComponent<MainCharacterScript>();
                mainCharacter.gameObject.transform.position = playerPositions[RandomIndex].position;
            }
        }
        else {
            if (demoGongonsSetup == null || demoGongonsSetup.Count <= 0) {
                return;
            }
            demoGongonsSetup[RandomIndex].SetActive(true);
            Debug.Log("Demo Index:" + RandomIndex);
            if (MainCharacterBase.Instance != null) {
                MainCharacterBase.Instance.transform.position = playerPositions[RandomIndex].position;
            }
            else {
                var mainCharacter = GameObject.FindGameObjectWithTag("MainCharacter").GetComponent<MainCharacterScript>();
                mainCharacter.gameObject.transform.position = playerPositions[RandomIndex].position;
            }
        }

        GongonAudioSource.clip = GongonAudioClipsList[RandomIndex_Audio];
        GongonAudioSource.Play();

    }

    void Start() {
        StartCoroutine(GoToNextLevelSequence());
    }

    void Update() {

    }

    /// <summary>
    /// Checks the pause flag once per second and recurses until it clears, so resuming can add up
    /// to one second of delay.
    /// </summary>
    IEnumerator WaitIfPaused() {
        if (InGameMenuManager.GameIsPaused) {
            yield return new WaitForSeconds(1);
            yield return WaitIfPaused();
        }
    }

    /// <summary>
    /// The pause is checked only before the fade; pausing during the fade does not stop it.
    /// </summary>
    IEnumerator GoToNextLevelSequence() {
        yield return new WaitForSeconds(WaitTimeToSwitchScene);
        yield return WaitIfPaused();
        float A_LerpT = 0.0f;
        AudioSource[] SceneAudioSources = FindObjectsOfType<AudioSource>();
        while (A_LerpT < 1.0f) {
            // Plain deltaTime gives about a one-second fade from the saved music or noise volume
            // down to 0.
            A_LerpT += Time.deltaTime;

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

        // The lowercased scene name decides the exit: demo scenes play the detection end fade and
        // wait one second before opening LoadingBlackSceneDemo.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower().Contains("demo")) {
            DetectionComponent.Instance.PlayEndFadeAnimation();
            yield return new WaitForSeconds(1);
            ScenesStaticLibrary.OpenSceneDirectly("LoadingBlackSceneDemo");
        }
        else {
            ScenesStaticLibrary.OpenBlackTransitionScene();
        }

    }
}
