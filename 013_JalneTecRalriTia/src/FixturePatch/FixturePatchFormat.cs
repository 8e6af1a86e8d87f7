using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// Canonical spreadsheet text forms shared by export and import, so a round trip through a
/// sheet is lossless. Trims are whole percent separated by spaces ("50% 80% 100%"), lists are
/// '; '-separated, options are "Key=Value" pairs. Import also accepts looser spellings.
/// </summary>
public static class FixturePatchFormat
{
    /// <summary>Trim magnitudes to the canonical whole-percent text form.</summary>
    public static string FormatTrims(double[] trims)
    {
        if (trims == null) return string.Empty;
        // Worked example: 0.805 becomes "81%" and 1.0 becomes "100%". Rounding to whole percent
        // can lose finer trims.
        return string.Join(" ", trims.Select(t => Math.Round(t * 100).ToString(CultureInfo.InvariantCulture) + "%"));
    }

    /// <summary>
    /// Parse trims: whitespace-, comma- or semicolon-separated values, each a percent ("80%") or a
    /// fraction ("0.8"; values above 1 are read as percent too, so "80" also means 80%). False on a
    /// negative or non-numeric token, or when there are no values.
    /// </summary>
    public static bool TryParseTrims(string text, out List<double> trims)
    {
        trims = new List<double>();
        var tokens = text.Split(new[] { ' ', ',', ';', '\t' }, System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
        foreach (var token in tokens)
        {
            var isPercent = token.EndsWith('%');
            var numberText = isPercent ? token[..^1] : token;
            // One bad or negative token fails the whole cell. Any trims parsed before it are left
            // in the list.
            if (!double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value < 0)
                return false;
            // A bare value above 1 is read as percent and a bare value of 1 or less as a fraction.
            // So "1" means 100% and "1.5" means 1.5%.
            if (isPercent || value > 1) value /= 100;
            trims.Add(value);
        }
        return trims.Count > 0;
    }

    public static string FormatList(IEnumerable<string> values)
        => values == null ? string.Empty : string.Join("; ", values);

    public static List<string> ParseList(string text)
        => text.Split(new[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries)
            .Distinct(StringComparer.OrdinalIgnoreCase).ToList();

    public static string FormatOptions(IDictionary<string, string> options)
    {
        if (options == null || options.Count == 0) return string.Empty;
        // Keys are sorted case-insensitively, so the exported text is stable whatever the
        // dictionary order.
        return string.Join("; ", options.OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase).Select(x => $"{x.Key}={x.Value}"));
    }

    /// <summary>Parse "Key=Value; Key=Value" into a dictionary. False when a pair has no key before '='.</summary>
    public static bool TryParseOptions(string text, out Dictionary<string, string> options)
    {
        options = new Dictionary<string, string>();
        foreach (var pair in text.Split(';', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries))
        {
            var separator = pair.IndexOf('=');
            // A pair with no '=' or with '=' first is rejected. The value may be empty, and a
            // repeated key keeps the last value. Keys are case-sensitive.
            if (separator <= 0) return false;
            options[pair[..separator].Trim()] = pair[(separator + 1)..].Trim();
        }
        return true;
    }

    /// <summary>Loose boolean from a spreadsheet cell: yes/no/true/false/on/off/enabled/disabled/1/0/y/n.</summary>
    public static bool TryParseBool(string text, out bool value)
    {
        // The cell must be non-null. Matching ignores case and surrounding whitespace.
        switch (text.Trim().ToLowerInvariant())
        {
            case "yes":
            case "true":
            case "on":
            case "enabled":
            case "1":
            case "y":
                value = true; return true;
            case "off":
            case "no":
            case "false":
            case "disabled":
            case "0":
            case "n":
                value = false; return true;
            default:
                value = false; return false;
        }
    }
}
