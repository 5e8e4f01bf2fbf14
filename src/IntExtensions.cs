using System.Globalization;

public static class IntExtensions
{
    private static readonly string[] Cache = new string[1000];

    /// <summary>
    /// The invariant text of value; those below 1000 are made once and kept.
    /// </summary>
    public static string ToStringFast(this int value)
    {
        if (value < 0 || value >= Cache.Length)
            return value.ToString(CultureInfo.InvariantCulture);
        return Cache[value] ?? (Cache[value] = value.ToString(CultureInfo.InvariantCulture));
    }
}
