using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactPieceScript : InteractiveObject
{
    //------------------------------------------------------------------------------
    // VARIABLES
    //------------------------------------------------------------------------------

    public SphereCollider ArtifactCollider { get; private set; }
    public GameObject PieceMeshGameObject { get; private set; }
    public EArtifactType ArtifactType;
    public EArtifactPieceType PieceType;
    public Animator ArtifactAnimator;
    public Text CollectText;

    private bool IsCollected;
    public string CollectAnimationName = "Collect";
    public float CollectAnimationDuration = 1.5f;
    public float PieceRotationSpeed = 100.0f;

    //------------------------------------------------------------------------------
    // PRIVATE FUNCTIONS
    //------------------------------------------------------------------------------

    //Function is called on object creation
    public override void Awake()
    {
        ArtifactCollider = GetComponent<SphereCollider>();
        IsCollected = false;
        base.Awake();
    }

    //Function is called before update, after Awake
    public override void Start()
    {
        base.Start();
    }

    //Function is called per frame, after Start
    public override void Update()
    {
        base.Update();

        //you need a mesh for this to work
        if (PieceMeshGameObject == null)
        {
            return;
        }

        //you can't rotate it after collecting it
        if (IsCollected == true)
        {
            return;
        }
        
        //rotate along the Y axis
        PieceMeshGameObject.transform.eulerAngles = PieceMeshGameObject.transform.eulerAngles + (Vector3.up * Time.deltaTime * PieceRotationSpeed);
    }

    // ON INTERACTION START
    public override void OnInteractionStart()
    {
        base.OnInteractionStart();

        //collect it
        StartCoroutine(CollectArtifact());
    }
    public override void ObjectInView(Vector3 startHitposition)
    {
        float interactRange = 22.0f;

        if (Vector3.Distance(startHitposition, DetectionComponent.Instance.transform.position) < interactRange)
        {
            base.ObjectInView(startHitposition);
        }    
   
    }
    //collect the artifact
    private IEnumerator CollectArtifact()
    {
        IsCollected = true;
        ArtifactCollider.enabled = false;
        SavingSystemStaticLibrary.SetArtifactPieceColleted(ArtifactType, PieceType, true);

        //play the collected animation
        ArtifactAnimator.Play(CollectAnimationName);

        //play collected SFX
        GameSoundManager.Instance.PlayArtifactCollectSFX();

        //Check how many pieces are collected
        int CollectedPiecesCount = 0;
        for (int i = 0; i < 3; i++)
        {
            if (SavingSystemStaticLibrary.IsArtifactPieceColleted(ArtifactType, (EArtifactPieceType)i) == true)
            {
                CollectedPiecesCount++;
            }
        }

        //Update the pieces counter.
        if (!TutStrings.initialized)
        {
            TutStrings.TutStringsInit(false);
        }

        TutStrings.GetTranslationOf(CollectText, false);

        CollectText.text = CollectText.text.Replace("1/", CollectedPiecesCount.ToString() + "/");

        Vector3 PieceMeshInitialScale = PieceMeshGameObject.transform.localScale;
        float LerpSpeed = 1f / (CollectAnimationDuration - 0.3f);
        float LerpAlpha = 0f;
        while(LerpAlpha < 1f)
        {
            CollectText.transform.LookAt(DetectionComponent.Instance.transform);

            LerpAlpha += LerpSpeed * Time.deltaTime;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);

            float ScaleExpIn = PathUtils.ExpIn(LerpAlpha);

            PieceMeshGameObject.transform.localScale = PieceMeshInitialScale * (1f - ScaleExpIn);

            yield return null;
        }

        //destroy the mesh first. this is because the script needs to remain active untill the end.
        Destroy(PieceMeshGameObject);

        yield return new WaitForSeconds(0.3f);

        //destroy the gameobject
        Destroy(gameObject);

        yield break;
    }

    // ON INTERACTION END
    public override void OnInteractionEnd()
    {
        base.OnInteractionEnd();

    }

    //------------------------------------------------------------------------------
    // PUBLIC FUNCTIONS
    //------------------------------------------------------------------------------

    //returns the name of the artifact piece
    public override string ToString()
    {
        return SavingSystemStaticLibrary.GetArtifactPieceSaveName(ArtifactType, PieceType);
    }

    public void Initialize(GameObject PiecePrefab, EArtifactType NewArtifactType, EArtifactPieceType NewPieceType)
    {
        //null
        if(PiecePrefab == null)
        {
            return;
        }

        //setup type and position
        ArtifactType = NewArtifactType;
        PieceType = NewPieceType;

        //spawn the piece mesh as a child of the animator object
        PieceMeshGameObject = Instantiate(PiecePrefab, transform.GetChild(0));

        //reset position
        PieceMeshGameObject.transform.localPosition = Vector3.zero;
    }
}
