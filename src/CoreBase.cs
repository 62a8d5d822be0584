using UnityEngine;

/// <summary>
/// The Core's start in a scene: builds the options menu and reports screen size changes.
/// </summary>
public class CoreBase : MonoBehaviour
{
    public static bool appHasSound = true;

    public static bool isMobile
    {
        get { return Application.isMobilePlatform; }
    }

    public static bool isStandalone
    {
        get { return !isMobile; }
    }

    ScreenSupplier screenSupplier = new ScreenSupplier();

    void Awake()
    {
        CoreUIOptionsMenu.Init();
    }

    void Update()
    {
        // The first frame counts as a change, so listeners lay out once at start.
        if (screenSupplier.sizeChanged)
        {
            CoreEventSystem.DispatchEvent("CoreScreenEvent_resolutionChange");
            CoreEventSystem.DispatchEvent(new UIScreenEvent("UIScreenEvent_resolutionChange", UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight));
        }
    }
}
