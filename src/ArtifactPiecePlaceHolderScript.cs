/*
 * Declares an empty Unity component whose explicit constructor does nothing.
 */
using UnityEngine;

public class ArtifactPiecePlaceHolderScript : MonoBehaviour
{
	public ArtifactPiecePlaceHolderScript ()
	{
	}
}
