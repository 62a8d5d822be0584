/// <summary>
/// Media file kinds; IMAGE is the only kind GetMediaFile is called with.
/// </summary>
public enum BookMediaFileType
{
    IMAGE
}
