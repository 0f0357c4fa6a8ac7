/*
 * Moves the player along the camera's gaze. Update does nothing in scenes whose name contains
 * "demo" in any case, or while the game is paused. Under the controller scheme the player moves
 * only while the click button is held. On other schemes each mouse release toggles continuous
 * movement. The first click hides the tutorial object. It also clears the laser flag whenever
 * InsideASphere.count is below 12.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCharacterFly : MainCharacterBase
{
    private static MainCharacterFly m_Instance;
    public GameObject tutoHide;

    public int sphereCount;

    public float MoveSpeed;
    bool m_startMove;

    public Rigidbody rigidBody;

    private bool isDemo;

    public bool isFirstClick = true;

    public override void Awake()
    {
        base.Awake();

        isDemo = SceneManager.GetActiveScene().name.ToLower().Contains("demo");
    }

    public override void Start()
    {
        base.Start();

        sphereCount = 0;
        m_startMove = false;
    }

    public override void Update()
    {
        base.Update();

        if (isDemo)
        {
            return;
        }

        if (InGameMenuManager.GameIsPaused)
        {
            return;
        }

        if (DetectionComponent.Instance.canThrowLaser)
        {
            if (InsideASphere.count < 12)
            {
                DetectionComponent.Instance.canThrowLaser = false;
            }
        }

        if (PlatformDetector.Instance.currentControlScheme == EOControlScheme.DAYDREAM)
        {
            if (GvrController.ClickButton)
            {
                // Controller movement ignores m_startMove, so motion stops as soon as the button is
                // released.
                rigidBody.position += Camera.main.transform.forward * MoveSpeed * Time.deltaTime;

                if (isFirstClick)
                {
                    onMouseClick();
                }
            }
        }
        else
        {

            if (Input.GetMouseButtonUp(0))
            {
                onMouseClick();
            }

            if (m_startMove)
            {
                // Scaling by deltaTime makes MoveSpeed units per second; for example, 5 at 60 fps
                // moves about 0.083 per frame.
                rigidBody.position += Camera.main.transform.forward * MoveSpeed * Time.deltaTime;
            }

        }
    }

    private void onMouseClick()
    {
        // The toggle runs before the first-click check, so every click starts or stops movement.
        m_startMove = !m_startMove;

        if (!isFirstClick)
        {
            return;
        }

        if (isFirstClick)
        {
            isFirstClick = false;

            if (tutoHide)
            {
                tutoHide.SetActive(false);
            }
        }

    }

    /// <param name="IsEnabled">New enabled value.</param>
    public void SetPlayerEnabled(bool IsEnabled)
    {
        // An inactive object gets no Update calls, so movement halts too.
        gameObject.SetActive(IsEnabled);
    }

}
