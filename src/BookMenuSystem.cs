using UnityEngine;

public class BookMenuSystem : MonoBehaviour
{
    public static BookMenuSystem instance;

    public BookTopSubMenu[] menus = new BookTopSubMenu[0];

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Closes every menu; with noAnimation they are faded out at once.
    /// </summary>
    public void CloseAllMenus(bool noAnimation = false)
    {
        foreach (BookTopSubMenu menu in menus)
        {
            menu.Close();
            if (noAnimation)
            {
                menu.canvasGroup.alpha = 0f;
            }
        }
    }
}
