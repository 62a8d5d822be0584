public class DebugSupplier
{
    /// <summary>
    /// Prefixes the message with its type and importance, e.g. "[FAIL|MEDIUM] message".
    /// </summary>
    public static string GetMessage(string message, DebugType type, DebugImportance importance)
    {
        return "[" + type + "|" + importance + "] " + message;
    }
}
