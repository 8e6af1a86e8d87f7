using System;
using System.Linq;
using System.Text;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Sortable string keys over a base-62 digit alphabet: a key can always be generated that sorts
/// ordinally between two existing keys, or after the last one.
/// </summary>
public static class FractionalIndex
{
    public const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

    public const string First = "V";

    /// <summary>
    /// A key sorting after <paramref name="before"/> (or from the start when null) and before
    /// <paramref name="after"/> (or without an upper bound when null).
    /// </summary>
    public static string Between(string? before, string? after)
    {
        if (before != null && after != null && string.CompareOrdinal(before, after) >= 0)
        {
            throw new ArgumentException($"'{before}' does not sort before '{after}'.");
        }

        if (before != null)
        {
            Validate(before, false);
        }

        if (after != null)
        {
            Validate(after, true);
        }

        string lower = before ?? "";
        string? upper = after;
        StringBuilder key = new();
        int position = 0;

        while (true)
        {
            int low = position < lower.Length ? Digits.IndexOf(lower[position]) : 0;
            int high = upper != null && position < upper.Length ? Digits.IndexOf(upper[position]) : Digits.Length;

            if (high - low > 1)
            {
                key.Append(Digits[(low + high) / 2]);
                return key.ToString();
            }

            key.Append(Digits[low]);

            if (low < high)
            {
                upper = null;
            }

            position++;
        }
    }

    /// <summary>A key sorting after <paramref name="last"/>, or <see cref="First"/> when there is none.</summary>
    public static string After(string? last)
    {
        if (last != null)
        {
            return Between(last, null);
        }

        return First;
    }

    private static void Validate(string key, bool isUpperBound)
    {
        if (key.Length == 0 || key.Any(c => Digits.IndexOf(c) < 0))
        {
            throw new ArgumentException("'" + key + "' is not a fractional index key.");
        }

        if (isUpperBound && key[key.Length - 1] == Digits[0])
        {
            throw new ArgumentException("'" + key + "' ends in the zero digit, which leaves no room before it.");
        }
    }
}
