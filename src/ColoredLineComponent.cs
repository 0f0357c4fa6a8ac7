/*
 * Builds a flat ribbon mesh along an ordered list of points, orients each segment to nearby
 * colliders, and animates a color fill that travels along the ribbon when fed by a color source or
 * by another fully filled line. Editing calls change LinePoints, and UpdateLineMesh then
 * recomputes cumulative distances, per-point tangent frames from short raycasts, quad corners and
 * the final mesh, in that order. Distance queries such as GetPositionAtDistance read the Distance
 * values and Length written by UpdateLineLength, and they need at least two points. Each frame
 * Update advances FillDistance, redraws the fill ramp texture, moves the fill effect and sound,
 * and adds this line's mesh to a shared combined mesh or removes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Self means coordinates relative to this line's transform and Global means world coordinates; the
/// point getters and setters convert between them through the transform.
/// </summary>
public enum ESpace { Self, Global };

/// <summary>
/// Drawing mesh-based lines with custom line width and basic snap to surface.
/// Its color is taken from a source or sampled from another line.
/// You can change line points count, their position, tangent directions, etc. By script.
/// You can also identify the position at any travelled distance by any percentage and get the closest points.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ColoredLineComponent : ColorSourceComponent
{
    /// <summary>
    /// Where the fill comes from. Update treats a SourceScript as a direct color source and a
    /// ColoredLineComponent as an upstream line that has to be filled first; any other value counts
    /// as no source and clears the fill.
    /// </summary>
    [SerializeField]
    public ColorSourceComponent Source;

    /// <summary>
    /// Determines how to extrude line mesh perpendicular to the line itself.
    /// Default value = 0.5 units.
    /// </summary>
    [Range(0.05f, 10.0f)]
    public float LineWidth = 0.5f;

    /// <summary>
    /// Determnies how near the player can put this line above its host surface
    /// Default value = 0.02 unity units
    /// </summary>
    [Range(0.005f, 1.0f)]
    public float SnapDistance = 0.02f;

    /// <summary>
    /// If it used as a source filling other lines, how much is the current fill, in the range [0,1].
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public float FillAmount;

    /// <summary>
    /// If it used as a source filling other lines, how much is the current fill in unity unit
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private float FillDistance;

    /// <summary>
    /// Raycasts pass the bitwise complement of this mask, so snapping and frame detection never hit
    /// colliders on the selected layers.
    /// </summary>
    public LayerMask LayersToIgnore;

    /// <summary>
    /// While true, UpdateLineMesh returns at once, so point edits still change the data but the
    /// mesh, distances and tangent frames are not rebuilt.
    /// </summary>
    [HideInInspector]
    public bool IsLocked;

    /// <summary>
    /// Container of line points/knots
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private List<LinePoint> LinePoints = new List<LinePoint>();

    /// <summary>
    /// Total length of the whole polyline mesh
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private float Length;

    /// <summary>
    /// Total length of the whole polyline mesh
    /// </summary>
    public float TotalLength
    {
        get
        {
            // Only UpdateLineLength refreshes this; after points are edited it keeps its last
            // value until the length or mesh is rebuilt.
            return Length;
        }
    }

    /// <summary>
    /// Reference to mesh filter component
    /// </summary>
    public MeshFilter LineMeshFilter
    {
        private set;
        get;
    }

    /// <summary>
    /// Reference to mesh renderer component
    /// </summary>
    public MeshRenderer LineMeshRenderer
    {
        private set;
        get;
    }

    /// <summary>
    /// Current color of the line
    /// </summary>
    public Color CurrentColor
    {
        private set;
        get;
    }

    /// <summary>
    /// Axis directions probed around each segment midpoint by AutoUpdatePointVectors; the order
    /// matters because a later hit overwrites an earlier one.
    /// </summary>
    private Vector3[] 
        TestDirections = new Vector3[6] { Vector3.up, Vector3.down, Vector3.right, Vector3.left, Vector3.forward, Vector3.back };

    /// <summary>
    /// One-row ramp texture whose pixels up to the fill position are opaque white and the rest a
    /// transparent gray; UpdateColor writes it and hands it to the material as _FillTexture.
    /// </summary>
    private Texture2D AlphaTex;

    /// <summary>
    /// Pixel count of AlphaTex, fixed in Awake from the Length stored at that moment.
    /// </summary>
    private int AlphaTexWidth;

    /// <summary>
    /// Set every Update from the type of Source: HasSource for a SourceScript, HasLineAsSource for
    /// another line; the two conditions exclude each other, so at most one is true.
    /// </summary>
    bool HasSource;
    bool HasLineAsSource;
    public LineFillFXScript FillFx;
    private float lastAmountFill;
    private AudioSource AS;
    /// <summary>
    /// When true, the fill step takes this line's mesh filter out of NonFilledLine and shows this
    /// line's own renderer.
    /// </summary>
    public bool useNFL = true;
    /// <summary>
    /// When false, MergeLines records the merged flag and returns without building a combined mesh.
    /// </summary>
    public bool useMerging = true;

    /// <summary>
    /// Keeps the NonFilledLine removal from repeating every frame; Start resets it.
    /// </summary>
    private bool removedFromNFL;
    /// <summary>
    /// When true, Update restarts the fill from zero and runs the fill step whether or not the
    /// source line is filled; the step clears it again.
    /// </summary>
    public bool shouldRecheck;
    /// <summary>
    /// Tracks whether this line's mesh is counted in the combined mesh; Update compares it with
    /// IsFilled to choose between merging and unmerging.
    /// </summary>
    public bool merged = false;
    /// <summary>
    /// Filters whose meshes are combined into obj. A line fed by another line replaces this list
    /// with the source line's list, so a chain of lines shares one list.
    /// </summary>
    public List<MeshFilter> meshFilters = new List<MeshFilter>();
    /// <summary>
    /// Object holding the combined mesh; the line fed directly by a SourceScript creates it, and
    /// lines downstream of it reuse it.
    /// </summary>
    public GameObject obj;

    public ColoredLineComponent sourcelineAfterMerge;

    private void Awake()
    {
        // The audio source is only created when a sound manager exists, which is why later code
        // checks AS for null before any sound call.
        if (GameSoundManager.Instance != null)
        {
            // Created as a child at the local origin; Update later moves it along the line with
            // the fill edge.
            AS = Object.Instantiate(GameSoundManager.Instance.DefaultAudioSource, transform);
            AS.transform.localPosition = Vector3.zero;
            AS.clip = GameSoundManager.Instance.GamePlaySFX.LoopLine;
            AS.playOnAwake = false;
        }

        if (LineMeshFilter == null)
        {
            LineMeshFilter = GetComponent<MeshFilter>();
        }

        if (LineMeshRenderer == null)
        {
            LineMeshRenderer = GetComponent<MeshRenderer>();
        }
        AlphaTexWidth = (int)(Length / 0.1f);
        AlphaTex = new Texture2D(AlphaTexWidth, 1);
        // Clamp keeps the two ends of the ramp from bleeding into each other when it is sampled at
        // u of 0 or 1.
        AlphaTex.filterMode = FilterMode.Trilinear;
        AlphaTex.wrapMode = TextureWrapMode.Clamp;
    }

    // Use this for initialization
    void Start() {
        // The fill always starts empty when the component starts, whatever value was serialized.
        FillAmount = 0;
        FillDistance = 0;
        lastAmountFill = FillAmount;

        UpdateColor();
        // The fill effect is optional; every later use of FillFx is guarded by a null check.
        if (AssetsContainer.Instance != null && AssetsContainer.Instance.LineFX != null)
        {
            FillFx = Object.Instantiate(AssetsContainer.Instance.LineFX, transform.position, Quaternion.identity, transform);
            FillFx.ShowFx(false, false, false, null);
            // Places the filled-state effect at the line end, facing against the end normal and
            // lifted 0.02 units along it, and the start effect at the first point facing back
            // along the first tangent. The lookups read a segment start and its successor, so the
            // line needs at least two points here.
            FillFx.PlaceFxFilledPositionAndRotation(Quaternion.LookRotation(-LinePoints[GetLastPointAtDistance(TotalLength)].Normal, LocalToWorldDirection(LinePoints[GetLastPointAtDistance(TotalLength)].Tangent)), GetPositionAtDistance(TotalLength, ESpace.Global) + LocalToWorldDirection(LinePoints[GetLastPointAtDistance(TotalLength)].Normal) * 0.02f, Quaternion.LookRotation(-LocalToWorldDirection(LinePoints[GetLastPointAtDistance(0)].Tangent), LinePoints[GetLastPointAtDistance(0)].Normal), GetPositionAtDistance(0, ESpace.Global), transform);
            FillFx.ShowExplosionFx(false);
            FillFx.ShowFilledFx(false);
        }
        removedFromNFL = false;
    }

    // Update is called once per frame
    void Update() {
        // Source is classified again every frame, so reassigning it at run time takes effect on
        // the next Update.
        ColoredLineComponent SourceLine = Source as ColoredLineComponent;
        SourceScript SourceScript = Source as SourceScript;
        HasLineAsSource = SourceLine != null && SourceScript == null;
        HasSource = SourceLine == null && SourceScript != null;

        if (HasSource || HasLineAsSource)
        {
            bool canSetFillValue = true;
            // With shouldRecheck the fill step always runs; without it, a line source has to be
            // filled and this line not yet full, while a direct source only needs this line not
            // yet full.
            if (shouldRecheck)
            {
                if (HasLineAsSource)
                {
                    canSetFillValue = SourceLine.IsFilled();
                }
                else
                {
                    canSetFillValue = true;
                }
            }
            else
            {
                if (HasLineAsSource)
                {
                    canSetFillValue = SourceLine.IsFilled() && FillAmount < 1f;
                }
                else
                {
                    canSetFillValue = FillAmount < 1f ? true : false;
                }
            }
            if (canSetFillValue || shouldRecheck)
            {
                if (useNFL)
                {
                    // && binds tighter than ||, so this runs when this line has not yet been
                    // removed and a NonFilledLine instance exists, or when the instance exists and
                    // its filter list still contains this line's filter.
                    if (!removedFromNFL && NonFilledLine.nfl != null || (NonFilledLine.nfl != null && NonFilledLine.meshFilters.Contains(LineMeshFilter)))
                    {
                        NonFilledLine.RemoveNonFilledLine(LineMeshFilter);
                        LineMeshRenderer.enabled = true;
                        removedFromNFL = true;
                        Debug.Log("Line is now removed from nfl");
                    }
                }

                // A recheck discards any progress so the fill replays from the start.
                if (shouldRecheck)
                {
                    FillAmount = 0;
                    FillDistance = 0;
                    lastAmountFill = FillAmount;
                }
                shouldRecheck = false;

                // FillAmount is zero only on the first frame of a fill run, so the start sound
                // plays once per run.
                if (FillAmount == 0 && AS != null)
                {
                    GameSoundManager.Instance.PlayBeginLineSFX(AS, false);
                }

                // The color is copied every frame from the upstream line's current color or from
                // the source's color.
                CurrentColor = HasLineAsSource ? SourceLine.CurrentColor : SourceScript.Source_Color;
                Debug.Log(gameObject.name + " " + CurrentColor  +"    "+ FillAmount);
               
                // Advances at 10 units per second whatever the length; a 5-unit line fills in half
                // a second, about 0.17 units per frame at 60 frames per second.
                FillDistance += Time.deltaTime * 10f;
                FillDistance = Mathf.Clamp(FillDistance, 0, Length);
                // FillAmount is the covered fraction of Length; with Length 5 and FillDistance 2
                // it is 0.4.
                FillAmount = Mathf.Clamp01(FillDistance / Length);

                UpdateColor();
                if (FillAmount < 1)
                {
                    if (FillFx != null)
                    {
                        FillFx.ShowFx(false, false, true, CurrentColor);
                        // The effect sits slightly ahead of the fill edge, by FillAmount times 0.1
                        // units, so up to 0.1 units ahead at the end.
                        FillFx.transform.position = GetPositionAtDistance(FillDistance + FillAmount * 0.1f, ESpace.Global);
                        // Oriented against the tangent of the segment that contains the fill edge,
                        // with that point's normal as up.
                        FillFx.transform.rotation = Quaternion.LookRotation(-LocalToWorldDirection(LinePoints[GetLastPointAtDistance(FillDistance)].Tangent), LinePoints[GetLastPointAtDistance(FillDistance)].Normal);
                        if (AS != null)
                        {
                            AS.transform.position = GetPositionAtDistance(FillDistance + FillAmount * 0.1f, ESpace.Global);
                        }
                    }

                    Debug.Log("inside Line Can be filled : Fill amount is lower than 1");

                }
                else if (lastAmountFill != FillAmount)
                {
                    // lastAmountFill catches up with FillAmount here, so the end sound and hiding
                    // the effect happen on the first full frame of a run and not on the frames
                    // after it.
                    lastAmountFill = FillAmount;
                    if (FillFx != null)
                    {
                        FillFx.ShowFx(false, false, false, null);
                    }
                    if (AS != null)
                    {
                        GameSoundManager.Instance.PlayEndLineSFX(AS, true);
                    }

                    Debug.Log("inside Line Can be filled : Fill amount greater than 1 and lastfillamount is different than fillamount");

                }
                Debug.Log("Line Can be filled");
            }

            else if (!canSetFillValue && HasLineAsSource && !SourceLine.IsFilled() && FillAmount > 0)
            {
                // Reached when the upstream line has lost its fill while this line still holds
                // some; the fill drops to zero at once rather than draining.
                Debug.Log("Line CanNot be filled");
                if (FillAmount > 0)
                {
                    if (AS != null)
                    {
                        GameSoundManager.Instance.PlayEndLineSFX(AS, true);
                    }
                    FillAmount = 0;
                    FillDistance = 0;
                    lastAmountFill = FillAmount;
                    UpdateColor();
                    if (FillFx != null)
                    {
                        FillFx.ShowFx(false, false, false, null);
                    }

                    Debug.Log("inside Line CanNot be filled fill amount is greater than zero");

                }
            }
        }
        else
        {
            // Without a usable source any fill is cleared immediately, with the turn sound.
            if (FillAmount > 0)
            {
                if (AS != null)
                {
                    GameSoundManager.Instance.PlayTurnLineSFX(AS, true);
                }
                FillAmount = 0;
                FillDistance = 0;
                lastAmountFill = FillAmount;
                UpdateColor();
                if (FillFx)
                {
                    FillFx.ShowFx(false, false, false, null);
                }
                
            }            
        }
        // Merging follows the filled state: a line that has just reached 0.999 joins the combined
        // mesh, and a merged line whose fill dropped leaves it.
        if (IsFilled() && !merged)
        {
            MergeLines(true);
        }else if(merged && !IsFilled())
        {
            MergeLines(false);
        }
    }

    void MergeLines(bool merge = true)
    {
        // The flag is set before the early returns, so with merging disabled Update does not call
        // this again every frame.
        merged = merge;
        if(NonFilledLine.nfl != null)
        {
            if (!NonFilledLine.nfl.useMERGINGLINETOOL)
            {
                return;
            }
        }
        if (!useMerging)
        {
            return;
        }
        Debug.Log("MERGING LINE");
        ColoredLineComponent lineSource = null;
        // A line fed directly by a SourceScript owns the merge object; a line fed by another line
        // adopts that line's object and filter list.
        SourceScript sourceScript = Source as SourceScript;
        if (merge)
        {
            if (sourceScript != null)
            {
                // Created once at the world origin with default rotation and scale, so the world
                // matrices used in CombineMeshFiltersLines place the vertices where the lines are;
                // it takes this line's shared material.
                if (obj == null)
                {
                    obj = new GameObject("lineMerge");
                    obj.AddComponent<MeshFilter>();
                    obj.AddComponent<MeshRenderer>();
                    obj.transform.position = Vector3.zero;
                    obj.GetComponent<MeshRenderer>().sharedMaterial = LineMeshRenderer.sharedMaterial;
                }
                
            }
            else
            {
                // Because meshFilters is assigned the source line's list, the Add below puts this
                // filter into the list shared along the chain.
                lineSource = Source as ColoredLineComponent;
                obj = lineSource.obj;
                meshFilters = lineSource.meshFilters;
            }
            meshFilters.Add(LineMeshFilter);
         
            CombineMeshFiltersLines(merge);
        }
        else
        {
            // Unmerging takes this filter out of the shared list and rebuilds the combined mesh
            // from the lines that remain.
            meshFilters.Remove(LineMeshFilter);
            CombineMeshFiltersLines(merge);           
        }
        merged = merge;
    }

    void CombineMeshFiltersLines(bool merge)
    {
        // Each filter's mesh is baked in world space through its localToWorldMatrix.
        CombineInstance[] combine = new CombineInstance[meshFilters.Count];
        for (int i = 0; i < meshFilters.Count; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }
        // The previous combined mesh is destroyed before a new one replaces it, so rebuilds do not
        // pile up meshes.
        Destroy(obj.GetComponent<MeshFilter>().sharedMesh);
        obj.GetComponent<MeshFilter>().mesh = new Mesh();
        obj.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // A merged line is drawn only through the combined mesh; unmerging shows its own renderer
        // again.
        LineMeshRenderer.enabled = !merge;
    }

    /// <summary>
    /// Color line and its textures when filling
    /// </summary>
    void UpdateColor()
    {
        // Reading material gives this renderer its own material instance, so the color and fill
        // settings do not spread to other lines using the same asset.
        LineMeshRenderer.material.SetColor("_Color", CurrentColor);
        var filledColor = new Color(1f, 1f, 1f, 1f);
        var toFillColor = new Color(0.265f, 0.265f, 0.265f, 0f);

        for (int x = 0; x < AlphaTexWidth; x++)
        {
            // Pixels at or below width times FillAmount are filled; for a 50-pixel ramp at
            // FillAmount 0.3 the boundary is 15, so pixels 0 to 15 are white and 16 to 49 gray.
            float colorValue = AlphaTex.width * FillAmount;
            var rampColor = x <= colorValue ? filledColor : toFillColor;

            AlphaTex.SetPixel(x, 0, rampColor);
        }

        // Apply(true) uploads the pixels and regenerates mipmaps, which the trilinear filter
        // samples.
        AlphaTex.Apply(true);
        LineMeshRenderer.material.SetTexture("_FillTexture", AlphaTex);
        LineMeshRenderer.material.SetFloat("_FillAmount", FillAmount);

        var finalColor = Color.Lerp(LineMeshRenderer.material.GetColor("_Color"), CurrentColor, Time.deltaTime / 0.25f);
        LineMeshRenderer.material.SetColor("_Color", finalColor);
    }

    /// <summary>
    /// Check if line points has any data or not
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
        // A single point passes this check, though meshing and distance queries need two.
        return LinePoints != null && LinePoints.Count >= 1 ? true : false;
    }

    /// <summary>
    /// Return reference to the line points container
    /// </summary>
    /// <returns></returns>
    public List<LinePoint> GetPoints()
    {
        return LinePoints;
    }

    /// <summary>
    /// Return the number of points of this line
    /// </summary>
    /// <returns></returns>
    public int GetPointsCount()
    {
        return LinePoints.Count;
    }

    /// <summary>
    /// If SelectedPoint is null then the new point is inserted at the origin
    /// ELSE
    /// The new point is inserted relative to the position of the selected point
    /// </summary>
    /// <param name="SelectedPoint"></param>
    /// <returns></returns>
    public LinePoint AddNewPoint(LinePoint SelectedPoint = null)
    {
        // The new point's up direction comes from the point before the selected one, or from the
        // selected point when it is first; with no selection it is world up.
        Vector3 PointUpDirection = Vector3.up;

        if (SelectedPoint != null)
        {
            int PointIndex = GetPointIndex(SelectedPoint);

            if (PointIndex > 0)
            {
                PointUpDirection = LinePoints[PointIndex - 1].UpDirection;
            }
            else
            {
                PointUpDirection = SelectedPoint.UpDirection;
            }
        }

        // The new point starts at the selected point's position, so the segment between them has
        // zero length until one of them is moved.
        Vector3 PointPosition = SelectedPoint != null ? SelectedPoint.Position : Vector3.zero;

        LinePoint NewPoint = new LinePoint(PointPosition, PointUpDirection);

        // With a null or unknown selection IndexOf returns -1: on an empty list IsLastPoint(-1) is
        // true and the point is appended, otherwise it is inserted at index 0. A selected last
        // point appends; any other selection inserts right after it.
        if (IsLastPoint(SelectedPoint))
        {
            LinePoints.Add(NewPoint);
        }
        else
        {
            LinePoints.Insert(GetPointIndex(SelectedPoint) + 1, NewPoint);
        }
        // The rebuild refreshes distances and the mesh, and does nothing while IsLocked.
        UpdateLineMesh();

        return NewPoint;
    }

    /// <summary>
    /// Remove line point and return TRUE if done successfully or FALSE if the point doesn't exist
    /// </summary>
    /// <param name="pointToRemove"></param>
    /// <returns></returns>
    public bool RemovePoint(LinePoint pointToRemove)
    {
        if (pointToRemove != null && LinePoints.Contains(pointToRemove))
        {
            LinePoints.Remove(pointToRemove);
            UpdateLineMesh();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Identify if a certin index exist inside the index range of line points container or not.
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    public bool IsValidIndex(int Index)
    {
        return Index >= 0 && Index < LinePoints.Count ? true : false;
    }

    /// <summary>
    /// Get reference for any point of the line points container
    /// </summary>
    /// <param name="PointIndex"></param>
    /// <returns></returns>
    public LinePoint GetPoint(int PointIndex)
    {
        // Returns null rather than throwing for indices outside 0 to Count - 1.
        return IsValidIndex(PointIndex) ? LinePoints[PointIndex] : null;
    }

    /// <summary>
    /// Get index of a certain line point or return -1 when the required point does not exist 
    /// </summary>
    /// <param name="Point"></param>
    /// <returns></returns>
    public int GetPointIndex(LinePoint Point)
    {
        return LinePoints.IndexOf(Point);
    }

    public void SetPointPosition(LinePoint Point, Vector3 NewPosition, ESpace NewPositionSpace)
    {
        // Only the stored position changes; Length, the Distance values and the mesh wait for a
        // later UpdateLineMesh.
        Point.Position = NewPositionSpace == ESpace.Self ? NewPosition : WorldToLocalPosition(NewPosition);
    }

    public void SetPointPosition(int PointIndex, Vector3 NewPosition, ESpace NewPositionSpace)
    {
        // The index overloads read the list directly and do not check the range.
        SetPointPosition(LinePoints[PointIndex], NewPosition, NewPositionSpace);
    }

    public Vector3 GetPointPosition(LinePoint Point, ESpace CoordinateSpace)
    {
        // Global positions go through TransformPoint and so include the transform's position; the
        // direction getters below use TransformDirection, which ignores it.
        return CoordinateSpace == ESpace.Self ? Point.Position : LocalToWorldPosition(Point.Position);
    }

    public Vector3 GetPointPosition(int PointIndex, ESpace CoordinateSpace)
    {
        return GetPointPosition(LinePoints[PointIndex], CoordinateSpace);
    }

    public Vector3 GetPointTangent(LinePoint Point, ESpace CoordinateSpace)
    {
        return CoordinateSpace == ESpace.Self ? Point.Tangent : LocalToWorldDirection(Point.Tangent);
    }

    public Vector3 GetPointTangent(int PointIndex, ESpace CoordinateSpace)
    {
        return GetPointTangent(LinePoints[PointIndex], CoordinateSpace);
    }

    public Vector3 GetPointBiTangent(LinePoint Point, ESpace CoordinateSpace)
    {
        return CoordinateSpace == ESpace.Self ? Point.BiTangent : LocalToWorldDirection(Point.BiTangent);
    }

    public Vector3 GetPointBiTangent(int PointIndex, ESpace CoordinateSpace)
    {
        return GetPointBiTangent(LinePoints[PointIndex], CoordinateSpace);
    }

    public Vector3 GetPointNormal(LinePoint Point, ESpace CoordinateSpace)
    {
        return CoordinateSpace == ESpace.Self ? Point.Normal : LocalToWorldDirection(Point.Normal);
    }

    public Vector3 GetPointNormal(int PointIndex, ESpace CoordinateSpace)
    {
        return GetPointNormal(LinePoints[PointIndex], CoordinateSpace);
    }

    /// <summary>
    /// Set the up vector of a point, return FALSE if the index is not valid
    /// </summary>
    /// <param name="PointIndex"></param>
    /// <param name="NewUpVector"></param>
    public bool SetPointUpVector(int PointIndex, Vector3 NewUpVector)
    {
        if (IsValidIndex(PointIndex))
        {
            // Only UpDirection is written here; the mesh is not rebuilt.
            LinePoints[PointIndex].UpDirection = NewUpVector;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Set the up vector of a point, return FALSE if the point is null or not part of this line
    /// </summary>
    /// <param name="Point"></param>
    /// <param name="NewUpVector"></param>
    public bool SetPointUpVector(LinePoint Point, Vector3 NewUpVector)
    {
        // A point that is not in this line gives index -1, which IsValidIndex rejects, so the call
        // returns false.
        return Point != null ? SetPointUpVector(GetPointIndex(Point), NewUpVector) : false;
    }

    /// <summary>
    /// Convert A given local position to world position relative to the line transform
    /// </summary>
    /// <param name="LocalPosition"></param>
    /// <returns></returns>
    public Vector3 LocalToWorldPosition(Vector3 LocalPosition)
    {
        return transform.TransformPoint(LocalPosition);
    }

    /// <summary>
    /// Convert given vector3 to local space relative to the line transform
    /// </summary>
    /// <param name="WorldPosition"></param>
    /// <returns></returns>
    public Vector3 WorldToLocalPosition(Vector3 WorldPosition)
    {
        return transform.InverseTransformPoint(WorldPosition);
    }

    public Vector3 LocalToWorldDirection(Vector3 LocalDirection)
    {
        return transform.TransformDirection(LocalDirection);
    }

    public Vector3 WorldToLocalDirection(Vector3 WorldDirection)
    {
        return transform.InverseTransformDirection(WorldDirection);
    }

    public bool IsLastPoint(int PointIndex)
    {
        // -1 counts as last only when the list is empty, because Count - 1 is then also -1.
        return PointIndex != GetPointsCount() - 1 ? false : true;
    }

    public bool IsLastPoint(LinePoint Point)
    {
        return IsLastPoint(GetPointIndex(Point));
    }

    public Vector3 GetFirstPointPosition()
    {
        // Needs at least one point.
        return GetPointPosition(0, ESpace.Global);
    }

    public Vector3 GetLastPointPosition()
    {
        return GetPointPosition(GetPointsCount() - 1, ESpace.Global);
    }

    public bool IsFilled()
    {
        // The threshold is 0.999, so a fill within a thousandth of full counts as filled.
        return FillAmount >= 0.999f;
    }

    public Vector3 GetPositionAtDistance(float TestDistance, ESpace PositionSpace)
    {
        // The index names the start of the segment holding TestDistance, so index + 1 is its end.
        int TestPointIndex = GetLastPointAtDistance(TestDistance);

        Vector3 PrevPointPos = LinePoints[TestPointIndex].Position;
        Vector3 NextPointPos = LinePoints[TestPointIndex + 1].Position;

        Vector3 v = NextPointPos - PrevPointPos;

        // d is the fraction along that segment; with points at distances 2 and 5 and TestDistance
        // 3, d is 1/3 and the result lies a third of the way from the earlier point.
        float d = (TestDistance - LinePoints[TestPointIndex].Distance) /
           (LinePoints[TestPointIndex + 1].Distance - LinePoints[TestPointIndex].Distance);

        // Clamping keeps the result on the segment.
        d = Mathf.Clamp01(d);

        return PositionSpace == ESpace.Self ? PrevPointPos + (v * d) : LocalToWorldPosition(PrevPointPos + (v * d));
    }

    public int GetLastPointAtDistance(float TestDistance)
    {
        // When no length is stored yet, the distances are recomputed before they are read.
        if (Length == 0)
        {
            UpdateLineLength();
        }

        // Out-of-range distances map to the ends; anything at or past Length returns the last
        // segment, Count - 2.
        TestDistance = Mathf.Clamp(TestDistance, 0, Length);

        if (TestDistance >= Length)
        {
            return LinePoints.Count - 2;
        }

        // Linear scan for the segment whose start distance is at or below TestDistance and whose
        // end distance is above it; with distances 0, 2 and 5, TestDistance 3 returns 1. If
        // nothing matches, segment 0 is returned.
        for (int i = 0; i < LinePoints.Count - 1; i++)
        {
            if (LinePoints[i].Distance <= TestDistance && LinePoints[i + 1].Distance > TestDistance)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Get the position of the distance travelled after passing a certain percentage to the whole polyline distance
    /// </summary>
    /// <param name="Ratio"></param>
    /// <param name="PositionSpace"></param>
    /// <returns></returns>
    public Vector3 GetPositionAtFillRatio(float Ratio, ESpace PositionSpace)
    {
        if (Length == 0)
        {
            UpdateLineLength();
        }

        // Ratio is clamped first; a ratio of 0.4 on a 5-unit line reads the position 2 units
        // along.
        float TestDistance = Mathf.Clamp01(Ratio) * Length;

        return GetPositionAtDistance(TestDistance, PositionSpace);
    }

    public void UpdateLineLength()
    {
        if (LinePoints == null)
        {
            Length = 0;
            return;
        }

        // Walks the points, writing each one's cumulative distance from the start; points at
        // (0,0,0), (2,0,0) and (2,3,0) get 0, 2 and 5, and Length becomes 5.
        float TotalPathLength = 0;

        if (LinePoints.Count == 1)
        {
            TotalPathLength = 0;
            LinePoints[0].Distance = 0;
        }
        else
        {
            for(int i = 0; i < LinePoints.Count; i++)
            {
                LinePoints[i].Distance = TotalPathLength;
                if (i<LinePoints.Count-1)
                {
                    // Distances are measured between local positions; with scale held at one by
                    // LockRotationAndScale they match world units.
                    TotalPathLength += Vector3.Distance(LinePoints[i].Position, LinePoints[i + 1].Position);
                }
            }           
        }
       
        Length = TotalPathLength;
    }

    public void UpdateLineMesh()
    {        
        if (IsLocked)
        {
            return;
        }

        CheckRenderingComponents();
       
        // With fewer than two points the existing mesh is emptied instead of rebuilt.
        if (LinePoints == null || LinePoints.Count < 2 || LineMeshFilter == null)
        {
            if (LineMeshFilter != null)
            {
                if(LineMeshFilter.sharedMesh != null)
                LineMeshFilter.sharedMesh.Clear();
            }
            return;
        }

        // The order matters: the transform is reset first so local and world directions agree,
        // distances are refreshed before anything reads them, and the tangent frames exist before
        // the quad corners are built from the bitangents.
        LockRotationAndScale();
        UpdateLineLength();
        AutoUpdateAllPointsVectors();

        List<Vector3> QuadsPoints = new List<Vector3>();

        // Two points use the plain quad builder; more points use the builder that joins and miters
        // neighboring quads.
        if (LinePoints.Count == 2)
        {
            CalculateSingleQuadPoints(ref QuadsPoints);
        }
        else if(LinePoints.Count > 2)
        {
            CalculateMultiQuadsPoints(ref QuadsPoints);
        }
        else
        {
            return;
        }

        CreateMeshSection(QuadsPoints);
    }

    /// <summary>
    /// Snap all existing line segments to their host surface
    /// Return TRUE if any of segments have been snapped successfully.
    /// </summary>
    /// <returns></returns>
    public bool SnapLineSegmentsToSurface()
    {
        bool AtLeastOneHit = false;

        // Two passes over all segments: snapping segment i + 1 can move point i + 1 again, which
        // changes segment i, so the second pass revisits segments whose shared points a neighbor
        // moved.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < LinePoints.Count - 1; i++)
            {
                if (SnapSegmentToSurface(i))
                {
                    if (!AtLeastOneHit)
                    {
                        AtLeastOneHit = true;
                    }
                }
            }
        }

        return AtLeastOneHit;
    }

    /// <summary>
    /// Snap a single segment to the surface under it with respect to the snap distance
    /// </summary>
    /// <param name="SegmentStartPointIndex"></param>
    public bool SnapSegmentToSurface(int SegmentStartPointIndex)
    {
        bool ChangesAreApplied = false;

        RaycastHit TestHit = new RaycastHit();

        Vector3 PointAPos = GetPointPosition(SegmentStartPointIndex, ESpace.Global);
        Vector3 PointBPos = GetPointPosition(SegmentStartPointIndex + 1, ESpace.Global);
        Vector3 SegmentNormal = GetPointNormal(SegmentStartPointIndex, ESpace.Global);

        Vector3 TestPosition = (PointAPos + PointBPos) / 2f;

        // The ray starts half a line width above the segment midpoint along its normal and casts
        // back down for up to three widths; with width 0.5 it starts 0.25 units above and reaches
        // 1.5 units.
        bool IsHit = Physics.Raycast(TestPosition + (SegmentNormal * LineWidth * 0.5f), -SegmentNormal, out TestHit, LineWidth * 3, ~LayersToIgnore);

        if (!IsHit)
        {
            return false;
        }

        // Builds a forward direction lying in the hit surface and perpendicular to the bitangent;
        // when the hit normal is parallel to the bitangent the cross product is zero and the
        // point's tangent is used instead.
        Vector3 collTangB = -Vector3.Cross(TestHit.normal, GetPointBiTangent(SegmentStartPointIndex, ESpace.Global)).normalized;

        if (collTangB == Vector3.zero)
        {
            collTangB = GetPointTangent(SegmentStartPointIndex, ESpace.Global);
        }

        // A frame at the hit point with the surface normal as its local y, so in this frame y is
        // the height above the surface.
        Matrix4x4 SnappingPlaneMatrix = Matrix4x4.TRS(TestHit.point, Quaternion.LookRotation(collTangB, TestHit.normal), Vector3.one);
        Matrix4x4 InvSnappingPlaneMatrix = SnappingPlaneMatrix.inverse;

        //Project point A and B on their hit surface 
        Vector3 projectedA = InvSnappingPlaneMatrix.MultiplyPoint3x4(PointAPos);
        // Setting y to SnapDistance and transforming back puts the point on the surface plane and
        // lifts it SnapDistance along the normal, keeping its place within the plane.
        projectedA.y = SnapDistance;
        PointAPos = SnappingPlaneMatrix.MultiplyPoint3x4(projectedA);
        // A move is applied only if it is at least 1.01 times SnapDistance, 0.0202 units at the
        // default, so smaller corrections are ignored.
        if (Vector3.Distance(GetPointPosition(SegmentStartPointIndex, ESpace.Global), PointAPos) >= SnapDistance * 1.01f)
        {
            LinePoints[SegmentStartPointIndex].Position = WorldToLocalPosition(PointAPos);
            ChangesAreApplied = true;
        }

        Vector3 projectedB = InvSnappingPlaneMatrix.MultiplyPoint3x4(PointBPos);
        projectedB.y = SnapDistance;
        PointBPos = SnappingPlaneMatrix.MultiplyPoint3x4(projectedB);
        if (Vector3.Distance(GetPointPosition(SegmentStartPointIndex + 1, ESpace.Global), PointBPos) >= SnapDistance * 1.01f)
        {
            LinePoints[SegmentStartPointIndex + 1].Position = WorldToLocalPosition(PointBPos);
            ChangesAreApplied = true;
        }

        return ChangesAreApplied;
    }

    public bool SnapSegmentToSurface(LinePoint SegmentStartPoint)
    {
        // A last point is mapped to the segment that ends at it; a point not in the line gives -1
        // and fails the index checks.
        int PointIndex = GetPointIndex(SegmentStartPoint);

        if (IsLastPoint(PointIndex))
        {
            PointIndex--;
        }

        return IsValidIndex(PointIndex) && IsValidIndex(PointIndex + 1) ? SnapSegmentToSurface(PointIndex) : false;
    }

    void LockRotationAndScale()
    {
        // Rotation and scale are forced to identity so local directions and lengths equal world
        // ones; the position is left as it is.
        if (transform.rotation != Quaternion.identity)
        {
            transform.rotation = Quaternion.identity;
        }
        if (transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
    }

    void AutoUpdatePointVectors(int Pointindex, ref RaycastHit TestHit)
    {
        // Cleared first so a segment with no nearby collider reports none; its tangent, normal and
        // bitangent then keep their previous values.
        LinePoints[Pointindex].CollisionIsDetected = false;

        Vector3 PointAPosition = GetPointPosition(Pointindex, ESpace.Global);

        Vector3 PointBPosition = GetPointPosition(Pointindex + 1, ESpace.Global);

        Vector3 SegmentCenter = (PointAPosition + PointBPosition) / 2f;

        foreach (Vector3 CustomDirection in TestDirections)
        {
            // Each ray starts 0.1 widths from the midpoint along one axis and casts back through
            // it for 0.4 widths, so it finds surfaces up to 0.3 widths past the midpoint.
            bool IsHit = Physics.Raycast(SegmentCenter + (CustomDirection * LineWidth * 0.1f), -CustomDirection, out TestHit, LineWidth * 0.4f, ~LayersToIgnore);

            // Every hit overwrites the vectors, so the last axis in TestDirections that hits
            // decides the normal.
            if (IsHit)
            {
                LinePoints[Pointindex].CollisionIsDetected = true; ;

                Vector3 UpdatedTangent = WorldToLocalDirection(PointBPosition - PointAPosition).normalized;

                Vector3 UpdatedNormal = WorldToLocalDirection(TestHit.normal.normalized).normalized;

                // The bitangent is the cross of normal and tangent, the sideways direction across
                // the ribbon that the quad builders offset by half the width.
                Vector3 UpdatedBiTangent = WorldToLocalDirection(Vector3.Cross(UpdatedNormal, UpdatedTangent)).normalized;

                LinePoints[Pointindex].Normal = UpdatedNormal;
                LinePoints[Pointindex].BiTangent = UpdatedBiTangent;
                LinePoints[Pointindex].Tangent = UpdatedTangent;
            }
        }

    }

    void AutoUpdatePointVectors(LinePoint Point, ref RaycastHit TestHit)
    {
        AutoUpdatePointVectors(GetPointIndex(Point), ref TestHit);
    }

    void AutoUpdateAllPointsVectors()
    {
        RaycastHit TestHit = new RaycastHit();

        for (int i = 0; i < LinePoints.Count - 1; i++)
        {
            AutoUpdatePointVectors(i, ref TestHit);
        }
        if (IsValidIndex(LinePoints.Count - 1))
        {
            // The last point has no following segment, so it copies the previous tangent;
            // UpdateLineMesh only gets here with at least two points.
            LinePoints[LinePoints.Count - 1].Tangent = LinePoints[LinePoints.Count - 2].Tangent;
        }
    }

    void CheckRenderingComponents()
    {
        if (LineMeshFilter == null)
        {
            LineMeshFilter = GetComponent<MeshFilter>();
        }
        if (LineMeshRenderer == null)
        {
            LineMeshRenderer = GetComponent<MeshRenderer>();
        }
    }

    void CalculateSingleQuadPoints(ref List<Vector3> QuadPoints)
    {
        //Point A Left and right, Point B Left and Right                    
        for (int i = 0; i < LinePoints.Count - 1; i++)
        {
            // Each side is offset from the point by half the width along the start point's
            // bitangent, used at both ends; with width 0.5 the corners lie 0.25 units on each
            // side.
            Vector3 A_Left = LinePoints[i].Position + LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 A_Right = LinePoints[i].Position - LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 B_Left = LinePoints[i + 1].Position + LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 B_Right = LinePoints[i + 1].Position - LinePoints[i].BiTangent * LineWidth / 2f;

            QuadPoints.Add(A_Left);
            QuadPoints.Add(A_Right);
            QuadPoints.Add(B_Left);
            QuadPoints.Add(B_Right);
        }
    }

    void CalculateMultiQuadsPoints(ref List<Vector3> QuadPoints)
    {
        //Point A Left and right, Point B Left and Right     
        for (int i = 0; i < LinePoints.Count - 1; i++)
        {

            // Corners for segment i, using point i's bitangent at both ends before the adjustments
            // below.
            Vector3 A_Left = LinePoints[i].Position + LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 A_Right = LinePoints[i].Position - LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 B_Left = LinePoints[i + 1].Position + LinePoints[i].BiTangent * LineWidth / 2f;

            Vector3 B_Right = LinePoints[i + 1].Position - LinePoints[i].BiTangent * LineWidth / 2f;

            //Remove duplicated A Right and left points
            if (i == LinePoints.Count - 2)
            {
                // last point
                A_Left = QuadPoints[QuadPoints.Count - 2];

                // The last segment starts from the previous quad's end corners and keeps its own
                // unadjusted end corners at the final point.
                A_Right = QuadPoints[QuadPoints.Count - 1];
            }
            else
            {
                if (i != 0)
                {
                    // Middle segments also start from the previous quad's end corners, so
                    // neighboring quads share edge positions.
                    A_Left = QuadPoints[QuadPoints.Count - 2];

                    A_Right = QuadPoints[QuadPoints.Count - 1];
                }

                // DirectionSign tells which side of this segment the next one turns toward, by
                // comparing this tangent with the next bitangent.
                float DirectionSign = Mathf.Sign(Vector3.Dot(LinePoints[i].Tangent, LinePoints[i + 1].BiTangent));

                // One minus the dot of consecutive bitangents grows with the bend: 0 for a
                // straight continuation, 1 for a right angle, 2 for a full reversal.
                float DirectionDotProduct = 1 - Vector3.Dot(LinePoints[i + 1].BiTangent, LinePoints[i].BiTangent);

                // The chord from this point to the point after next, flattened onto this point's
                // surface plane, is compared with the tangent to see whether the path bends here.
                Vector3 PointPDirection = (LinePoints[i + 2].Position - LinePoints[i].Position).normalized;

                PointPDirection = Vector3.ProjectOnPlane(PointPDirection, LinePoints[i].Normal);

                if (Mathf.Abs(Vector3.Dot(LinePoints[i].Tangent, PointPDirection)) <= 1 - Mathf.Epsilon)
                {
                    // The end corners slide along the tangent by DirectionSign times the bend
                    // amount times half the width, in opposite directions on the two sides; at a
                    // right angle with width 0.5 one corner moves 0.25 units forward and the other
                    // 0.25 back, mitering the joint.
                    B_Left = LinePoints[i + 1].Position + (DirectionSign * LinePoints[i].Tangent * DirectionDotProduct * LineWidth / 2f) + (LinePoints[i].BiTangent * LineWidth / 2f);

                    B_Right = LinePoints[i + 1].Position - (DirectionSign * LinePoints[i].Tangent * DirectionDotProduct * LineWidth / 2f) - (LinePoints[i].BiTangent * LineWidth / 2f);
                }
            }

            QuadPoints.Add(A_Left);
            QuadPoints.Add(A_Right);
            QuadPoints.Add(B_Left);
            QuadPoints.Add(B_Right);
        }
    }

    void CreateMeshSection(List<Vector3> QuadsPoints)
    {
        // MeshTangels holds the triangle indices.
        List<Vector3> MeshPoints = new List<Vector3>();
        List<int> MeshTangels = new List<int>();
        int StartPointIndex = 0;
        int RunningPointIndex = 0;
        

        Vector3 leftDown, rightDown, rightTop, leftTop;
        Matrix4x4 mat = new Matrix4x4();
        Matrix4x4 invObjectMatrix = mat.inverse;
        List<Vector2> UVs = new List<Vector2>();

        // Only indices that are multiples of 4 start a quad, so each group of four corners from
        // the builders becomes one quad with its own four vertices.
        for (int k = 0; k < QuadsPoints.Count - 3; k++)
        {
            if (k % 4 == 0)
            {
                // The corner order is A left, A right, B right, B left, a loop around the quad.
                leftDown = QuadsPoints[k + 0];
                rightDown = QuadsPoints[k + 1];
                rightTop = QuadsPoints[k + 3];
                leftTop = QuadsPoints[k + 2];

                //  ABCD boxes
                MeshPoints.Add(leftDown);  // 0
                MeshPoints.Add(rightDown);  // 1
                MeshPoints.Add(rightTop);  // 2
                MeshPoints.Add(leftTop);  // 3

                // Each quad adds triangles (0,1,2) and (0,2,3), offset by the quad's first vertex
                // index.
                int A_Index = RunningPointIndex++;
                int B_Index = RunningPointIndex++;
                int C_Index = RunningPointIndex++;
                int D_Index = RunningPointIndex++;

                // AB
                // CD
                //first face
                MeshTangels.Add(A_Index);
                MeshTangels.Add(B_Index);
                MeshTangels.Add(C_Index);
                //second face
                MeshTangels.Add(A_Index);
                MeshTangels.Add(C_Index);
                MeshTangels.Add(D_Index);

                // Frame at the segment start facing along the segment; a corner's z in it is how
                // far that corner lies ahead of or behind the start point, which captures the
                // mitered shift.
                mat.SetTRS(GetPointPosition(StartPointIndex, ESpace.Global), Quaternion.LookRotation(LocalToWorldDirection(LinePoints[StartPointIndex + 1].Position - LinePoints[StartPointIndex].Position)), Vector3.one);
                invObjectMatrix = mat.inverse;

                Vector3 linSpaceRightDwon = invObjectMatrix.MultiplyPoint3x4(LocalToWorldPosition(leftDown));
                Vector3 linSpaceLeftDwon = invObjectMatrix.MultiplyPoint3x4(LocalToWorldPosition(rightDown));

                // The same frame at the segment end, so the end corners' z is measured from the
                // end point.
                mat.SetTRS(GetPointPosition(StartPointIndex + 1, ESpace.Global), Quaternion.LookRotation(LocalToWorldDirection(LinePoints[StartPointIndex + 1].Position - LinePoints[StartPointIndex].Position)), Vector3.one);
                invObjectMatrix = mat.inverse;

                Vector3 linSpaceLeftTop = invObjectMatrix.MultiplyPoint3x4(LocalToWorldPosition(rightTop));
                Vector3 linSpaceRightTop = invObjectMatrix.MultiplyPoint3x4(LocalToWorldPosition(leftTop));

                // assume the uv to be from 0 to 1, and aligned with mesh scale
                UVs.Add(new Vector2((LinePoints[StartPointIndex].Distance + linSpaceRightDwon.z) / Length, 0f));
                // U is distance along the whole line divided by Length, and V is 0 on the left
                // side and 1 on the right; a corner 0.1 units past a point at distance 2 on a
                // 5-unit line gets u 0.42.
                UVs.Add(new Vector2((LinePoints[StartPointIndex].Distance + linSpaceLeftDwon.z) / Length, 1f));
                UVs.Add(new Vector2((LinePoints[StartPointIndex + 1].Distance + linSpaceLeftTop.z) / Length, 1f));
                UVs.Add(new Vector2((LinePoints[StartPointIndex + 1].Distance + linSpaceRightTop.z) / Length, 0f));

                // StartPointIndex follows the quad number, so quad n uses points n and n + 1.
                StartPointIndex++;
            }
        }

        if (LineMeshFilter == null)
        {
            LineMeshFilter = GetComponent<MeshFilter>();
        }
        
            // The existing mesh is reused and cleared rather than replaced.
            if (LineMeshFilter.sharedMesh == null)
        {
            LineMeshFilter.sharedMesh = new Mesh();
        }

        Mesh meshNew = LineMeshFilter.sharedMesh;

        meshNew.Clear();
        meshNew.vertices = MeshPoints.ToArray();
        meshNew.triangles = MeshTangels.ToArray();
        meshNew.uv = UVs.ToArray();
        // The second UV channel receives the same coordinates.
        meshNew.uv2 = UVs.ToArray();
        // Normals are recomputed from the new triangles.
        meshNew.RecalculateNormals();
        LineMeshFilter.sharedMesh = meshNew; ;
    }

    /// <summary>
    /// Start a new line in the target point and return it, this point will be the first point of new line
    /// </summary>
    /// <param name="TargetPoint"></param>
    /// <returns></returns>
    public ColoredLineComponent BreakAt(LinePoint TargetPoint)
    {
        // Null, the first point or the last point returns null, since one of the two parts would
        // have no segment.
        if (TargetPoint == null || IsLastPoint(TargetPoint) || GetPointIndex(TargetPoint) == 0)
        {
            return null;
        }

        int StartIndex = GetPointIndex(TargetPoint);
        int EndIndex = LinePoints.Count;

        List<LinePoint> LineDataBreaked = new List<LinePoint>();

        Vector3 BreakPosition = LocalToWorldPosition(TargetPoint.Position);

        // Copies from the break point to the end, so the break point belongs to both lines; with 5
        // points and a break at index 2 the new line gets copies of points 2, 3 and 4.
        for (int i = StartIndex; i < EndIndex; i++)
        {
            LineDataBreaked.Add(new LinePoint(LinePoints[i]));
        }

        // Removes Count - StartIndex - 1 points from the end, leaving points 0 to StartIndex; in
        // the same example points 3 and 4 go and point 2 stays as this line's last point.
        for (int i = StartIndex + 1; i < EndIndex; i++)
        {
            LinePoints.RemoveAt(LinePoints.Count - 1);
        }

        UpdateLineMesh();

        string DefaultGameObjectName = gameObject.name;

        gameObject.name = DefaultGameObjectName + "_Part01";

        // The new object is placed at the break point's world position, so after SetLine converts
        // positions its first point sits at the local origin.
        GameObject LineBreakedParty = new GameObject(DefaultGameObjectName + "_Part02");

        LineBreakedParty.transform.position = BreakPosition;

        // Adding the component runs its Awake right away, and the required MeshFilter and
        // MeshRenderer are added with it.
        ColoredLineComponent LinePartComponent = LineBreakedParty.AddComponent<ColoredLineComponent>();

        // The copies are handed over with this line as the reference for width, snap distance,
        // ignored layers, coordinate conversion and material.
        LinePartComponent.SetLine(LineDataBreaked, this);

        return LinePartComponent;

    }

    void SetLine(List<LinePoint> PointsList, ColoredLineComponent BreakedLine = null)
    {
        if (BreakedLine != null)
        {
            LineWidth = BreakedLine.LineWidth;

            SnapDistance = BreakedLine.SnapDistance;

            LayersToIgnore = BreakedLine.LayersToIgnore;

            foreach (LinePoint Point in PointsList)
            {
                // Points arrive in the old line's local space; they go to world space through that
                // line and back into this line's local space.
                Point.Position = BreakedLine.LocalToWorldPosition(Point.Position);
                Point.Position = WorldToLocalPosition(Point.Position);
            }
        }

        // The list is taken over directly, not copied.
        LinePoints = PointsList;

        UpdateLineMesh();

        if (BreakedLine != null)
        {
            // The shared material is assigned after the mesh build, so the new line uses the same
            // material asset as the old one.
            LineMeshRenderer.sharedMaterial = BreakedLine.LineMeshRenderer.sharedMaterial;
        }
    }

    public void ToggleLock()
    {
        // Only flips the flag; the mesh is not touched.
        IsLocked = !IsLocked;
    }

    public void InvertLine()
    {
        // Reverses the order in place; distances, tangent frames and the mesh keep their old
        // values until UpdateLineMesh runs.
        LinePoints.Reverse();
    }

}
