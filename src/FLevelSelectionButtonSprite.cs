using UnityEngine;

/// <summary>
/// The sprites of a level selection button: normal when the level is reached, grayscale when locked.
/// </summary>
[System.Serializable]
public struct FLevelSelectionButtonSprite
{
    public Sprite NormalSprite;
    public Sprite GrayscaleSprite;
}
