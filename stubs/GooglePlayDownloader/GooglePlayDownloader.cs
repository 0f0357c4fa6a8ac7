// Stand-in for the Google Play OBB Downloader plugin (the store and the device's expansion-file
// folder): the game runs as on the device, the folder is the one the host names, and the store
// cannot be reached. Written for the headless build from the game's calls.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    /// <summary>
    /// The expansion-file folder, set by the host from its --obb option; null when none.
    /// </summary>
    public static string ExpansionFilePath { get; set; }

    public static bool RunningOnAndroid()
    {
        return true;
    }

    public static string GetExpansionFilePath()
    {
        return ExpansionFilePath;
    }

    /// <summary>
    /// The first main.*.obb file in the folder (by name), or null.
    /// </summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return FirstFile(expansionFilePath, "main.*.obb");
    }

    /// <summary>
    /// The first patch.*.obb file in the folder (by name), or null.
    /// </summary>
    public static string GetPatchOBBPath(string expansionFilePath)
    {
        return FirstFile(expansionFilePath, "patch.*.obb");
    }

    public static void FetchOBB()
    {
        Debug.Log("GooglePlayDownloader: the store cannot be reached, nothing was fetched");
    }

    private static string FirstFile(string folder, string pattern)
    {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return null;
        }
        string[] files = Directory.GetFiles(folder, pattern);
        if (files.Length == 0)
        {
            return null;
        }
        Array.Sort(files, StringComparer.Ordinal);
        return files[0];
    }
}
