/*
 * Parses the scene list once, on first access, into a chain of links, and finds the active scene
 * by matching its name against that chain. Loading goes through a link's scene name and then
 * announces the change through the event system.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// The app's scenes in order, from core_static/scenes ("sceneName;titleOrGuid" a line); each one's
/// neighbours are the lines before and after it.
/// </summary>
public class CoreSceneManager
{
    /// <summary>
    /// Shared fallback returned when no link matches; every field is null as constructed here.
    /// </summary>
    public static CoreSceneLink unknownScene = new CoreSceneLink();

    static List<CoreSceneLink> _links;

    static List<CoreSceneLink> links
    {
        get
        {
            if (_links == null)
            {
                _links = new List<CoreSceneLink>();
                foreach (string line in ResourceSupplier.LoadText("core_static/scenes").Split('\n'))
                {
                    string[] fields = line.Trim().Split(';');
                    // Lines without exactly two fields are skipped and stay out of the neighbour
                    // chain, because each new link joins the last one added. For lines A;x, B;y
                    // and C;z, B gets A on its left and C on its right, while A has no left
                    // neighbour and C no right one.
                    if (fields.Length != 2)
                    {
                        continue;
                    }
                    CoreSceneLink link = new CoreSceneLink();
                    link.sceneName = fields[0];
                    link.titleOrGuid = fields[1];
                    if (_links.Count > 0)
                    {
                        link.leftNeighbour = _links[_links.Count - 1];
                        link.leftNeighbour.rightNeighbour = link;
                    }
                    _links.Add(link);
                }
            }
            return _links;
        }
    }

    /// <summary>
    /// The link of the active scene, or unknownScene.
    /// </summary>
    public static CoreSceneLink currentScene
    {
        get
        {
            // A linear search compares each link's scene name with SceneSupplier.currentScene, and
            // the first match wins if a name appears twice.
            foreach (CoreSceneLink link in links)
            {
                if (link.sceneName == SceneSupplier.currentScene)
                {
                    return link;
                }
            }
            return unknownScene;
        }
    }

    public static void LoadScene(CoreSceneLink link)
    {
        // The event is dispatched only after LoadScene returns, so listeners run after the load
        // call.
        SceneManager.LoadScene(link.sceneName);
        CoreEventSystem.DispatchEvent("CoreSceneEvent_sceneStateChange");
    }
}
