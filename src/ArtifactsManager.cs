using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArtifactsManager : MonoBehaviour
{
    //------------------------------------------------------------------------------
    // VARIABLES
    //------------------------------------------------------------------------------
    public GameObject ArtifactBasePrefab;
    public List < FArtifactPieceInfo > ArtifactPiecesInfoList;
    public List < FArtifactPieces > ArtifactPiecesList;

    //Singleton
    private static ArtifactsManager m_Instance = null;
    public static ArtifactsManager Instance
    {
        get
        {
            return m_Instance != null ? m_Instance : m_Instance = FindObjectOfType<ArtifactsManager>();
        }
    }

    //------------------------------------------------------------------------------
    // PRIVATE FUNCTIONS
    //------------------------------------------------------------------------------

    //Function is called on object creation
    void Awake()
    {
        //setup singleton
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        //no artifact info
        if (ArtifactPiecesInfoList == null || ArtifactPiecesInfoList.Count <= 0)
        {
            return;
        }

        ArtifactPiecePlaceHolderScript PlaceHolder = FindObjectOfType<ArtifactPiecePlaceHolderScript>();
        if (PlaceHolder != null)
        {
            //we need to spawn the artifact corresponding to this level
            int CurrentLvlID = SceneManager.GetActiveScene().buildIndex;

            //get level artifact status
            FLevelArtifactStatus Status = GetLevelArtifactStatus(CurrentLvlID);

            //the artifact piece info for this level
            FArtifactPieceInfo ArtifactInfo = Status.ArtifactPieceInfo;

            //if this level contains an artifact, and if it isn't collected yet
            if (Status.ContainsAnArtifact == true && Status.ArtifactIsCollected == false)
            {
                //since the artifact isn't collected, we need to instantiate the corresponding object
                int Index = (int)ArtifactInfo.ArtifactType;
                FArtifactPieces ArtifactPieceStruct = ArtifactPiecesList[Index];

                //get piece from piec info
                GameObject ArtifactPiecePrefab = ArtifactPieceStruct.GetPiece(ArtifactInfo.ArtifactPieceType);

                //spawn flag at the position of the place holder
                GameObject NewArtifactPiece = Instantiate(ArtifactBasePrefab, PlaceHolder.transform.position, Quaternion.identity);

                //get script
                ArtifactPieceScript ArtifactScript = NewArtifactPiece.GetComponent<ArtifactPieceScript>();

                //init values
                if (ArtifactScript != null)
                {
                    ArtifactScript.Initialize(ArtifactPiecePrefab, ArtifactInfo.ArtifactType, ArtifactInfo.ArtifactPieceType);
                }
            }

            //destroy the place holder object
            Destroy(PlaceHolder.gameObject);
        }

    }

    //Function is called before update, after Awake
    void Start()
    {

    }

    //------------------------------------------------------------------------------
    // PUBLIC FUNCTIONS
    //------------------------------------------------------------------------------

    public FLevelArtifactStatus GetLevelArtifactStatus(int LevelIndex)
    {
        //parse all the column one by one
        foreach(FArtifactPieceInfo LevelInfo in ArtifactPiecesInfoList)
        {
            //if we find the corresponding levels
            if(LevelInfo == LevelIndex)
            {
                string SaveName = LevelInfo.ToString();

                //is the artifact the player
                if (SavingSystemStaticLibrary.IsArtifactPieceColleted(LevelInfo) == false)
                {
                    //the artifact isn't collected yet
                    return new FLevelArtifactStatus(true, false, LevelInfo);
                }
                else
                {
                    //the artifact is already collected
                    return new FLevelArtifactStatus(true, true, LevelInfo);
                }
            }
        }

        //by default we don't find it
        return new FLevelArtifactStatus(false, false, new FArtifactPieceInfo());
    }
}
