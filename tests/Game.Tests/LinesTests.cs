using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Coloured lines, connectors and the colour mixer (J13, J14, J15) in level 2: Source -> LineA ->
// LineA2 -> Turner (LineB) -> LineC -> Relay (LineD) -> LineE -> Mixer <- LineF <- Source2; Mixer ->
// LineG, its success opens Gate. Level 12: the wheel's line meets OutLine when turned into place.
public class LinesTests
{
    static ColoredLineComponent Line(string path)
    {
        return Play.Find(path).GetComponent<ColoredLineComponent>();
    }

    static string LastSound(string linePath)
    {
        return Play.Find(linePath + "/DefaultAudioSource(Clone)").GetComponent<AudioSource>().lastOneShot.name;
    }

    // Holds the block by dwelling on it, then swipes on the controller: it turns by 90°.
    static Host Turn(Host host, string block)
    {
        return host.Do("controller on", "look " + block, "wait 1.5", "swipe 1 0", "wait 3");
    }

    // J13: the source fills its line at 10 units a second with its colour, effect and sounds; the next line follows.
    [Fact]
    public void SourceFillsItsLineThenTheNext()
    {
        var host = Play.Start("--scene", "lvl02").Do("wait 0.25");
        ColoredLineComponent line = Line("Lines/LineA"), next = Line("Lines/LineA2");
        Assert.InRange(line.FillAmount, 0.4f, 0.6f);
        Assert.Equal(Color.red, line.CurrentColor);
        Assert.True(line.FillFx.lineMovementFx.activeSelf);
        Assert.Equal(Color.red, line.FillFx.lineMovementFx.GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor"));
        Assert.Equal("BeginLineSfx", LastSound("Lines/LineA"));
        Assert.Equal(0f, next.FillAmount);
        Assert.Contains(next.LineMeshFilter, NonFilledLine.meshFilters);

        host.Do("wait 0.5");
        Assert.True(line.IsFilled());
        Assert.False(line.FillFx.lineMovementFx.activeSelf);
        Assert.Equal("EndLine", LastSound("Lines/LineA"));
        Assert.True(next.IsFilled());
        Assert.Equal(Color.red, next.CurrentColor);
        Assert.DoesNotContain(next.LineMeshFilter, NonFilledLine.meshFilters);
        Assert.Contains(Line("Lines/LineC").LineMeshFilter, NonFilledLine.meshFilters);
    }

    // A removed point leaves the drawn line; a source without a single indicator tints its list.
    [Fact]
    public void RemovedPointLeavesTheLineAndListIndicatorsTakeTheSourceColour()
    {
        Play.Start("--scene", "lvl02").Do("wait 1");
        ColoredLineComponent line = Line("Lines/LineA");
        Assert.True(line.RemovePoint(line.GetPoint(1)));
        Assert.Empty(line.LineMeshFilter.sharedMesh.vertices);

        var source = new GameObject("ListSource");
        source.SetActive(false);
        var script = source.AddComponent<SourceScript>();
        script.SourceColor = Color.green;
        script.SourceMeshIndicatorList = new List<MeshRenderer> { source.AddComponent<MeshRenderer>() };
        script.SourceMeshIndicatorList[0].sharedMaterial = new Material(Shader.Find("Standard"));
        source.SetActive(true);
        Assert.Equal(Color.green, script.SourceMeshIndicatorList[0].sharedMaterial.color);
    }

    // J14: turning the block into line (by the controller's swipe) joins its lines, through the chained relay; turning it away cuts them.
    [Fact]
    public void TurningTheBlockIntoLineJoinsItsLines()
    {
        var lines = new[] { "Lines/Turner/LineB", "Lines/LineC", "Lines/Relay/LineD", "Lines/LineE" };
        var host = Play.Start("--scene", "lvl02").Do("wait 2");
        Assert.Equal(0f, Line(lines[0]).FillAmount);
        Assert.True(Play.Find("Lines/Blocker").activeSelf);

        // without the controller, the touchpad does not answer
        host.Do("look Lines/Turner", "wait 1.5", "swipe 1 0", "wait 3");
        Assert.Equal(0f, Line(lines[0]).FillAmount);

        Turn(host, "Lines/Turner");
        Assert.Equal("BeginSnapStone", Play.Find("GameSoundManager(Clone)/OneShot").GetComponent<AudioSource>().lastOneShot.name);
        foreach (string path in lines)
        {
            Assert.True(Line(path).IsFilled(), path);
            Assert.Equal(Color.red, Line(path).CurrentColor);
        }
        Assert.False(Play.Find("Lines/Blocker").activeSelf);

        Turn(host, "Lines/Turner");
        foreach (string path in lines)
            Assert.Equal(0f, Line(path).FillAmount);
        Assert.Equal("TurnLine", LastSound(lines[0]));
        Assert.Equal("EndLine", LastSound(lines[3]));
        Assert.True(Line("Lines/LineA2").IsFilled());
    }

    // J15: the mixer shows the average of its filled inputs, feeds it on and opens the gate at its target colour.
    [Fact]
    public void MixerTakesTheAverageOfItsFilledInputs()
    {
        var host = Play.Start("--scene", "lvl02").Do("wait 2");
        Material indicator = Play.Find("Lines/Mixer/Indicator").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(new Color(0, 0, 1, 2), indicator.color);
        Assert.Equal(new Color(0.5f, 0, 0.5f, 1), Play.Find("Lines/Mixer/TargetIndicator").GetComponent<Renderer>().sharedMaterial.color);
        Assert.True(Play.Find("Lines/Gate").activeSelf);

        Turn(host, "Lines/Turner").Do("wait 1");
        Assert.Equal(new Color(0.5f, 0, 0.5f, 1.5f), indicator.color);
        Assert.True(Line("Lines/LineG").IsFilled());
        Assert.Equal(new Color(0.5f, 0, 0.5f, 1.5f), Line("Lines/LineG").CurrentColor);
        Assert.False(Play.Find("Lines/Gate").activeSelf);
    }

    // A mixer showing a fake colour at its target, with no single indicator and an empty output slot, still succeeds.
    [Fact]
    public void MixerWithAFakeColourAndAnEmptyOutputSlotSucceeds()
    {
        var host = Play.Start("--scene", "lvl02");
        var mixer = Play.Find("Lines/Mixer").GetComponent<MixerScript>();
        mixer.UseFakeColor = true;
        mixer.SourceMeshIndicator = null;
        mixer.Outputs = new[] { Line("Lines/LineG"), null };
        Turn(host.Do("wait 2"), "Lines/Turner").Do("wait 1");
        Assert.True(Line("Lines/LineG").IsFilled());
        Assert.Equal(Color.white, Line("Lines/LineG").CurrentColor);
        Assert.False(Play.Find("Lines/Gate").activeSelf);
    }

    // A line fed by a line waits until that line is full; when its source is lost it empties at once.
    [Fact]
    public void LineFillsBehindAFullLineAndDrainsWhenItsSourceIsLost()
    {
        var host = Play.Start("--scene", "lvl02").Do("wait 0.4");
        ColoredLineComponent line = Line("Lines/LineA"), next = Line("Lines/LineA2");
        Assert.False(line.IsFilled());
        Assert.Equal(0f, next.FillAmount);

        host.Do("wait 0.5");
        Assert.True(next.IsFilled());
        SourceScript source = (SourceScript)line.Source;
        line.Source = null;
        host.Do("wait 0.05");
        Assert.Equal(0f, line.FillAmount);
        Assert.Equal("TurnLine", LastSound("Lines/LineA"));
        Assert.Equal(0f, next.FillAmount);
        Assert.Equal("EndLine", LastSound("Lines/LineA2"));

        line.Source = source;
        host.Do("wait 1");
        Assert.True(next.IsFilled());
    }

    // The connector joins when its block is within 0.05 units and under 4° of its target, for over 0.15 s.
    [Fact]
    public void ConnectorJoinsWithinItsTolerance()
    {
        var host = Play.Start("--scene", "lvl02").Do("wait 1");
        Transform block = Play.Find("Lines/Turner").transform;
        ColoredLineComponent line = Line("Lines/Turner/LineB");
        block.localRotation = Quaternion.Euler(0, 0, 5);
        host.Do("wait 0.5");
        Assert.Null(line.Source);
        Assert.True(Play.Find("Lines/Turner/TurnerState").GetComponent<ConnectorState>().turnedOff);

        block.localRotation = Quaternion.Euler(0, 0, 3);
        host.Do("wait 0.1");
        Assert.Null(line.Source);
        host.Do("wait 0.1");
        Assert.Same(Line("Lines/LineA2"), line.Source);
        Assert.False(Play.Find("Lines/Turner/TurnerState").GetComponent<ConnectorState>().turnedOff);

        block.localPosition += new Vector3(0.06f, 0, 0);
        host.Do("wait 0.05");
        Assert.Null(line.Source);
        block.localPosition -= new Vector3(0.02f, 0, 0);
        host.Do("wait 0.2");
        Assert.Same(Line("Lines/LineA2"), line.Source);
    }

    // A chained connector with no line to take from leaves its line unfed when its input joins.
    [Fact]
    public void ChainedConnectorWithoutASourceLineStaysUnfed()
    {
        var host = Play.Start("--scene", "lvl02").Do("wait 1");
        Play.Find("Lines/Relay").GetComponent<ConnectorScript>().InputSourceLine = null;
        Assert.DoesNotContain("Exception", host.Output("controller on", "look Lines/Turner", "wait 1.5", "swipe 1 0", "wait 3"));
        Assert.True(Line("Lines/LineC").IsFilled());
        Assert.Null(Line("Lines/Relay/LineD").Source);
    }

    // Level 12: the wheel's line feeds the output line while its end meets the output's start.
    [Fact]
    public void WheelTurnedIntoPlaceFeedsTheOutputLine()
    {
        var host = Play.Start("--scene", "lvl12").Do("wait 2");
        ColoredLineComponent output = Line("Wheel12/OutLine");
        Assert.Null(output.Source);

        Turn(host, "Wheel12/Wheel");
        Assert.Same(Line("Wheel12/Wheel/WheelLine"), output.Source);
        Assert.True(output.IsFilled());
        Assert.Equal(Color.green, output.CurrentColor);

        Turn(host, "Wheel12/Wheel");
        Assert.Null(output.Source);
        Assert.Equal(0f, output.FillAmount);
    }
}
