using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A UI Button that uses a mesh with a material (disabled/enabled) to indicate selected/deselected state.
/// </summary>
public class UIMeshButton : MenuButtonScript
{
    /// <summary>
    /// Gets a value indicating whether this <see cref="UIMeshButton"/> is selected.
    /// </summary>
    /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
    public bool IsSelected { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="UIMeshButton"/> is highlighted.
    /// </summary>
    public bool IsHighlighted { get; private set; }

    /// <summary>
    /// The mesh that will be used to indicate selection or highlight.
    /// </summary>
    public MeshRenderer HighlightMeshMesh;

    /// <summary>
    /// Should this object remain highlighted when selected and mouse is not over it. 
    /// </summary>
    public bool KeepHighlightedWhenSelected = false;


    public override void Awake()
    {
        base.Awake();
        SetSelected(false);
        SetHighlighted(false);
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    #region Main Logic
    public virtual void SetSelected(bool Selected)
    {
        IsSelected = Selected;
        if (KeepHighlightedWhenSelected && IsSelected && !IsHighlighted)
        {
            SetHighlighted(true);
        }
        else if (!IsSelected && IsHighlighted)
        {
            SetHighlighted(false);
        }
    }

    public virtual void SetHighlighted(bool Highlighted)
    {
        HighlightMeshMesh.enabled = Highlighted;
        IsHighlighted = Highlighted;
    }
    #endregion

    #region Interaction
    public override void OnOverStart()
    {
        base.OnOverStart();
        if (!IsHighlighted)
        {
            SetHighlighted(true);
        }
    }

    public override void OnOverUpdate(Vector3 HitPosition)
    {
        base.OnOverUpdate(HitPosition);
        if (!KeepHighlightedWhenSelected && IsHighlighted && IsSelected)
        {
            // Allow deselecting
            SetHighlighted(false);
        }
        else if (!IsHighlighted && !IsSelected)
        {
            // Default over behaviour
            SetHighlighted(true);
        }
    }

    public override void OnOverEnd()
    {
        base.OnOverEnd();
        if (KeepHighlightedWhenSelected && IsSelected)
        {
            return;
        }

        if (IsHighlighted)
        {
            SetHighlighted(false);
        }
    }
    #endregion

}
