/*
 * A level-select button. Initialize and UpdateStatus set its label, image, reach state and
 * artifact marker. A click opens the level only when it is reached, sending index 15 to its intro
 * scene first; otherwise the click runs UnSelectCorountine.
 */
using UnityEngine;
using UnityEngine.UI;

using static ScenesStaticLibrary;

public class LevelSelectionButtonScript : UIButtonBase {

    public Canvas ArtifactCanvas;
    public Text SceneIndexText;

    public int SceneIndex = 0;
    bool IsLevelReached = false;

    public GameObject LevelNumberContainer;

    public GameObject ArtifactTextImage;

    /// <summary>
    /// The artifact canvas draws with its own sorting on layer ID 0, while this button's canvas
    /// follows its parent's.
    /// </summary>
    public override void Start() {
        base.Start();
        ArtifactCanvas.overrideSorting = true;
        ArtifactCanvas.sortingLayerID = 0;

        GetComponent<Canvas>().overrideSorting = false;
    }

    /// <summary>
    /// A realIndex of -100 means none was given, so the label shows NewIndex; for example, NewIndex
    /// 7 names the object 07, and realIndex 12 would label it 12 while clicks still use 7.
    /// </summary>
    public void Initialize(int NewIndex,bool IsActive,Sprite ButtonImage, FLevelArtifactStatus LevelArtifactStatus, int realIndex = -100) {

        string FormattedIndex = NewIndex.ToString("00");
        gameObject.name = FormattedIndex;

        SceneIndex = NewIndex;
        if (realIndex != -100) {
            SceneIndexText.text = realIndex.ToString("00");
        }
        else {
            SceneIndexText.text = FormattedIndex;
        }

        // Resets to the parent's origin, leaving placement to the parent.
        transform.localPosition = Vector3.zero;

        UpdateStatus(IsActive, ButtonImage, LevelArtifactStatus);
    }

    public void UpdateStatus(bool IsActive, Sprite ButtonImage, FLevelArtifactStatus LevelArtifactStatus) {
        IsLevelReached = IsActive;
        ButtonImagesList[0].sprite = ButtonImage;
        ArtifactTextImage.gameObject.SetActive(LevelArtifactStatus.ArtifactIsCollected);
        LevelNumberContainer.SetActive(IsActive);
    }

    protected override void OnClicked() {
        if (IsLevelReached) {
            
            // Level 15 routes to the intro scene until the save data marks intro 1 as finished.
            if (SceneIndex == 15 && !SavingSystemStaticLibrary.IsIntro1Finshed()) {
                ScenesStaticLibrary.OpenIntroScene1();
            }
            else {
                // SceneIndex is mapped through matchingBuildIndexWithIndex to a build index rather
                // than opened as one.
                ScenesStaticLibrary.OpenScene(matchingBuildIndexWithIndex[SceneIndex], ESceneLoadingType.WithLoading);
            }
        }
        else {
            StartCoroutine(UnSelectCorountine());
        }
    }

    /// <summary>
    /// Both hover states, and enabling the button, keep the artifact canvas at sorting order 0.
    /// </summary>
    public override void OnOverStart() {
        base.OnOverStart();
        ArtifactCanvas.sortingOrder = 0;
    }

    public override void OnOverEnd() {
        base.OnOverEnd();
        ArtifactCanvas.sortingOrder = 0;
    }

    public void OnEnable()
    {
        ArtifactCanvas.sortingOrder = 0;
    }
}
