using System.Globalization;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Formats a channel's current value for readout displays.
/// </summary>
public static class ControlValueReadout
{
    /// <summary>
    /// The culture used when a readout format is applied. It is the invariant culture,
    /// except that its percentage pattern puts the percent sign after the number, so
    /// {0:P0} gives 50% rather than the invariant 50 %.
    /// </summary>
    public static readonly CultureInfo FormatCulture = CreateFormatCulture();

    private static CultureInfo CreateFormatCulture()
    {
        // Clone rather than mutate: NumberFormat on the invariant culture's own instance cannot be modified.
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        // Pattern 1 is "n%" with no space, so {0:P0} on 0.5 gives 50% instead of the invariant "50
        // %".
        culture.NumberFormat.PercentPositivePattern = 1;
        // Pattern 1 for negatives is "-n%", so -0.25 with {0:P0} gives -25%.
        culture.NumberFormat.PercentNegativePattern = 1;
        return culture;
    }

    /// <summary>
    /// The <see cref="ControlValueStatus"/> rendered as text, or an empty string when there is no live value.
    /// </summary>
    public static string Text(ControlValueStatus? status)
    {
        // HasValue false means no live reading, and every readout then shows empty text rather
        // than a zero.
        if (status == null || !status.HasValue)
        {
            return string.Empty;
        }

        // Kind is compared upper-cased, so "level" and "Level" both match; a null Kind falls
        // through to the default and gives empty text.
        switch (status.Kind?.ToUpperInvariant())
        {
            case "LEVEL":
                // A level is a fraction of full scale: 0.505 becomes 50.5, rounds to 50 (to-even),
                // and reads "50%".
                return Math.Round(status.Value * 100d).ToString(CultureInfo.InvariantCulture) + "%";

            case "TOGGLE":
                // Any non-zero value counts as on, not only 1.
                return status.Value == 0 ? "Off" : "On";

            case "SELECTOR":
                return status.ChoiceName ?? string.Empty;

            case "COUNTER":
                // A counter with no number reads as empty text, not "0".
                return status.Number?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Applies <paramref name="format"/> to <paramref name="status"/>, returning the
    /// formatted string.
    ///
    /// <para>
    /// <paramref name="format"/> is a .NET composite format string applied with
    /// <see cref="FormatCulture"/>. Argument <c>{0}</c> is the value in its own kind (a level
    /// as a fraction, a counter as a number, a toggle or selector as text) and <c>{1}</c> is
    /// <see cref="Text"/>:
    /// </para>
    /// <list type="bullet">
    /// <item><c>{0:P0}</c> — level as a rounded percentage.</item>
    /// <item><c>{0:N0}</c> — counter as a rounded number.</item>
    /// <item><c>{1}</c> — <see cref="Text"/> as it is.</item>
    /// <item><c>{0:F1}</c> — exactly one decimal place.</item>
    /// </list>
    /// <para>
    /// A toggle may instead take the format <c>on|off</c>: the text before the bar when on,
    /// the text after it when off. A format that cannot be applied falls back to
    /// <see cref="Text"/>.
    /// </para>
    /// </summary>
    public static string Format(ControlValueStatus? status, string format)
    {
        string text = Text(status);
        if (string.IsNullOrWhiteSpace(format) || status == null || !status.HasValue)
        {
            return text;
        }

        // Only a toggle format with a bar takes this path; any other format containing '|' goes to
        // string.Format as it is.
        if (string.Equals(status.Kind, "TOGGLE", StringComparison.OrdinalIgnoreCase) && format.Contains('|'))
        {
            int bar = format.IndexOf('|');
            // Only the first bar splits the format: "On|Off|x" gives "On" when on and "Off|x" when
            // off.
            return (status.Value != 0 ? format[..bar] : format[(bar + 1)..]).Trim();
        }

        // A counter with no number is formatted as 0 here, while Text gives empty text for it.
        object value = status.Kind?.ToUpperInvariant() switch
        {
            "LEVEL" => status.Value,
            "TOGGLE" => status.Value == 0 ? "Off" : "On",
            "SELECTOR" => status.ChoiceName ?? string.Empty,
            "COUNTER" => status.Number ?? 0,
            _ => status.Value
        };

        try
        {
            // Text is passed as {1} so a format can show the plain readout next to a formatted
            // {0}.
            return string.Format(FormatCulture, format, value, text).Trim();
        }
        catch (FormatException)
        {
            // A malformed format, or an index above {1}, falls back to the plain readout instead
            // of failing the page.
            return text;
        }
    }
}
