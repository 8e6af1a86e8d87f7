using System;
using Humanizer;
#nullable enable

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Snapshot of the music playing to a zone: activity, energy band, state, whether it is listening,
/// when it was taken, the level and the beat grid.
/// </summary>
public readonly record struct MusicState(
    double Activity,
    MusicEnergyBands EnergyBand,
    MusicStates State,
    bool Listening,
    DateTimeOffset Timestamp,
    double Level = 0,
    BeatGrid Beat = default);

/// <summary>
/// A show's own artistic controls. "Brightness" is clamped to 0..1 and scales intensity.
///
/// "Excitement" is a log2 multiplier on the music response:
/// calmer ↔ wilder. Values are rounded to two decimals.
/// </summary>
public static class MusicStyle
{
    public const double DefaultBrightness = 1;
    public const double DefaultExcitement = 0;
    public const double DefaultBackground = 0;
    public const double MaxBackground = 0.30;

    /// <summary>
    /// Rounding happens after clamping, so 0.456 stores as 0.46 and 1.7 as 1.
    /// </summary>
    public static double ClampBrightness(double value) =>
        double.IsFinite(value) ? Math.Round(Math.Clamp(value, 0, 1), 2) : DefaultBrightness;

    public static double ClampExcitement(double value) =>
        double.IsFinite(value) ? Math.Round(Math.Clamp(value, -1, 1), 2) : DefaultExcitement;

    public static double ClampBackground(double value) =>
        double.IsFinite(value) ? Math.Round(Math.Clamp(value, 0, MaxBackground), 2) : DefaultBackground;

    /// <summary>
    /// Excitement -1..1 gives a factor of 0.5..2; 0 leaves the response unchanged.
    /// </summary>
    public static double ExcitementFactor(double excitement) => Math.Pow(2, ClampExcitement(excitement));

    /// <summary>
    /// A non-finite intensity counts as 0; the product is clamped again because brightness is only
    /// clamped, never checked as a product.
    /// </summary>
    public static double ScaleIntensity(double intensity, double brightness) =>
        Math.Clamp((double.IsFinite(intensity) ? intensity : 0) * ClampBrightness(brightness), 0, 1);

    /// <summary>The energy response the excitement control controls — event and sustained alike — clamped.</summary>
    public static double ScaleEnergyAmount(double amount, double excitement) =>
        Math.Clamp((double.IsFinite(amount) ? amount : 0) * ExcitementFactor(excitement), 0, 1);

    /// <summary>
    /// The show's background floor under a zone background: the higher of the two wins.
    /// </summary>
    public static double FloorBackground(double background, double styleBackground) =>
        Math.Max(Math.Clamp(double.IsFinite(background) ? background : 0, 0, 1), ClampBackground(styleBackground));
}

/// <summary>
/// One edge or sustained condition over the analyst feed. Stored on an <see cref="InputTrigger"/>:
/// Address carries the kind, StartPayload the selector, StopPayload optional edge, Port sustain ms.
/// </summary>
public sealed record MusicTriggerCondition
{
    /// <summary>Dead-band around ActivityMin/Max so jitter at a threshold cannot chatter.</summary>
    public const double ActivityHysteresis = 0.05;

    /// <summary>
    /// Ten minutes in milliseconds (600000); Port values outside 0..600000 are clamped to this
    /// range.
    /// </summary>
    public const int MaxDurationMs = 10 * 60 * 1000;
    public MusicTriggerConditionKinds Kind { get; init; }
    public MusicStates State { get; init; }
    public MusicEnergyBands Band { get; init; }
    public MusicEventKinds Event { get; init; }
    public MusicTriggerEdges Edge { get; init; }
    public double ActivityMin { get; init; }
    /// <summary>
    /// Defaults to the full 0..1 activity range.
    /// </summary>
    public double ActivityMax { get; init; } = 1;
    public int DurationMs { get; init; }

    /// <summary>Null when the trigger does not name a known music condition.</summary>
    public static MusicTriggerCondition? FromTrigger(InputTrigger trigger)
    {
        // A missing, blank, numeric or undefined kind gives null, so the row is not read as a
        // music condition.
        if (!TryParseDefined(trigger.Address?.Trim(), out MusicTriggerConditionKinds kind))
            return null;

        // An unknown or missing edge falls back to the enum default, which DescriptionText shows
        // as "entered".
        MusicTriggerEdges edge = TryParseDefined(trigger.StopPayload?.Trim(), out MusicTriggerEdges parsedEdge)
            ? parsedEdge
            : default;
        int duration = Math.Clamp(trigger.Port, 0, MaxDurationMs);
        string? selector = trigger.StartPayload?.Trim();

        switch (kind)
        {
            case MusicTriggerConditionKinds.State:
                return TryParseDefined(selector, out MusicStates state)
                    ? new MusicTriggerCondition { Kind = kind, State = state, Edge = edge, DurationMs = duration }
                    : null;

            case MusicTriggerConditionKinds.Band:
                return TryParseDefined(selector, out MusicEnergyBands band)
                    ? new MusicTriggerCondition { Kind = kind, Band = band, Edge = edge, DurationMs = duration }
                    : null;

            case MusicTriggerConditionKinds.Activity:
                double low = Math.Clamp(trigger.InputMin, 0, 1);
                double high = Math.Clamp(trigger.InputMax, 0, 1);
                // Swapped bounds are reordered, so 0.8..0.2 reads as 0.2..0.8.
                if (low > high)
                    (low, high) = (high, low);
                return new MusicTriggerCondition { Kind = kind, ActivityMin = low, ActivityMax = high, Edge = edge, DurationMs = duration };

            case MusicTriggerConditionKinds.Event:
                // Event conditions carry no edge; StopPayload is ignored for them.
                return TryParseDefined(selector, out MusicEventKinds eventKind)
                    ? new MusicTriggerCondition { Kind = kind, Event = eventKind, DurationMs = duration }
                    : null;

            default:
                return null;
        }
    }

