public enum EArtifactPosition { LEFT, CENTER, RIGHT };
public enum EArtifactMenuRotationAxis { XY, XZ, YZ };
public enum EArtifactMenuRotationType { NORMAL, INVERTED };

/// <summary>
/// An artifact of the main menu's gallery and the position it starts at.
/// </summary>
[System.Serializable]
public struct FArtifactMenuContainer
{
    public EArtifactPosition StartPosition;
    public ArtifactMenuContainer ContainerScript;
}
