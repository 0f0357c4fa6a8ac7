using UnityEngine;

/// <summary>
/// A struct which is responsible about the current level state of an artifact. Wether one exists or not or if collected or not.
/// </summary>
[System.Serializable]
public struct FLevelArtifactStatus
{
	[SerializeField]
	public FArtifactPieceInfo ArtifactPieceInfo;
	public bool ContainsAnArtifact;
	public bool ArtifactIsCollected;

	/// <summary>
	/// Initializes a new instance of the <see cref="FLevelArtifactStatus"/> struct.
	/// </summary>
	/// <param name="ContainsArtifact">Does this level artifact contain an artifact.</param>
	/// <param name="IsCollected">Is the artifact being collected.</param>
	/// <param name="PieceInfo">The artifact piece information (the reward depends on it).</param>
	public FLevelArtifactStatus(bool ContainsArtifact, bool IsCollected,FArtifactPieceInfo PieceInfo = new FArtifactPieceInfo())
	{
		ContainsAnArtifact = ContainsArtifact;
		ArtifactIsCollected = IsCollected;
		ArtifactPieceInfo = PieceInfo;
	}
}
