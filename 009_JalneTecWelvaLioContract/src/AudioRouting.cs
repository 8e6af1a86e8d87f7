using System.Globalization;

namespace JalneTec.WelvaLio.Contract;

/// <summary>One routed path.</summary>
/// <param name="FileChannel">1-based audio-file channel</param>
/// <param name="OutputChannel">1-based output channel</param>
/// <param name="GainDb">Added to the source level, in dB</param>
public readonly record struct AudioRoute(
    int FileChannel,
    int OutputChannel,
    double GainDb);

/// <summary>
/// The effect's audio routing: which file channels feed which output channels. Backwards
/// compatible with the old one-file-channel-per-output scheme, which is the default.
///
/// Grammar:
/// <c>fileChannels=outputChannels[@gainDb]</c>, comma or semicolon separated, where either
/// side may be <c>+</c>-joined.
/// <list type="bullet">
///   <item><c>1=3</c> file channel 1 to output channel 3</item>
///   <item><c>1=1+5</c> file channel 1 to output channels 1 and 5</item>
///   <item><c>1+2=3</c> file channels 1 and 2 summed onto output channel 3</item>
///   <item><c>1+2=2+3</c> both summed onto both</item>
///   <item><c>1=3@-6</c> file channel 1 to output channel 3 at -6 dB</item>
/// </list>
/// Gain is in dB, range -96 to +24. It may be negative, and adds to the source level.
/// </summary>
public sealed class AudioRouting
{
    public const int MaxChannel = 64;

    public const double MinGainDb = -96;

    public const double MaxGainDb = 24;

    private readonly IReadOnlyList<Entry> entries;

    private AudioRouting(IReadOnlyList<Entry> entries)
    {
        // The raw entries are kept so ToString can echo the text as written; Routes holds the
        // merged result instead.
        this.entries = entries;

        var byRoute = new Dictionary<(int, int), AudioRoute>();
        foreach (var entry in entries)
            foreach (var file in entry.FileChannels)
                foreach (var output in entry.OutputChannels)
                    // Later entries win on a clash, so a config can refine an earlier one
                    byRoute[(file, output)] = new AudioRoute(file, output, entry.GainDb);

        // Rebuilt in sorted order because dictionary value order is not guaranteed, and callers
        // rely on file-then-output order.
        Routes = [.. byRoute.Values.OrderBy(x => x.FileChannel).ThenBy(x => x.OutputChannel)];
    }

    /// <summary>Every route, ordered by file channel then output channel</summary>
    public IReadOnlyList<AudioRoute> Routes { get; }

    /// <summary>Parse routing text, throwing on invalid input</summary>
    public static AudioRouting Parse(string? text)
    {
        if (!TryParse(text, out var routing, out var error))
            throw new FormatException(error);

        // TryParse can report success with a null routing for blank text, so Parse returns null in
        // that case too.
        return routing!;
    }

    /// <summary>
    /// Parse routing text. Empty text gives no routing, which the channel builder
    /// treats as the default one-file-channel-per-output.
    /// </summary>
    public static bool TryParse(string? text, out AudioRouting? routing, out string? error)
    {
        routing = null;
        error = null;

        // Null or blank text succeeds with a null routing, not an empty one; callers must handle
        // null.
        if (string.IsNullOrWhiteSpace(text))
            return true;

        var entries = new List<Entry>();
        var parts = text.Split([',', ';'], StringSplitOptions.TrimEntries);
        for (var i = 0; i < parts.Length; i++)
        {
            var part = parts[i];
            if (part.Length == 0)
            {
                // A trailing comma is harmless; anywhere else it is a mistake
                if (i != parts.Length - 1 || i == 0)
                {
                    error = $"Entry {i + 1} is empty";
                    return false;
                }
                continue;
            }

            if (!TryParseEntry(part, out var entry, out var reason))
            {
                error = $"Entry {i + 1} ('{part}'): {reason}";
                return false;
            }
            entries.Add(entry);
        }

        routing = new AudioRouting(entries);
        return true;
    }

