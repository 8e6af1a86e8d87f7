/*
 * Converts enum members to upper-case wire names with underscores, and back again, with parsing
 * that returns null instead of throwing.
 */
using System.Text;

namespace JalneTec.RalriTia.BusinessObject;

public static class FixtureTypeExtensions
{
    public static string ToWireName<TEnum>(this TEnum value)
        where TEnum : struct, Enum
    {
        var s = value.ToString();
        var sb = new StringBuilder(s.Length + 4);
        for (int i = 0; i < s.Length; i++)
        {
            // An underscore goes before an upper-case letter that follows a non-upper-case one:
            // "ColorWheel" gives "COLOR_WHEEL", while "DMXMode" gives "DMXMODE" because M follows
            // X.
            if (i > 0 && char.IsUpper(s[i]) && !char.IsUpper(s[i - 1]))
            {
                sb.Append('_');
            }

            sb.Append(char.ToUpperInvariant(s[i]));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Safe inverse of <see cref="ToWireName{T}"/>. Rejects numeric strings and
    /// anything that doesn't resolve to a defined enum member.
    /// </summary>
    public static TEnum? ParseWireName<TEnum>(this string? value)
        where TEnum : struct, Enum
    {
        if (string.IsNullOrWhiteSpace(value)) return null;
        // Underscores and spaces are stripped, so "COLOR_WHEEL" becomes "COLORWHEEL" and matches
        // ColorWheel once case is ignored.
        var normalized = value.Replace("_", string.Empty).Replace(" ", string.Empty);
        if (normalized.Length == 0) return null;
        if (char.IsDigit(normalized[0]) || normalized[0] == '-') return null;
        if (Enum.TryParse<TEnum>(normalized, ignoreCase: true, out var parsed)
            && Enum.IsDefined(parsed))
        {
            return parsed;
        }
        return null;
    }
}
