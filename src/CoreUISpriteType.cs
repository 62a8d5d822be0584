/// <summary>
/// Lists seven icon sprites, including separate sound-off and sound-on icons.
/// </summary>
public enum CoreUISpriteType
{
    ICON_LAYOUT,
    ICON_NEWS,
    ICON_INFO,
    ICON_SETTINGS,
    ICON_RESET,
    ICON_SOUND_OFF,
    ICON_SOUND_ON
}
