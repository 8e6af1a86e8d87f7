/*
 * Parses an SDK version constraint, written in NuGet bracket notation or as a bare minimum
 * version, and tests versions against it with Satisfies. A null Min or Max leaves that side
 * unbounded, and whether each bound is inclusive comes from the bracket characters.
 */
namespace JalneTec.RalriTia.Models;

/// <summary>
/// SDK version の制約範囲を表す値オブジェクト。
/// 例: "[1.0.0, )" / "[1.0.0-beta.1, )" / "1.0.0-beta.1 (= [1.0.0-beta.1, ])"
/// </summary>
public sealed class PluginPackageVersionRange
{
    public PluginPackageVersion? Min { get; private init; }
    public bool MinInclusive { get; private init; }
    public PluginPackageVersion? Max { get; private init; }
    public bool MaxInclusive { get; private init; }
    public string OriginalString { get; private init; }

    public static bool TryParse(string? input, out PluginPackageVersionRange? range)
    {
        range = null;
        if (string.IsNullOrWhiteSpace(input))
            return false;

        string trimmed = input.Trim();

        // NuGet range "[" または "(" で始まる形式。
        if (trimmed[0] == '[' || trimmed[0] == '(')
        {
            char openChar = trimmed[0];
            char closeChar = trimmed[^1];
            if (closeChar != ']' && closeChar != ')')
                return false;

            // The text between the brackets splits at commas into one or two bounds, and an empty
            // bound leaves that side open; e.g. (1.0,] has an exclusive minimum and no maximum.
            var bounds = trimmed[1..^1].Split(',');
            if (bounds.Length is < 1 or > 2)
                return false;

            PluginPackageVersion? min = null;
            PluginPackageVersion? max = null;

            string minText = bounds[0].Trim();
            if (minText.Length > 0 && !PluginPackageVersion.TryParse(minText, out min))
                return false;

            if (bounds.Length == 1)
            {
                // "[X]" 形式は exact である。
                if (openChar != '[' || closeChar != ']' || min is null)
                    return false;
                // Setting Max to Min, with both bounds inclusive, makes Satisfies accept only that
                // exact version.
                max = min;
            }
            else
            {
                string maxText = bounds[1].Trim();
                if (maxText.Length > 0 && !PluginPackageVersion.TryParse(maxText, out max))
                    return false;
            }

            range = new PluginPackageVersionRange
            {
                Min = min,
                MinInclusive = openChar == '[',
                Max = max,
                MaxInclusive = closeChar == ']',
                OriginalString = trimmed
            };
            return true;
        }

        // NuGet default form: min version, inclusive, no upper bound.
        if (PluginPackageVersion.TryParse(trimmed.Replace(".*", string.Empty).Replace("*", "0"), out var minVersion))
        {
            // Wildcards are flattened before parsing: 1.2.* becomes 1.2, meaning minimum 1.2.0,
            // and a lone * becomes 0. OriginalString keeps the text as written.
            range = new PluginPackageVersionRange
            {
                Min = minVersion,
                MinInclusive = true,
                OriginalString = trimmed
            };
            return true;
        }

        return false;
    }

    public bool Satisfies(PluginPackageVersion version)
    {
        if (Min is not null)
        {
            int cmp = version.CompareTo(Min);
            // A version equal to a bound passes only when that bound is inclusive; e.g. under
            // [1.0.0, 2.0.0), 2.0.0 fails, while 2.0.0-beta passes because it sorts below 2.0.0.
            if (cmp < 0 || (cmp == 0 && !MinInclusive))
                return false;
        }
        if (Max is not null)
        {
            int cmp = version.CompareTo(Max);
            if (cmp > 0 || (cmp == 0 && !MaxInclusive))
                return false;
        }
        return true;
    }

    public override string ToString() => OriginalString;
}
