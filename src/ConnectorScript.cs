/*
 * Decides which colored line feeds this connector's InputLine and OutputLine. With a
 * ConnectorState on the same object, Update mirrors that state and the optional input and output
 * states, and can chain from an upstream connector's InputLine. Without one, the connector runs
 * its own alignment test against TargetTransform and connects only once alignment has held long
 * enough. The turnedOff, inputSourceLineFilled and OutputDisconnected flags make connect and
 * disconnect work happen once per transition rather than every frame.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ConnectorScript : MonoBehaviour
{
    public Transform TargetTransform;
    public ColoredLineComponent InputSourceLine;
    //InputLine represents the line before Center, and OutputLine represents the line after Center
    public ColoredLineComponent InputLine, OutputLine;
    /// <summary>
    /// Found on this GameObject in Start; when present, Update takes the state-driven branch and
    /// always returns before the distance test.
    /// </summary>
    private ConnectorState stateConnector;
    public ConnectorState stateConnectorInput;
    public ConnectorState stateConnectorOutput;
    [Range(0, 1)]
    public float MinTimeToDetectionConnection = 0.15f;
    /// <summary>
    /// Seconds the alignment has held without a break; reset to zero as soon as alignment fails.
    /// </summary>
    public float CurrentConnectionTime { get; private set; }
    public bool getParentPos;
    private Transform transformToCompareTo;
    /// <summary>
    /// inputSourceLineFilled stops ActivateFxLine from re-running each frame once the fill effects
    /// are on; OutputDisconnected records that OutputLine.Source was already cleared.
    /// </summary>
    private bool inputSourceLineFilled, OutputDisconnected = true;
    public float ToleranceDistance = 0.05f;
    /// <summary>
    /// Starts true so the first successful alignment counts as a fresh connection and plays the
    /// snap sound and explosion.
    /// </summary>
    [HideInInspector]
    public bool turnedOff = true;

    void Start()
    {
        CurrentConnectionTime = 0f;
        if (getParentPos)
        {
            // With getParentPos the parent's pose is tested, falling back to this transform when
            // there is no parent.
            transformToCompareTo = transform.parent == null ? transform : transform.parent;
        }
        else
        {
            transformToCompareTo = transform;
        }
        // Makes the InputLine's parent a child of the compared transform, so the line moves with
        // the piece being tested.
        if (InputLine != null && InputLine.transform.parent != transformToCompareTo)
        {
            InputLine.transform.parent.SetParent(transformToCompareTo);
        }
        stateConnector = GetComponent<ConnectorState>();
    }

    /// <summary>
    /// Switching off always hides the given line's fill effect and InputLine's explosion and fill
    /// effects. Switching on acts only when the given line reports IsFilled; otherwise
    /// inputSourceLineFilled stays false and Update tries again next frame.
    /// </summary>
    private void ActivateFxLine(ColoredLineComponent line, bool isActive)
    {
        if (!isActive)
        {
            line.FillFx.ShowFilledFx(isActive);
            InputLine.FillFx.ShowExplosionFx(isActive);
            InputLine.FillFx.ShowFilledFx(isActive);
            inputSourceLineFilled = isActive;
            return;
        }
        else if (line.IsFilled())
        {
            line.FillFx.ShowFilledFx(isActive);

            if (OutputLine != null)
            {
                InputLine.FillFx.ShowExplosionFx(isActive);
                InputLine.FillFx.ShowFilledFx(isActive);
            }
            inputSourceLineFilled = isActive;
            return;
        }
    }

    void Update()
    {
        if (stateConnector != null)
        {
            // Sources are cleared only on the on-to-off transition; turnedOff keeps this from
            // repeating every frame.
            if (stateConnector.turnedOff)
            {
                if (!turnedOff)
                {
                    InputLine.Source = null;
                    if (inputSourceLineFilled) ActivateFxLine(InputLine, false);

                    if (OutputLine != null && !OutputDisconnected)
                    {
                        OutputDisconnected = true;
                        OutputLine.Source = null;
                    }
                    turnedOff = true;
                }

                return;
            }

            turnedOff = false;

            // Input priority: the upstream connector's InputLine when it is attached and on, else
            // InputSourceLine while the input state is on, else no source.
            if (stateConnectorInput != null)
            {
                if (stateConnectorInput.attachedConnector != null && !stateConnectorInput.turnedOff)
                {
                    InputLine.Source = stateConnectorInput.attachedConnector.InputLine;
                    if (!inputSourceLineFilled)
                        ActivateFxLine(stateConnectorInput.attachedConnector.InputLine, true);
                }
                else if (!stateConnectorInput.turnedOff)
                {
                    InputLine.Source = InputSourceLine;
                    if (!inputSourceLineFilled && InputSourceLine != null)
                        ActivateFxLine(InputSourceLine, true);
                }
                else
                {
                    InputLine.Source = null;
                }
            }
            else if (InputSourceLine != null)
            {
                InputLine.Source = InputSourceLine;
                if (!inputSourceLineFilled)
                    ActivateFxLine(InputSourceLine, true);
            }

            // An output state that is off cuts OutputLine once and skips the reconnection below.
            if (stateConnectorOutput != null && stateConnectorOutput.turnedOff)
            {
                if (!OutputDisconnected)
                {
                    OutputDisconnected = true;
                    OutputLine.Source = null;
                }
                return;
            }

            if (OutputLine != null)
            {
                OutputLine.Source = InputLine;
                OutputDisconnected = false;
            }

            return;
        }
        else if (InputLine == null || InputSourceLine == null)
        {
            return;
        }

        if (TargetTransform == null)
        {
            return;
        }

        // Aligned means within ToleranceDistance in world position and under 4 degrees between
        // local rotations. With the defaults, 0.04 units and 3 degrees counts as aligned; 0.06
        // units does not.
        if (Vector3.Distance(transformToCompareTo.position, TargetTransform.position) <= ToleranceDistance &&
            Mathf.Abs(Quaternion.Angle(transformToCompareTo.localRotation, TargetTransform.localRotation)) < 4f)
        {
            CurrentConnectionTime += Time.deltaTime;
            // Alignment must hold past MinTimeToDetectionConnection; with 0.15 at 60 frames per
            // second that takes about ten frames.
            if (CurrentConnectionTime > MinTimeToDetectionConnection)
            {
                if (!inputSourceLineFilled && !turnedOff)
                    ActivateFxLine(InputSourceLine, true);

                // turnedOff still being true here marks the first frame of a new connection, so
                // the snap sound and explosion play once before it is cleared.
                if (turnedOff && InputSourceLine != null)
                {
                    if (GameSoundManager.Instance != null)
                    {
                        GameSoundManager.Instance.PlayBeginSnapStoneSFX(GameSoundManager.Instance.OneShotAudioSource2D, true);
                    }
                    InputSourceLine.FillFx.ShowExplosionFx(true);
                    ActivateFxLine(InputSourceLine, true);
                }

                turnedOff = false;
                InputLine.Source = InputSourceLine;

                if (OutputLine != null)
                {
                    OutputLine.Source = InputLine;
                }
            }
        }
        else
        {
            CurrentConnectionTime = 0f;

            // Cleanup runs once per break. Resetting inputSourceLineFilled lets the fill effects
            // play again on the next connection.
            if (!turnedOff)
            {
                InputLine.Source = null;
                if (InputSourceLine != null)
                {
                    InputSourceLine.FillFx.ShowExplosionFx(false);

                    if (OutputLine != null)
                    {
                        InputLine.FillFx.ShowExplosionFx(false);
                    }
                }

                if (OutputLine != null)
                {
                    OutputLine.Source = null;
                }
                turnedOff = true;
                inputSourceLineFilled = false;
            }
        }
    }
}
