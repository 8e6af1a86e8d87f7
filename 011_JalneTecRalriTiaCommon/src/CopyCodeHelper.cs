/*
 * Derives a free copy code by adding or incrementing a trailing "_number" suffix, asking the
 * caller's predicate about each candidate until one is free.
 */
using System.Text.RegularExpressions;

namespace JalneTec.RalriTia.Common;

public static partial class CopyCodeHelper
{
    [GeneratedRegex(@"^(?<base>.*?)_(?<number>\d+)$")]
    private static partial Regex SuffixRegex();

    public static string Derive(string sourceCode, Func<string, bool> isTaken)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(sourceCode);
        ArgumentNullException.ThrowIfNull(isTaken);

        var baseCode = sourceCode.Trim();
        var next = 2;

        var match = SuffixRegex().Match(baseCode);
        // "ABC_3" gives base "ABC" and tries "ABC_4" first, while "ABC" tries "ABC_2". If the
        // digits overflow int, the whole trimmed code stays the base.
        if (match.Success && int.TryParse(match.Groups["number"].Value, out var existing))
        {
            baseCode = match.Groups["base"].Value;
            next = existing + 1;
        }

        while (true)
        {
            var candidate = $"{baseCode}_{next}";
            if (!isTaken(candidate))
                return candidate;
            next++;
        }
    }
}
