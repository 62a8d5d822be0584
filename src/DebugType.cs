/// <summary>
/// Kinds of debug message; FAIL is the only one defined.
/// </summary>
public enum DebugType
{
    FAIL
}
