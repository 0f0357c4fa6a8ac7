using UnityEngine;

#region Helping Structures
/// <summary>
/// A container struct to hold all pieces information.
/// </summary>
[System.Serializable]
public struct FCheatCollectedArtifactPieces
{
    public bool Elephant01;
    public bool Elephant02;
    public bool Elephant03;
    public bool Knife01;
    public bool Knife02;
    public bool Knife03;
    public bool Mask01;
    public bool Mask02;
    public bool Mask03;

    /// <summary>
    /// Determines whether the specified Index is piece collected.
    /// </summary>
    /// <param name="Index">The index.</param>
    /// <returns>
    ///   <c>true</c> if the specified index is piece collected; otherwise, <c>false</c>.
    /// </returns>
    public bool IsPieceCollected(int Index)
    {
        switch (Index)
        {
            case 0:
                return Elephant01;
            case 1:
                return Elephant02;
            case 2:
                return Elephant03;
            case 3:
                return Knife01;
            case 4:
                return Knife02;
            case 5:
                return Knife03;
            case 6:
                return Mask01;
            case 7:
                return Mask02;
            case 8:
                return Mask03;
            default:
                return false;
        }
    }

    /// <summary>
    /// Sets the index of the piece collected.
    /// </summary>
    /// <param name="Index">The index.</param>
    /// <param name="IsCollected">The is collected.</param>
    public void SetPieceCollected(int Index, bool IsCollected)
    {
        switch (Index)
        {
            case 0:
                Elephant01 = IsCollected;
                break;
            case 1:
                Elephant02 = IsCollected;
                break;
            case 2:
                Elephant03 = IsCollected;
                break;
            case 3:
                Knife01 = IsCollected;
                break;
            case 4:
                Knife02 = IsCollected;
                break;
            case 5:
                Knife03 = IsCollected;
                break;
            case 6:
                Mask01 = IsCollected;
                break;
            case 7:
                Mask02 = IsCollected;
                break;
            case 8:
                Mask03 = IsCollected;
                break;
        }
    }

    /// <summary>
    /// Determines whether the specified artifact type is piece collected.
    /// </summary>
    /// <param name="ArtifactType">Type of the artifact.</param>
    /// <param name="PieceType">Type of the piece.</param>
    /// <returns>
    ///   <c>true</c> if the specified artifact type is piece collected; otherwise, <c>false</c>.
    /// </returns>
    public bool IsPieceCollected(EArtifactType ArtifactType, EArtifactPieceType PieceType)
    {
        int PieceIndex = ((int)ArtifactType) * 3 + (int)PieceType;
        return IsPieceCollected(PieceIndex);
    }
}
#endregion


/// <summary>
/// A debug/ testing class to initialize some values when first starting the application.
/// </summary>
public class DebugCheatsManager : MonoBehaviour
{
	/// <summary>
	/// Was the first launch performed before using this application.
	/// </summary>
	public bool FirstLaunchPerformed;

	/// <summary>
	/// Was the 1st game play level finished or it is the first time playing.
	/// </summary>
	public bool FirstLevelFinished;

	/// <summary>
	/// Was the Intro0 scene finished at least once.
	/// </summary>
	public bool Intro0Finshed;

	/// <summary>
	/// Was the Intro1 scene finished at least once.
	/// </summary>
	public bool Intro1Finshed;

	/// <summary>
	/// The reached level index. Determines the highest level index reached, either by finishing the actual level or skipping a level.
	/// </summary>
	[Range(1,22)]
	public int ReachedLevelIndex = 1;

	/// <summary>
	/// A list of all artifact pieces
	/// </summary>
	public FCheatCollectedArtifactPieces CollectedArtifactPieces = new FCheatCollectedArtifactPieces();

	/// <summary>
	/// Should the artifact rotation tutorial be shown again or not.
	/// </summary>
	public bool ShowArtifactsRotationTutorial = true;

	/// <summary>
	/// The initial in game percussion noise volume.
	/// </summary>
	public float NoiseVolume = 1.0f;

	/// <summary>
	/// The initial music volume.
	/// </summary>
	public float MusicVolume = 1.0f;

    public static EGameLanguage GameLanguage;

    private void Awake()
	{
        SavingSystemStaticLibrary.SetReachedLevelIndex(ReachedLevelIndex);
        SavingSystemStaticLibrary.ToggleArtifactsRotationTutorial(ShowArtifactsRotationTutorial);

        SavingSystemStaticLibrary.SetFirstLaunchPerformed(FirstLaunchPerformed);
        SavingSystemStaticLibrary.SetFirstLevelFinished(FirstLevelFinished);
        SavingSystemStaticLibrary.SetIntro0Finshed(Intro0Finshed);
        SavingSystemStaticLibrary.SetIntro1Finshed(Intro1Finshed);
        SavingSystemStaticLibrary.SetNoiseVolumeSaveData(NoiseVolume);
        SavingSystemStaticLibrary.SetMusicVolumeSaveData(MusicVolume);

        for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				int Index = i * 3 + j % 3;
				
				bool IsCollected = CollectedArtifactPieces.IsPieceCollected(Index);
                SavingSystemStaticLibrary.SetArtifactPieceColleted((EArtifactType)i, (EArtifactPieceType)j, IsCollected);
			}
		}
	} 

	void Start()
	{

	}

	void Update()
	{

	}
}
