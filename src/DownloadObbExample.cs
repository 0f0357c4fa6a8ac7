/*
 * On Android, Start sets the static obbIsHere flag when GooglePlayDownloader reports an expansion
 * path and a main OBB path under it; on other platforms the flag stays false. DownloadMissingData
 * shows a message, waits eight seconds, then calls GooglePlayDownloader.FetchOBB.
 */
using System.Collections;


using UnityEngine;

using UnityEngine.UI; 



public class DownloadObbExample : MonoBehaviour
{

    public Text textOUTPUT, MainPAthtextOUTPUT, PatchPathOUTPUT, FetchOutPut;
    public static bool obbIsHere = false;

    void Start()
    {
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            return;
        }

        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath != null)
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
            if (mainPath == null)
            {
                return;
            }
            obbIsHere = true;
        }
    }

    public void DownloadMissingData()
    {

        textOUTPUT.text = "The Download Will Start Shortly Please remove your phone from the headset";
        StartCoroutine(StartFetchingData());

    }
    IEnumerator StartFetchingData()
    {
        // Leaves time for the user to act on the message shown before the fetch starts.
        yield return new WaitForSeconds(8);
        GooglePlayDownloader.FetchOBB();
    }
}
