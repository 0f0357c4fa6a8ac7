/*
 * Counts merged pieces and shows the PS effect once the count reaches the list size; a timed
 * coroutine can enable a teleport door.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MergedPiece : MonoBehaviour
{
    private int mergedPieceCount = 0;
    public List<GameObject> pieceToMerge = new List<GameObject>();

    public TeleportDoor TD;
    public bool goToNextLevel = false;

    public GameObject PS;
    public void CheckIfAllMerged()
    {
        // With three listed pieces, the third MergeNewPiece call shows PS and later calls keep it
        // shown.
        if (mergedPieceCount >= pieceToMerge.Count)
        {
            PS.SetActive(true);
        }
        else if (pieceToMerge.Count == 0)
        {

            PS.SetActive(true);
        }
    }

    public void MergeNewPiece()
    {
        mergedPieceCount++;
        Debug.Log("mergwe");
        CheckIfAllMerged();
    }

    /// <summary>
    /// The caller must start this with StartCoroutine; the door is enabled only when goToNextLevel
    /// is set.
    /// </summary>
    public IEnumerator WaitForDoorOpening(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);

        if (goToNextLevel && TD != null)
        { TD.enabled = true; }
    }
}
