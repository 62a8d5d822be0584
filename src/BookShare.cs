using System.IO;
using UnityEngine;

public class BookShare
{
    public enum ShareType
    {
        NATIVE_SHARE_SCREENSHOT
    }

    /// <summary>
    /// Takes a screenshot to persistentDataPath and hands the file on to be opened.
    /// </summary>
    public static void CreateShare(ShareType type)
    {
        string file = Path.Combine(Application.persistentDataPath, "share_screenshot.png");
        ScreenCapture.CaptureScreenshot(file);
        Application.OpenURL("file://" + file);
    }
}