    private static bool TryParseEntry(string text, out Entry entry, out string? error)
    {
        entry = default;

        var equals = text.IndexOf('=');
        // Exactly one '=' is allowed; "1=2=3" is rejected rather than split at the first one.
        if (equals < 0 || text.IndexOf('=', equals + 1) >= 0)
        {
            error = "expected one '=' between the file channels and the outputs, like 1=3";
            return false;
        }

        var left = text[..equals];
        var right = text[(equals + 1)..];

        double gainDb = 0;
        var at = right.IndexOf('@');
        if (at >= 0)
        {
            // "3@-6" / "3@-6dB"
            var gain = right[(at + 1)..].Trim();
            // Strips an optional "dB" suffix in any case, so "-6dB", "-6 db" and "-6" all give -6.
            if (gain.EndsWith("db", StringComparison.OrdinalIgnoreCase))
                gain = gain[..^2].TrimEnd();
            // The invariant culture fixes '.' as the decimal point whatever the machine locale;
            // NaN and infinity are refused before the range check.
            if (!double.TryParse(gain, NumberStyles.Float, CultureInfo.InvariantCulture, out gainDb)
                || double.IsNaN(gainDb) || double.IsInfinity(gainDb))
            {
                error = $"'{gain}' is not a gain in dB, like @-6";
                return false;
            }
            if (gainDb is < MinGainDb or > MaxGainDb)
            {
                error = $"the gain must be between {MinGainDb} and +{MaxGainDb} dB";
                return false;
            }
            // The gain is cut off only after it has parsed, so the output list is read without the
            // "@..." tail.
            right = right[..at];
        }

        if (!TryParseChannels(left, "file channel", "a", out var file, out error)
            || !TryParseChannels(right, "output", "an", out var output, out error))
            return false;

        entry = new Entry(file, output, gainDb);
        return true;
    }

    private static bool TryParseChannels(string text, string what, string article, out int[] channels, out string? error)
    {
        channels = [];
        error = null;

        var list = new List<int>();
        foreach (var part in text.Split('+', StringSplitOptions.TrimEntries))
        {
            if (part.Length == 0)
            {
                error = $"{article} {what} number is missing";
                return false;
            }
            // NumberStyles.None admits digits only, so a sign, spaces inside the number or a
            // decimal point are rejected.
            if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out var channel))
            {
                error = $"'{part}' is not {article} {what} number";
                return false;
            }
            if (channel is < 1 or > MaxChannel)
            {
                error = $"{what} {channel} is out of range (1-{MaxChannel})";
                return false;
            }
            // A repeated channel such as "1+1" is accepted once, so it cannot add its gain twice
            // within one entry.
            if (!list.Contains(channel))
                list.Add(channel);
        }

        channels = [.. list];
        return true;
    }

    /// <summary>
    /// The track matrix: <c>matrix[output - 1, fileChannel - 1]</c>, the linear gain from
    /// a file channel onto an output. Routes that do not fit are left out.
    /// </summary>
    public float[,] BuildMatrix(int fileChannels, int outputChannels)
    {
        var matrix = new float[outputChannels, fileChannels];
        foreach (var route in Routes)
        {
            // Channels are 1-based and at least 1, so only the upper bound needs checking before
            // the minus-one indexing.
            if (route.FileChannel > fileChannels || route.OutputChannel > outputChannels)
                continue;

            // Adds rather than assigns; byRoute already keeps one route per file/output pair, so
            // each cell is set at most once. With -6 dB the cell holds about 0.501.
            matrix[route.OutputChannel - 1, route.FileChannel - 1] += (float)DbToLinear(route.GainDb);
        }
        return matrix;
    }

    /// <summary>Routes that did not fit, for warning rather than dropping silently</summary>
    public IReadOnlyList<AudioRoute> GetSkippedRoutes(int fileChannels, int outputChannels)
        => [.. Routes.Where(x => x.FileChannel > fileChannels || x.OutputChannel > outputChannels)];

    /// <summary>Output channels that carry a route, ascending</summary>
    public IReadOnlyList<int> GetUsedOutputs(int fileChannels, int outputChannels)
        => [.. Routes.Where(x => x.FileChannel <= fileChannels && x.OutputChannel <= outputChannels)
                     .Select(x => x.OutputChannel)
                     .Distinct()
                     .Order()];

    /// <summary>Normalised text, for the UI to show back</summary>
    public override string ToString()
    {
        var text = new System.Text.StringBuilder();
        foreach (var entry in entries)
        {
            if (text.Length > 0)
                text.Append(',');
            text.Append(string.Join('+', entry.FileChannels));
            text.Append('=');
            text.Append(string.Join('+', entry.OutputChannels));
            // A 0 dB gain is left out, so "1=3@0" is written back as "1=3".
            if (entry.GainDb != 0)
            {
                text.Append('@');
                // Shows at most one decimal place: -6.25 becomes "-6.3" and -6.0 becomes "-6".
                text.Append(Math.Round(entry.GainDb, 1).ToString("0.#", CultureInfo.InvariantCulture));
            }
        }
        return text.ToString();
    }

    /// <summary>Decibels to linear gain</summary>
    public static double DbToLinear(double gainDb)
        => Math.Pow(10, gainDb / 20);

    private readonly record struct Entry(int[] FileChannels, int[] OutputChannels, double GainDb);
}
