using UnityEngine;

public enum EArtifactType { ELEPHANT, KNIFE, MASK };
public enum EArtifactPieceType { PIECE_01, PIECE_02, PIECE_03 };

/// <summary>
/// An artifact piece and the level (build index) it lies in.
/// </summary>
[System.Serializable]
public struct FArtifactPieceInfo
{
    public EArtifactType ArtifactType;
    public EArtifactPieceType ArtifactPieceType;
    public int LevelIndex;

    public static bool operator ==(FArtifactPieceInfo PieceInfo, int Index)
    {
        return PieceInfo.LevelIndex == Index;
    }

    public static bool operator !=(FArtifactPieceInfo PieceInfo, int Index)
    {
        return PieceInfo.LevelIndex != Index;
    }

    // The piece's save name.
    public override string ToString()
    {
        return SavingSystemStaticLibrary.GetArtifactPieceSaveName(ArtifactType, ArtifactPieceType);
    }
}

/// <summary>
/// The three pieces of an artifact.
/// </summary>
[System.Serializable]
public struct FArtifactPieces
{
    public GameObject[] Pieces;

    public GameObject GetPiece(int Index)
    {
        return Pieces[Index];
    }

    public GameObject GetPiece(EArtifactPieceType PieceType)
    {
        return GetPiece((int)PieceType);
    }
}
