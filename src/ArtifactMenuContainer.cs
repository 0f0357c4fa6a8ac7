/*
 * Drives a 3D artifact mesh that acts as a menu button. While the button is selected, each frame
 * turns MeshPivotTransform from the InputsManager swipe vector, using the axis mapping, inversion
 * and speed from MainMenuArtifactsManager. The first frame that really changes the rotation hides
 * the rotation tutorial. Clicks go to MainMenuArtifactsManager.OnArtifactSelected, and selection
 * changes show or hide the tutorial when the manager allows it, while hover keeps unselected
 * buttons highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

//used to interact with menu button meshes
public class ArtifactMenuContainer : UIMeshButton
{
    //------------------------------------------------------------------------------
    // VARIABLES
    //------------------------------------------------------------------------------
    
    public Transform MeshPivotTransform;
    public RectTransform TextRectTransform;
    public Text CollectedArtifactsText;
    
    //------------------------------------------------------------------------------
    // PRIVATE FUNCTIONS
    //------------------------------------------------------------------------------

    public override void Awake()
    {
        // Both states start false after the base setup; SetSelected here goes through the override
        // below, so it can also hide the rotation tutorial.
        base.Awake();

        //init
        SetSelected(false);
        SetHighlighted(false);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        //only do this if this button is selected
        if (IsSelected == true)
        {
            //we keep track of the current rotation
            Vector3 LookDirection = MeshPivotTransform.position - Camera.main.transform.position;
            LookDirection = LookDirection.normalized;
            float LookAngle = Vector3.Angle(LookDirection, Camera.main.transform.forward);   

            if (LookAngle > MainMenuArtifactsManager.Instance.LookAngleToAbortZoomIn)
            {
            }
          
            //Keep track of the current rotation
            Quaternion CurrentRotation = MeshPivotTransform.rotation;

            Vector3 RotationAxisVector = Vector3.zero;

            bool IsRotationInverted = (MainMenuArtifactsManager.Instance.RotationType == EArtifactMenuRotationType.INVERTED);

            // Inverted mode swaps and negates the swipe components: swipe (2, 1) gives MouseX -2,
            // MouseY 1 normally, and MouseX 1, MouseY -2 when inverted.
            float MouseX = IsRotationInverted ? InputsManager.Instance.CurrentSwipeVector.y : -InputsManager.Instance.CurrentSwipeVector.x;
            float MouseY = IsRotationInverted ? -InputsManager.Instance.CurrentSwipeVector.x : InputsManager.Instance.CurrentSwipeVector.y;

            //Set rotation axis according to the rotation controls
            switch (MainMenuArtifactsManager.Instance.RotationAxis)
            {
                case EArtifactMenuRotationAxis.XY:
                    RotationAxisVector = new Vector3(MouseX, MouseY, 0f);
                    break;
                case EArtifactMenuRotationAxis.XZ:
                    RotationAxisVector = new Vector3(MouseX, 0f, MouseY);
                    break;
                case EArtifactMenuRotationAxis.YZ:
                    RotationAxisVector = new Vector3(0f, MouseX, MouseY);
                    break;
            }
            // The axis is taken in world space, and the angle per frame is speed times frame time,
            // e.g. 60 * 0.02 = 1.2 degrees.
            MeshPivotTransform.Rotate(RotationAxisVector, MainMenuArtifactsManager.Instance.RotationSpeed * Time.deltaTime, Space.World);

            // Comparing against the rotation saved before Rotate means only a frame in which the
            // mesh actually turned hides the tutorial.
            if (CurrentRotation != MeshPivotTransform.rotation && MainMenuArtifactsManager.Instance.CanShowRotationTutorial == true)
            {
                MainMenuArtifactsManager.Instance.HideRotationTutorial(true);
            }

        }
    }

    //this button was clicked
    protected override void OnClicked()
    {
        //report this to the menu manager
        MainMenuArtifactsManager.Instance.OnArtifactSelected(this);
    }

    public override void SetSelected(bool Selected)
    {
        base.SetSelected(Selected);

        //manage the artifact's tutorials as well
        if (MainMenuArtifactsManager.Instance.CanShowRotationTutorial == true)
        {
            // IsSelected is read after the base call, so the branch follows the state the base
            // call leaves.
            if (IsSelected == true)
            {
                MainMenuArtifactsManager.Instance.ShowRotationTutorial();
            }
            else
            {
                MainMenuArtifactsManager.Instance.HideRotationTutorial(false);
            }
        }
    }

    //the mouse just entered the mesh
    public override void OnOverStart()
    {
        base.OnOverStart();

        if (IsHighlighted == false)
        {
            SetHighlighted(true);
        }
    }

    public override void SetHighlighted(bool Highlighted)
    {
        base.SetHighlighted(Highlighted);
    }

    //the mouse is over the mesh
    public override void OnOverUpdate(Vector3 HitPosition)
    {
        base.OnOverUpdate(HitPosition);

        // A selected button loses its highlight even while hovered, and an unselected one regains
        // it, which also covers selection changing while the cursor stays on the mesh.
        if (IsHighlighted == true && IsSelected == true)
        {
            SetHighlighted(false);
        }
        else if (IsHighlighted == false && IsSelected == false)
        {
            SetHighlighted(true);
        }
    }

    //the mouse just left the mesh
    public override void OnOverEnd()
    {
        base.OnOverEnd();

        if (IsHighlighted == true)
        {
            SetHighlighted(false);
        }
    }

    public void UpdateCollectedPiecesText(int Count)
    {
        // Format "0" writes the plain integer, e.g. 2 gives "2/3"; the total of three is fixed
        // here.
        CollectedArtifactsText.text = Count.ToString("0") + "/3";
    }
}
