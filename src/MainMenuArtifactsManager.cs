/*
 * Runs the main-menu artifact carousel, whose three containers sit in left, center and right slots
 * recorded at Start. Selecting an artifact disables input and zooms out any previous selection. An
 * off-center choice is then swapped into the center along an arc. Next, its mesh pivot moves out
 * by ZoomInOffset and input is re-enabled. Selecting the same artifact again, or cancelling, zooms
 * it back. At Start, pieces without a saved PlayerPrefs key turn transparent and each container
 * gets its collected count. The rotation tutorial is allowed until HideRotationTutorial reports a
 * performed rotation, which is saved.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuArtifactsManager : MenuManagerBase
{
    [Range(0, 360)]
    public float RotationSpeed = 250.0f;
    public GameObject RotationTutorialGameObject;
    public EArtifactMenuRotationAxis RotationAxis;
    public EArtifactMenuRotationType RotationType;

    [Range(0, 100)]
    public float SwitchPositionVerticalOffset = 4.0f;

    [Range(0.05f, 3)]
    public float SwitchPositionDuration = 0.5f;

    [Range(0, 1)]
    public float SwitchScaleRatio = 0.5f;

    public Vector3 ZoomInOffset = new Vector3(0.0f, -1.0f, -5.0f);

    [Range(0.1f, 2)]
    public float ZoomInDuration = 1.0f;   

    [Range(0.1f, 2)]
    public float ZoomOutDuration = 0.5f;

    public ArtifactMenuContainer LastSelectedArtifactContainer { get; private set; }

    [Range(0, 180)]
    public float LookAngleToAbortZoomIn = 90.0f;

    public List<FArtifactMenuContainer> ArtifactContainersList;
    public List<FArtifactPieces> ArtifactPiecesList;

    public Material TransparentMaterial;

    #region Positions
    /// <summary>
    /// Indexed 0 left, 1 center, 2 right, matching the properties below. It is null until Start
    /// runs.
    /// </summary>
    public Vector3[] Positions { get; private set; }

    public Vector3 LeftPosition
    {
        get
        {
            return Positions[0];
        }
    }

    public Vector3 CenterPosition
    {
        get
        {
            return Positions[1];
        }
    }

    public Vector3 RightPosition
    {
        get
        {
            return Positions[2];
        }
    }

    private static MainMenuArtifactsManager m_Instance;
    public static MainMenuArtifactsManager Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }
            else
            {
                m_Instance = FindObjectOfType<MainMenuArtifactsManager>();
                return m_Instance;
            }
        }
    }

    public bool CanShowRotationTutorial { get; private set; }

    #endregion

    /// <summary>
    /// The flag and tutorial state are set before base.Awake is called, so they are in place for
    /// it.
    /// </summary>
    public override void Awake()
    {
        ZeroScaleAtStart = true;
        RotationTutorialGameObject.SetActive(false); 
        CanShowRotationTutorial = SavingSystemStaticLibrary.CanShowArtifactsRotationTutorial();

        m_Instance = this;

        base.Awake();
    }

    public override void Start()
    {
        InitilizePositions();
        UpdateArtifactPiecesMaterials();

        base.Start();
    }

    /// <summary>
    /// Each container's StartPosition picks its slot. If two containers share a slot, the later one
    /// wins; a slot with no container stays Vector3.zero.
    /// </summary>
    private void InitilizePositions()
    {
        Positions = new Vector3[3];

        foreach (FArtifactMenuContainer Container in ArtifactContainersList)
        {
            int index = (int)Container.StartPosition;
            Positions[index] = Container.ContainerScript.transform.localPosition;
        }
    }

    /// <summary>
    /// Both lists are indexed by artifact type 0 to 2 and need at least three entries, and GetPiece
    /// is read for piece types 0 to 2. Renderer.materials returns a copy, so the array is edited
    /// and assigned back. Uncollected pieces get TransparentMaterial in every slot, while collected
    /// pieces keep theirs. A piece without a renderer or materials is skipped and not counted.
    /// </summary>
    private void UpdateArtifactPiecesMaterials()
    {
        for (int ArtifactType = 0; ArtifactType < 3; ArtifactType++)
        {
            int NumCollectedPieces = 0;

            for (int PieceType = 0; PieceType < 3; PieceType++)
            {
                GameObject piece = ArtifactPiecesList[ArtifactType].GetPiece(PieceType);
                var MeshRenderer = piece.GetComponent<MeshRenderer>();
                if(MeshRenderer != null && MeshRenderer.materials != null && MeshRenderer.materials.Length > 0)
                {
                    string SaveName = SavingSystemStaticLibrary.GetArtifactPieceSaveName((EArtifactType)ArtifactType, (EArtifactPieceType)PieceType);
                     bool Collected = PlayerPrefs.HasKey(SaveName);
                    Material[] pieceMaterial = MeshRenderer.materials;

                    for (int i = 0; i < MeshRenderer.materials.Length; i++)
                    {
                        if (Collected==false)
                        {
                            pieceMaterial[i] = TransparentMaterial; 
                        }
                        else
                        {
                            continue;
                        }
                    }

                    MeshRenderer.materials = pieceMaterial;

                    if (Collected)
                    {
                        NumCollectedPieces++;
                    }
                }
            }

            ArtifactContainersList[ArtifactType].ContainerScript.UpdateCollectedPiecesText(NumCollectedPieces);
        }
    }

    public void ShowRotationTutorial()
    {
        RotationTutorialGameObject.SetActive(true);
    }

    /// <summary>
    /// Only a performed rotation saves the choice; dismissing without one lets the tutorial show
    /// again.
    /// </summary>
    public void HideRotationTutorial(bool RotationPerformed)
    {
        RotationTutorialGameObject.SetActive(false);

        if (RotationPerformed)
        {
            CanShowRotationTutorial = false;
            SavingSystemStaticLibrary.ToggleArtifactsRotationTutorial(false);
        }
    }

    public override IEnumerator OnActivate()
    {
        return base.OnActivate();
    }

    /// <summary>
    /// Re-allows the tutorial for this session only; the saved setting is untouched.
    /// </summary>
    public override void OnReset()
    {
        base.OnReset();

        CanShowRotationTutorial = true;
    }

    /// <summary>
    /// Any open selection is fully zoomed out before deactivation completes.
    /// </summary>
    public override IEnumerator OnDeactivate()
    {
        if (LastSelectedArtifactContainer != null)
        {
            yield return SelectionAbortSequence(LastSelectedArtifactContainer);
        }
    }

    /// <summary>
    /// Returns the first container within 1 unit of the center slot, or null when none is there.
    /// </summary>
    public ArtifactMenuContainer GetCenteredContainer()
    {
        foreach (FArtifactMenuContainer Container in ArtifactContainersList)
        {
            if (Vector3.Distance(Container.ContainerScript.transform.localPosition, CenterPosition) <= 1)
            {
                return Container.ContainerScript;
            }
        }

        return null;
    }

    /// <summary>
    /// Tests slots in order with a 1-unit tolerance and falls back to CENTER when the container is
    /// near none of them.
    /// </summary>
    public EArtifactPosition GetContainerPosition(GameObject ContainerGO)
    {
        for (int i = 0; i < 3; i++)
        {
            if (Vector3.Distance(ContainerGO.transform.localPosition, Positions[i]) <= 1)
            {
                return (EArtifactPosition)i;
            }
        }

        return EArtifactPosition.CENTER;
    }

    public bool ArtifactContainerIsCentered(ArtifactMenuContainer ArtifactContrainer)
    {
        return Vector3.Distance(ArtifactContrainer.transform.localPosition, CenterPosition) <= 1;
    }
    #region Selection
    public void OnArtifactSelected(ArtifactMenuContainer SelectedArtifact)
    {
        StartCoroutine(SelectionSequence(SelectedArtifact));
    }

    public void OnArtifactSelectionCanceled(ArtifactMenuContainer SelectedArtifact)
    {
        StartCoroutine(SelectionAbortSequence(SelectedArtifact));
    }

    /// <summary>
    /// Turns inputs off without turning them back on; SelectionSequence re-enables them when it
    /// continues.
    /// </summary>
    public IEnumerator SelectionAbortSequence(ArtifactMenuContainer SelectedArtifact)
    {
        // An artifact has been selected right before back button is pressed.
        InputsManager.SetInputsEnabled(false);
        SelectedArtifact.SetSelected(false);
        yield return ZoomOutSelectedArtifact(SelectedArtifact);
        LastSelectedArtifactContainer = null;
    }    

    public IEnumerator SelectionSequence(ArtifactMenuContainer SelectedArtifact)
    {
        // Disable inputs
        InputsManager.SetInputsEnabled(false);

        // If there is any artifact selected, zoom out selected artifact.
        if (LastSelectedArtifactContainer != null && LastSelectedArtifactContainer != SelectedArtifact)
        {
            yield return SelectionAbortSequence(LastSelectedArtifactContainer);
        }
        else if (LastSelectedArtifactContainer != null && LastSelectedArtifactContainer == SelectedArtifact)
        {
            // Selecting the already selected artifact acts as a toggle: it zooms out, input is
            // restored and nothing zooms in.
            yield return SelectionAbortSequence(LastSelectedArtifactContainer);
            InputsManager.SetInputsEnabled(true);
            yield break;
        }

        // Recorded before the animations so a later selection or OnDeactivate knows which artifact
        // to zoom out.
        LastSelectedArtifactContainer = SelectedArtifact;

        // Check if center is the selected artifact
        if (!ArtifactContainerIsCentered(SelectedArtifact))
        {
            // Expects some container to sit within 1 unit of the center slot.
            ArtifactMenuContainer CentredArtifactContainer = GetCenteredContainer();
            yield return SwitchArtifactsPositions(CentredArtifactContainer.transform, SelectedArtifact.transform);            
        }

        yield return ZoomInSelectedArtifact(SelectedArtifact);
        SelectedArtifact.SetSelected(true);
        InputsManager.SetInputsEnabled(true);
    }

    /// <summary>
    /// Alpha grows by deltaTime / SwitchPositionDuration, clamped to 1; at 0.5 s and 60 fps that is
    /// about 0.033 per frame, or about 30 frames. The centered artifact starts from CenterPosition
    /// and bends upward while the selected one bends downward. Since sin(alpha * pi) peaks at alpha
    /// 0.5, an offset of 4 displaces each by 2 units at the midpoint. There, both scales also reach
    /// SwitchScaleRatio times their start before returning.
    /// </summary>
    public IEnumerator SwitchArtifactsPositions(Transform CenteredArtifact, Transform SelectedArtifact)
    {
        Vector3 SelectedArtInitPos = SelectedArtifact.localPosition;
        Vector3 CenteredInitScale = CenteredArtifact.localScale;
        Vector3 SelectedArtInitScale = SelectedArtifact.localScale;

        float Speed = 1f / SwitchPositionDuration;
        float LerpAlpha = 0;

        while (LerpAlpha < 1)
        {
            LerpAlpha += Time.deltaTime * Speed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);

            CenteredArtifact.localPosition = Vector3.Lerp(CenterPosition, new Vector3(SelectedArtInitPos.x, SelectedArtInitPos.y + (Mathf.Sin(LerpAlpha * Mathf.PI) * SwitchPositionVerticalOffset), SelectedArtInitPos.z), LerpAlpha);
            SelectedArtifact.localPosition = Vector3.Lerp(SelectedArtInitPos, new Vector3(CenterPosition.x, CenterPosition.y - (Mathf.Sin(LerpAlpha * Mathf.PI) * SwitchPositionVerticalOffset), CenterPosition.z), LerpAlpha);

            CenteredArtifact.localScale = Vector3.Lerp(CenteredInitScale, CenteredInitScale * SwitchScaleRatio, Mathf.Sin(LerpAlpha * Mathf.PI));
            SelectedArtifact.localScale = Vector3.Lerp(SelectedArtInitScale, SelectedArtInitScale * SwitchScaleRatio, Mathf.Sin(LerpAlpha * Mathf.PI));

            yield return null;
        }

        // sin(pi) in floating point is not exactly 0, so final positions and scales are written
        // back exactly.
        CenteredArtifact.localPosition = SelectedArtInitPos;
        SelectedArtifact.localPosition = CenterPosition;

        CenteredArtifact.localScale = CenteredInitScale;
        SelectedArtifact.localScale = SelectedArtInitScale;
    }

    /// <summary>
    /// The pivot always starts from its local origin rather than its current position, and reaches
    /// ZoomInOffset after ZoomInDuration seconds.
    /// </summary>
    public IEnumerator ZoomInSelectedArtifact(ArtifactMenuContainer SelectedArtifact)
    {
        Transform ArtifactMeshTransform = SelectedArtifact.MeshPivotTransform;

        Vector3 PivotInitialPosition = Vector3.zero;

        float Speed = 1f / ZoomInDuration;
        float LerpAlpha = 0;

        while (LerpAlpha < 1)
        {
            LerpAlpha += Time.deltaTime * Speed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);

            ArtifactMeshTransform.localPosition = Vector3.Lerp(PivotInitialPosition, PivotInitialPosition + ZoomInOffset, LerpAlpha);
            yield return null;
        }
    }

    /// <summary>
    /// Returns the pivot's position and rotation, from wherever they are, to the local origin and
    /// identity over ZoomOutDuration seconds.
    /// </summary>
    public IEnumerator ZoomOutSelectedArtifact(ArtifactMenuContainer SelectedArtifact)
    {
        Transform ArtifactMeshTransform = SelectedArtifact.MeshPivotTransform;

        Vector3 PivotInitialPosition = ArtifactMeshTransform.localPosition;
        Quaternion PivotInitialRotation = ArtifactMeshTransform.localRotation;

        float Speed = 1f / ZoomOutDuration;
        float LerpAlpha = 0;

        while (LerpAlpha < 1)
        {
            LerpAlpha += Time.deltaTime * Speed;
            LerpAlpha = Mathf.Clamp01(LerpAlpha);

            ArtifactMeshTransform.localPosition = Vector3.Lerp(PivotInitialPosition, Vector3.zero, LerpAlpha);
            ArtifactMeshTransform.localRotation = Quaternion.Slerp(PivotInitialRotation, Quaternion.identity, LerpAlpha);
            yield return null;
        }
    }
#endregion
}
