/// <summary>
/// Importance levels for debug messages; MEDIUM is the only one defined.
/// </summary>
public enum DebugImportance
{
    MEDIUM
}