    /// <summary>
    /// Canonicalises a music trigger row. The condition stays in Address/StartPayload/StopPayload/Port;
    /// the row is forced to edge mode and continuous, path, script, channel and threshold data are cleared.
    /// </summary>
    public static void Normalize(InputTrigger trigger)
    {
        // The clearing here happens whether or not the row parses as a music condition.
        trigger.Mode = TriggerModes.Edge;
        trigger.ContinuousAction = null;
        trigger.InputJsonPath = null;
        trigger.ValueTransformScriptCode = null;
        trigger.UniverseId = 0;
        trigger.Channel = 0;
        trigger.Threshold = 0;
        trigger.Port = Math.Clamp(trigger.Port, 0, MaxDurationMs);

        // Parsing uses the already clamped Port, so DurationMs matches what is stored.
        MusicTriggerCondition? condition = FromTrigger(trigger);
        if (condition == null)
        {
            // Rows that do not parse are only upper-cased and trimmed, which keeps their text for
            // later editing.
            trigger.Address = Upper(trigger.Address);
            trigger.StartPayload = Upper(trigger.StartPayload);
            trigger.StopPayload = Upper(trigger.StopPayload);
            return;
        }

        // Writing names upper-case keeps later reads working, because parsing ignores case.
        trigger.Address = condition.Kind.ToString().ToUpperInvariant();
        trigger.StartPayload = condition.Kind switch
        {
            MusicTriggerConditionKinds.State => condition.State.ToString().ToUpperInvariant(),
            MusicTriggerConditionKinds.Band => condition.Band.ToString().ToUpperInvariant(),
            MusicTriggerConditionKinds.Event => condition.Event.ToString().ToUpperInvariant(),
            _ => null
        };
        // Event rows store no edge; every other kind stores one explicitly, including the default.
        trigger.StopPayload = condition.Kind == MusicTriggerConditionKinds.Event
            ? null
            : condition.Edge.ToString().ToUpperInvariant();
        if (condition.Kind == MusicTriggerConditionKinds.Activity)
        {
            trigger.InputMin = condition.ActivityMin;
            trigger.InputMax = condition.ActivityMax;
        }
        else
        {
            // Non-activity rows get the full 0..1 range so the stored form stays fixed.
            trigger.InputMin = 0;
            trigger.InputMax = 1;
        }
    }

    public string DescriptionText
    {
        get
        {
            string edge = Edge == default ? "entered" : "left";
            // Milliseconds are shown in seconds with at most one decimal and invariant culture,
            // e.g. 1500 gives "1.5".
            string duration = (DurationMs / 1000.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
            string what = Kind switch
            {
                MusicTriggerConditionKinds.State => $"state {StateName(State)} {edge}",
                MusicTriggerConditionKinds.Band => $"energy {Band.Humanize()} {edge}",
                MusicTriggerConditionKinds.Activity => $"activity {ActivityMin * 100:0}-{ActivityMax * 100:0}% {edge}",
                MusicTriggerConditionKinds.Event => Event.Humanize(Humanizer.LetterCasing.LowerCase) ?? "",
                _ => Kind.ToString()
            };
            // Zero duration adds no suffix; events show "held", other kinds show "sustained".
            if (DurationMs > 0)
                what += Kind == MusicTriggerConditionKinds.Event
                    ? $", held {duration} s"
                    : $", sustained {duration} s";
            return "Music: " + what;
        }
    }

    public static string StateName(MusicStates state) => state switch
    {
        MusicStates.Silence => "Silence",
        MusicStates.Quiet => "No kick",
        MusicStates.KickActive => "Kick",
        _ => state.ToString()
    };

    private static bool TryParseDefined<T>(string? text, out T value) where T : struct, Enum
    {
        // A leading digit is rejected so numeric text like "2" cannot map onto an enum value by
        // number.
        if (!string.IsNullOrEmpty(text) && !char.IsDigit(text[0])
            && Enum.TryParse(text, true, out value) && Enum.IsDefined(value))
            return true;
        value = default;
        return false;
    }

    private static string? Upper(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim().ToUpperInvariant();
}

#nullable disable
