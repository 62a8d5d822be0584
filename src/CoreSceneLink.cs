/// <summary>
/// One scene entry: its scene name, title or guid, and the neighbouring entries on each side.
/// </summary>
public class CoreSceneLink
{
    public string sceneName;
    public string titleOrGuid;
    public CoreSceneLink leftNeighbour;
    public CoreSceneLink rightNeighbour;
}
