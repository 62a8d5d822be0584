using UnityEngine;

public class CoreUpdateManager
{
    /// <summary>
    /// Where the newest version number is read; a file on this machine by default.
    /// </summary>
    public static string versionUrl = "file://" + Application.streamingAssetsPath + "/version.txt";

    /// <summary>
    /// Logs when a newer version than Application.version is there; a manual check also logs when
    /// there is none or the check failed.
    /// </summary>
    public static void CheckForUpdates(bool manual)
    {
        WWW www = new WWW(versionUrl);
        System.Version newest;
        if (www.error != null || !System.Version.TryParse(www.text.Trim(), out newest))
        {
            if (manual)
            {
                Debug.Log("Update check failed: " + (www.error ?? "no version in " + versionUrl));
            }
            return;
        }
        if (newest > System.Version.Parse(Application.version))
        {
            Debug.Log("Update available: " + newest);
        }
        else if (manual)
        {
            Debug.Log("No update available: " + Application.version + " is the newest version");
        }
    }
}
