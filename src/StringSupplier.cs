public class StringSupplier
{
    /// <summary>
    /// Ordinal comparison; two nulls are equal.
    /// </summary>
    public static bool CheckStringsEqual(string a, string b)
    {
        return string.Equals(a, b, System.StringComparison.Ordinal);
    }
}
