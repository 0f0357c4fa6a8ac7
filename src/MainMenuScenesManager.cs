/*
 * Builds and refreshes the level-selection screen. On first Start it instantiates a level button
 * under every child of each world container whose name parses as an integer, numbering the
 * children by traversal order. If the ScenesStaticLibrary maps were empty at Awake, it fills both
 * maps between each parsed number and that position. Later activations only update the lock state,
 * sprite and artifact status of buttons already created. Each pass shows the world whose button
 * range contains the reached level and hides the other worlds at zero scale. The next and previous
 * methods swap worlds by shrinking one and growing the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuScenesManager : MenuManagerBase
{
    /// <summary>
    /// Set in Awake when the static maps are empty, so each map pair is added only once while the
    /// maps hold data.
    /// </summary>
    private bool fillDictionary= false;
    private static MainMenuScenesManager m_Instance;
    public static MainMenuScenesManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                return m_Instance = FindObjectOfType<MainMenuScenesManager>();
            }
        }
    }
    public LevelSelectionButtonScript LevelSelectionButtonPrefab;

    public List<Transform> WorldsPivotsList = new List<Transform>();

    public List<Transform> WorldSelectionButtonsContainersList = new List<Transform>();

    public List<UnityEngine.UI.Text> WorldsTitlesTexList = new List<UnityEngine.UI.Text>();

    private List<Vector3> WorldsPivotsInitialScaleList = new List<Vector3>();
    public List<FLevelSelectionButtonSprite> LevelSelectionButtonSpritesList = new List<FLevelSelectionButtonSprite>();

    List<LevelSelectionButtonScript> GeneratedButtonsList = new List<LevelSelectionButtonScript>();

    private int ActiveWorldIndex;

    [Range(0.1f, 2f)]
    public float ScaleInDuration = 1f;
    [Range(0.1f, 2f)]
    public float ScaleOutDuration = 0.5f;

    public override void Awake()
    {
        ZeroScaleAtStart = true;
        m_Instance = this;

        base.Awake();
        if (ScenesStaticLibrary.matchingBuildIndexWithIndex.Count == 0)
        {
            fillDictionary = true;
        }
    }

    public override void Start()
    {
        base.Start();
        GenerateLevelSelectionButtons();
        // Resets the stored "DeathCount" to 0 each time this menu starts.
        PlayerPrefs.SetInt("DeathCount", 0);
    }
    public override IEnumerator OnActivate()
    {
        GenerateLevelSelectionButtons(false);
        yield break;
    }
    public override void OnReset()
    {
        base.OnReset();
    }
    void GenerateLevelSelectionButtons(bool Intitialization = true)
    {
        int ReachedLevel = SavingSystemStaticLibrary.CheckReachedLevelIndex();
        Sprite ButtonSprite = null;
        bool IsButtonActive = false;
        // Counts every child visited, including names that do not parse. Example: worlds with
        // children "1","2" and "3" get positions 1, 2 and 3.
        int m_index = 0;
        if (Intitialization)
        {
            int currIndex = -1;
            foreach (Transform WorldButtonsContainer in WorldSelectionButtonsContainersList)
            {
                foreach (Transform ButtonContainer in WorldButtonsContainer)
                {
                    m_index++;
                    if (int.TryParse(ButtonContainer.name, out currIndex))
                    {
                        if (fillDictionary)
                        {
                            ScenesStaticLibrary.matchingBuildIndexWithIndex.Add(currIndex, m_index);
                            ScenesStaticLibrary.matchingIndexWithBuildIndex.Add(m_index, currIndex);
                        }
                        LevelSelectionButtonScript GeneratedButton = Instantiate(LevelSelectionButtonPrefab, ButtonContainer);
                        // A button is unlocked when its parsed number is at or below the reached
                        // level. Sprites are indexed by number minus 1, so level 1 uses element 0.
                        IsButtonActive = currIndex <= ReachedLevel ? true : false;
                        ButtonSprite = IsButtonActive ? LevelSelectionButtonSpritesList[currIndex - 1].NormalSprite : LevelSelectionButtonSpritesList[currIndex - 1].GrayscaleSprite;
                        GeneratedButton.Initialize(currIndex, IsButtonActive, ButtonSprite, ArtifactsManager.Instance.GetLevelArtifactStatus(currIndex), m_index);

                        // Hides the container's own image and resets its scale to one.
                        ButtonContainer.GetComponent<UnityEngine.UI.Image>().enabled = false;
                        ButtonContainer.localScale = Vector3.one;

                        GeneratedButtonsList.Add(GeneratedButton);

                    }

                }
            }
        }
        else
        {
            // Refresh path: j runs from 1 to the button count. The lock state compares j with the
            // reached level, while sprite and artifact status use each button's SceneIndex.
            for (int j = 1; j < GeneratedButtonsList.Count + 1; j++)
            {
                //Update sprites / lock status
                IsButtonActive = j <= ReachedLevel ? true : false;
                int levelScene = GeneratedButtonsList[j - 1].SceneIndex;
                ButtonSprite = IsButtonActive ? LevelSelectionButtonSpritesList[levelScene - 1].NormalSprite : LevelSelectionButtonSpritesList[levelScene - 1].GrayscaleSprite;
                GeneratedButtonsList[j - 1].UpdateStatus(IsButtonActive,ButtonSprite, ArtifactsManager.Instance.GetLevelArtifactStatus(levelScene));
            }
        }

        // ButtonCount is the 1-based number of world i's first button. Example: world 0 has 5
        // children and world 1 has 4. Reached level 3 selects world 0 (range 1 to 5), and reached
        // level 6 selects world 1 (range 6 to 9).
        int ButtonCount = 1;
        int currCount = 0;
        for(int i = 0; i < WorldsPivotsList.Count; i++)
        {
            if (Intitialization)
                WorldsPivotsInitialScaleList.Add(WorldsPivotsList[i].localScale);

            //Check number of buttons in each world and activate/deactivat object accordingy
            currCount = WorldSelectionButtonsContainersList[i].childCount;
            if (ReachedLevel >= ButtonCount && ReachedLevel < ButtonCount + currCount)
            {
                ActiveWorldIndex = i;
                WorldsPivotsList[i].gameObject.SetActive(true);
                // On refresh, the chosen world is restored to its recorded scale. On
                // initialization it still has its scene scale.
                if (!Intitialization)
                   WorldsPivotsList[i].localScale = WorldsPivotsInitialScaleList[ActiveWorldIndex];
            }
            else
            {
                WorldsPivotsList[i].localScale = Vector3.zero;
                WorldsPivotsList[i].gameObject.SetActive(false);
            }
            ButtonCount += currCount;

            // World 0 gets the first title and every other world gets the second.
            WorldsTitlesTexList[i].text = i == 0 ? "Muziki" : "Sauti";
        }
    }

    public void ShowNextWorldButtons()
    {
        if (ActiveWorldIndex >= WorldsPivotsList.Count - 1)
            return;
        // The guard stops at the last world. The first argument reads the old index and the second
        // reads it after the increment, so the shrinking and growing worlds differ.
        StartCoroutine(WorldsSwitchSequence(ActiveWorldIndex, ++ActiveWorldIndex));
    }
    public void ShowPreviousWorldButtons()
    {
        if (ActiveWorldIndex <= 0)
            return;
        StartCoroutine(WorldsSwitchSequence(ActiveWorldIndex, --ActiveWorldIndex));

    }

    IEnumerator WorldsSwitchSequence(int CurrentWorld, int NewWorld)
    {
        InputsManager.SetInputsEnabled(false);

        yield return WorldPivotScaleAnimation(CurrentWorld, ScaleOutDuration, true);
        yield return WorldPivotScaleAnimation(NewWorld, ScaleInDuration, false);
        InputsManager.SetInputsEnabled(true);
    }

    /// <summary>
    /// IsActive true means the pivot is shown and shrinks from its initial scale to zero. False
    /// grows it from zero to its initial scale, and the near-zero check activates it first.
    /// </summary>
    IEnumerator WorldPivotScaleAnimation(int WorldIndex, float AnimDuration, bool IsActive)
    {
        Vector3 StartScale = IsActive ? WorldsPivotsInitialScaleList[WorldIndex] : Vector3.zero;
        Vector3 TargetScale = WorldsPivotsInitialScaleList[WorldIndex] - StartScale;

        if (WorldsPivotsList[WorldIndex].localScale.magnitude <= 0.01f)
        {
            WorldsPivotsList[WorldIndex].localScale = Vector3.zero;
            WorldsPivotsList[WorldIndex].gameObject.SetActive(true);
        }

        float AnimSpeed = (1 / AnimDuration);
        float LerpAlpha = 0;

        while (LerpAlpha < 1f)
        {
            LerpAlpha += Time.deltaTime * AnimSpeed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);
            WorldsPivotsList[WorldIndex].localScale = Vector3.Lerp(StartScale, TargetScale, LerpAlpha);

            yield return null;
        }
        // After a shrink, the scale snaps to exact zero and the pivot is deactivated.
        if (WorldsPivotsList[WorldIndex].localScale.magnitude <= 0.01f)
        {
            WorldsPivotsList[WorldIndex].localScale = Vector3.zero;
            WorldsPivotsList[WorldIndex].gameObject.SetActive(false);
        }

    }


}
