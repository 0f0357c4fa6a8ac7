// Coloured lines, connectors and the colour mixer: the content of level 2 and the turning wheel of
// level 12, and the line-effect prefab of the AssetsContainer.
//
// Level 2 (root "Lines" at (2,0,0), beside the way to Pad2; positions in it; the player looks along +z):
//   Source (-7,1,4) red, with Indicator, Effect and Light; LineA from it, LineA2 fed by LineA, up to
//   Turner (0,1,4): a RotatingTarget turned 90° about z off its TurnerTarget; a swipe while holding it
//   turns it by 90°. Its ConnectorScript joins LineA2 -> LineB (on the block) -> LineC when aligned;
//   its connectorEvent hides Blocker; its child TurnerState (ConnectorState) is the input state of
//   Relay (2.5,1,4), a chained connector in place: LineC -> LineD (on the relay) -> LineE -> Mixer.
//   Source2 (6,1,7) blue -> LineF -> Mixer (3,1,7): target colour (0.5,0,0.5), output LineG; its
//   success event opens Gate (3,1,9.5). NonFilledLines batches the unfilled lines.
// Level 12 (root "Wheel12" at (2,0,0)): Source12 (0,1,4) green feeds WheelLine on Wheel (a
//   RotatingTarget turned 90° about z); turned into place, the line's end meets OutLine's start
//   (SpecialSourceLine12) and SpecialConnector12 compares Wheel with WheelMark.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
    // The line-effect prefab that each line instantiates, kept out of the scene.
    static LineFillFXScript LineFx()
    {
        GameObject prefabs = New("LinePrefabs");
        prefabs.SetActive(false);
        var fx = Add<LineFillFXScript>("LineFX", prefabs.transform);
        fx.lineMovementFx = FxRenderer("Moving", fx.transform).gameObject;
        fx.FinishedFillingFx = FxRenderer("Finished", fx.transform).gameObject;
        fx.FilledFX = New("Filled", fx.transform);
        FxRenderer("Glow", fx.FilledFX.transform);
        fx.FxExplosionParent = New("Explosions", fx.transform).transform;
        return fx;
    }

    static ParticleSystemRenderer FxRenderer(string name, Transform parent)
    {
        var renderer = Add<ParticleSystemRenderer>(name, parent);
        renderer.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
        return renderer;
    }

    // A line with its points (local to the line), fed by the source.
    static ColoredLineComponent Line(string name, Transform parent, Vector3 position, ColorSourceComponent source, params Vector3[] points)
    {
        var line = Add<ColoredLineComponent>(name, parent, position);
        line.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Line"));
        line.Source = source;
        foreach (Vector3 point in points)
            line.GetPoints().Add(new LinePoint(point, Vector3.up));
        line.UpdateLineMesh();
        return line;
    }

    static SourceScript ColorSource(string name, Transform parent, Vector3 position, Color color)
    {
        var source = Add<SourceScript>(name, parent, position);
        source.SourceColor = color;
        source.SourceMeshIndicator = Add<MeshRenderer>("Indicator", source.transform);
        source.SourceMeshIndicator.sharedMaterial = new Material(Shader.Find("Standard"));
        source.SourceMeshIndicatorList = new List<MeshRenderer>();
        source.SourceEffect = FxRenderer("Effect", source.transform).gameObject.AddComponent<ParticleSystem>();
        source.SourceLight = Add<Light>("Light", source.transform);
        return source;
    }

    // A block the player turns by 90° about z with a swipe while holding it; left at identity so that
    // the lines built on it keep an identity rotation (turn it off its target afterwards).
    static RotatingTarget Turnable(string name, Transform parent, Vector3 position)
    {
        var block = Add<RotatingTarget>(name, parent, position);
        block.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
        block.rotateObj = block.gameObject;
        block.minDistance = 10;
        block.interactifObj = Add<MeshRenderer>("Switch", block.transform).gameObject;
        block.interactifObj.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        block.mSwitcher = new Material(Shader.Find("Standard")) { name = "Held" };
        return block;
    }

    static void LinesContents()
    {
        Transform root = New("Lines", null, new Vector3(2, 0, 0)).transform;
        SourceScript source = ColorSource("Source", root, new Vector3(-7, 1, 4), Color.red);
        ColoredLineComponent lineA = Line("LineA", root, new Vector3(-7, 1, 4), source, Vector3.zero, new Vector3(5, 0, 0));
        ColoredLineComponent lineA2 = Line("LineA2", root, new Vector3(-2, 1, 4), lineA, Vector3.zero, new Vector3(1.5f, 0, 0));

        RotatingTarget turner = Turnable("Turner", root, new Vector3(0, 1, 4));
        Transform target = New("TurnerTarget", root, turner.transform.localPosition).transform;
        var connector = turner.gameObject.AddComponent<ConnectorScript>();
        connector.TargetTransform = target;
        connector.InputSourceLine = lineA2;
        connector.InputLine = Line("LineB", turner.transform, new Vector3(-0.5f, 0, 0), null, Vector3.zero, new Vector3(1, 0, 0));
        connector.OutputLine = Line("LineC", root, new Vector3(0.5f, 1, 4), null, Vector3.zero, new Vector3(1.5f, 0, 0));
        var blockerEvent = turner.gameObject.AddComponent<connectorEvent>();
        blockerEvent.compareWith = target;
        blockerEvent.GameObjectTohide = Add<MeshRenderer>("Blocker", root, new Vector3(0, 2.5f, 4)).gameObject;
        var turnerState = Add<ConnectorState>("TurnerState", turner.transform);
        turnerState.getParentPos = true;
        turnerState.TargetTransform = target;
        turner.transform.localRotation = Quaternion.Euler(0, 0, 90);

        // the chained connector, in place
        var relayState = Add<ConnectorState>("Relay", root, new Vector3(2.5f, 1, 4));
        relayState.TargetTransform = New("RelayTarget", root, relayState.transform.localPosition).transform;
        var relay = relayState.gameObject.AddComponent<ConnectorScript>();
        relay.stateConnectorInput = turnerState;
        relay.InputSourceLine = connector.OutputLine;
        relay.InputLine = Line("LineD", relay.transform, new Vector3(-0.5f, 0, 0), null, Vector3.zero, new Vector3(1, 0, 0));
        relay.OutputLine = Line("LineE", root, new Vector3(3, 1, 4), relay.InputLine, Vector3.zero, new Vector3(0, 0, 3));

        // the mixer: red from the relay and blue from the second source make its target colour
        var mixer = Add<MixerScript>("Mixer", root, new Vector3(3, 1, 7));
        mixer.SourceMeshIndicator = Add<MeshRenderer>("Indicator", mixer.transform);
        mixer.SourceMeshIndicator.sharedMaterial = new Material(Shader.Find("Standard"));
        mixer.SourceMeshIndicatorList = new List<MeshRenderer>();
        var targetIndicator = Add<MeshRenderer>("TargetIndicator", mixer.transform, Vector3.up);
        targetIndicator.sharedMaterial = new Material(Shader.Find("Standard"));
        mixer.indicatorMeshsTarget = new List<MeshRenderer> { targetIndicator };
        mixer.TargetColor = new Color(0.5f, 0, 0.5f, 1);
        SourceScript source2 = ColorSource("Source2", root, new Vector3(6, 1, 7), Color.blue);
        mixer.Inputs = new[] { relay.OutputLine, Line("LineF", root, new Vector3(6, 1, 7), source2, Vector3.zero, new Vector3(-3, 0, 0)) };
        mixer.Outputs = new[] { Line("LineG", root, new Vector3(3, 1, 7), null, Vector3.zero, new Vector3(0, 0, 2)) };
        mixer.checkEvenOutput = true;
        GameObject gate = Add<MeshRenderer>("Gate", root, new Vector3(3, 1, 9.5f)).gameObject;
        gate.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
        mixer.SuccessEvent = new UnityEvent();
        mixer.SuccessEvent.AddListener(() => gate.SetActive(false));
        mixer.Conterevent = new UnityEvent();

        Add<NonFilledLine>("NonFilledLines", root);
    }

    static void Level12Contents()
    {
        Transform root = New("Wheel12", null, new Vector3(2, 0, 0)).transform;
        SourceScript source = ColorSource("Source12", root, new Vector3(0, 1, 4), Color.green);
        RotatingTarget wheel = Turnable("Wheel", root, new Vector3(0, 1, 4));
        ColoredLineComponent wheelLine = Line("WheelLine", wheel.transform, Vector3.zero, source, Vector3.zero, new Vector3(1.5f, 0, 0));
        var special = wheelLine.gameObject.AddComponent<SpecialSourceLine12>();
        special.outPutSourceLine = Line("OutLine", root, new Vector3(1.5f, 1, 4), null, Vector3.zero, new Vector3(2.5f, 0, 0));
        var connector = Add<SpecialConnector12>("Connector12", root);
        connector.part1 = wheel.transform;
        connector.part2 = New("WheelMark", root, wheel.transform.localPosition).transform;
        connector.part1SrcLine = new List<SpecialSourceLine12> { special };
        wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
        Add<NonFilledLine>("NonFilledLines", root);
    }
}
