/*
 * Typed wrappers around Resources.Load that log each failed load and return null in that case. A
 * path helper turns a full file path into the form these loaders take.
 */
using System;
using UnityEngine;

public static class ResourceSupplier {

    /// <summary>
    /// Example: "Assets\Resources\Icons\a.png" becomes "Icons/a". The first "resources/" is found
    /// ignoring case. If it is missing, an error is logged and the normalized path is returned with
    /// its extension still attached.
    /// </summary>
    public static string GetResourcePartOfFullPath(string fullPath) {
        string filePath = fullPath.Replace("\\", "/");

        string resourceSubstring = "resources/";
        int index = filePath.ToLower().IndexOf(resourceSubstring);
        if(index != -1) {
            // The last four characters are cut because a dot plus a three-letter extension is
            // assumed. Longer or missing extensions cut into the name.
            filePath = filePath.Substring(index + resourceSubstring.Length, filePath.Length - index - resourceSubstring.Length - 4); //-4 for the file type suffix
        }
        else {
            Debug.LogError(DebugSupplier.GetMessage("'resources' not found in path", DebugType.FAIL, DebugImportance.MEDIUM));
        }

        return filePath;
    }

    /// <summary>
    /// Callers must check for null, since a missing asset is only logged.
    /// </summary>
    public static object LoadResource(string file, Type type) {
        object resource = Resources.Load(file, type);
        if(resource == null) {
            Debug.Log("failed to load Resource: " + file);
        }
        return resource;
    }

    public static Texture2D LoadTexture2D(string file) {
        // The "as" cast also gives null when the asset exists but has a different type, so that
        // case logs the same message.
        var resource = Resources.Load(file, typeof(Texture2D)) as Texture2D;
        if(resource == null) {
            Debug.LogFormat("<size=25><color=#ffff00>failed to load Resource: </color><color=#ffffff>" + file + "</color></size>");
        }
        return resource;
    }

    public static Sprite LoadSprite(string file) {
        var resource = Resources.Load(file, typeof(Sprite)) as Sprite;
        if(resource == null) {
            Debug.LogFormat("<size=25>failed to load Resource: <color=#ffffff>" + file + "</color></size>");
        }
        return resource;
    }

    public static AudioClip LoadAudio(string file) {
        var resource = Resources.Load(file, typeof(AudioClip)) as AudioClip;
        if(resource == null) {
            Debug.LogFormat("<size=25>failed to load Resource: <color=#ffffff>" + file + "</color></size>");
        }
        return resource;
    }

    /// <summary>
    /// The text is read only after the null check, so a missing asset returns null instead of
    /// throwing.
    /// </summary>
    public static string LoadText(string file) {
        var resource = Resources.Load(file, typeof(TextAsset)) as TextAsset;
        if(resource == null) {
            Debug.LogFormat("<size=25>failed to load Resource: <color=#ffffff>" + file + "</color></size>");
            return null;
        }
        return resource.text;
    }

    public static Material LoadMaterial(string file) {
        var resource = Resources.Load(file, typeof(Material)) as Material;
        if(resource == null) {
            Debug.LogFormat("<size=25>failed to load Resource: <color=#ffffff>" + file + "</color></size>");
        }
        return resource;
    }

    public static GameObject LoadGameObject(string file) {
        var resource = Resources.Load(file, typeof(GameObject)) as GameObject;
        if(resource == null) {
            Debug.LogFormat("<size=25>failed to load Resource: <color=#ffffff>" + file + "</color></size>");
        }
        return resource;
    }
}
