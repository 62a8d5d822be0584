using UnityEngine.EventSystems;

public class CoreUISupplier
{
    /// <summary>
    /// Leaves nothing selected for keyboard or controller navigation.
    /// </summary>
    public static void RemoveNavigationSelection()
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
