/*
 * Shared test fixture: it resets engine and script statics, builds components on new GameObjects
 * and captures console output. Because every test leans on this static state, test parallelisation
 * is switched off for the assembly. Each test class calls Reset from its constructor before
 * building anything.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the engine stand-in and the scripts' static state back before each test, and builds
/// GameObjects as the editor would.
/// </summary>
static class TestScene
{
    public static void Reset()
    {
        Host.Reset();
        // These BookControl collections are private, so reflection fetches each one and calls its
        // public parameterless Clear.
        foreach (string field in new[] { "interactablePreventors", "breakCommandListeners" })
        {
            object value = typeof(BookControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            value.GetType().GetMethod("Clear").Invoke(value, null);
        }
        BookControl.currentView = BookView.ChapterView;
        BookControl.editMode = false;
        BookControl.developerMode = false;
        BookInteractionElement.bookInteractionElements.Clear();
        BookInteractionElement.activeElementHierarchy.Clear();
        BookInteractionElement.interactionPossible = true;
        BookInteractionElement.debugTouchFirstFingerDown = false;
        BookInteractionElement.touch1Element = null;
        BookInteractionElement.touch2Element = null;
        BookInteractionElement.zoomingElement = null;
        BookPageView.pages.Clear();
        BookPageView.activePage = null;
        BookTextData.currentMarking = null;
        BookContentTextMarkingData.lastUsedColor = 0;
        CoreUIObject.ClearList();
        CoreLanguageSystem.supportedLanguages = null;
        CoreBase.appHasSound = true;
        Application.isMobilePlatform = false;
        SceneManager.LoadScene(string.Empty);
        PlayerPrefs.DeleteAll();
        GUIUtility.systemCopyBuffer = string.Empty;
        UICamera.currentTouchID = -1;
    }

    /// <summary>
    /// The object is parented before the component is added, so the component already sees its
    /// parent when it is created.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>What the action printed (Debug.Log, Application.OpenURL and Quit print).</summary>
    public static string Output(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter old = Console.Out;
        // Output goes to Console.Out, which is swapped for a string writer. The finally block
        // restores the old writer even when the action throws, and the exception then propagates.
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
