/*
 * Keeps the sound-muted flag in PlayerPrefs as the integer 1 or 0.
 */
using UnityEngine;

public class CoreBasePrefs
{
    public static bool soundMuted
    {
        // Only a stored 1 reads as muted; a missing key defaults to 0.
        get { return PlayerPrefs.GetInt("CoreBasePrefs_soundMuted", 0) == 1; }
        set { PlayerPrefs.SetInt("CoreBasePrefs_soundMuted", value ? 1 : 0); }
    }
}
