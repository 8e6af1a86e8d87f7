using System;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Watches ControlValue state events and reports rising / falling edges for one configured stop.
/// "Active" is derived from the published kind and value.
/// </summary>
public class ControlValueEdgeDetector
{
    public enum EdgeResults
    {
        None,
        Start,
        Stop
    }

    public ControlValueEdgeDetector(double thresholdPercent, string? startChoice, string? stopChoice, string selfOrigin)
    {
        // Clamping is applied before scaling, so 150 becomes 1.0 and -5 becomes 0. With 50 a LEVEL
        // value of 0.5 counts as active.
        threshold = Math.Clamp(thresholdPercent, 0, 100) / 100.0;
        this.startChoice = string.IsNullOrWhiteSpace(startChoice) ? null : startChoice.Trim();
        this.stopChoice = string.IsNullOrWhiteSpace(stopChoice) ? null : stopChoice.Trim();
        this.selfOrigin = selfOrigin;
    }

    /// <summary>True while the value is on, regardless of whether a trigger was ever observed.</summary>
    public bool IsTriggered { get; private set; }

    /// <summary>
    /// False until a state event arrives after construction. The first event only seeds the baseline,
    /// so a value restored from the server cannot fire a phantom edge.
    /// </summary>
    public bool IsArmed => hasState;

    /// <summary>
    /// Considers one state event. A fresh detector treats its first event as the baseline and returns
    /// None - so after a restart a value already on does not fire as a new edge, and a value already
    /// off is simply recorded until something triggers it.
    ///
    /// The raw active state is tracked unconditionally; an edge is only reported when an origin other
    /// than this detector's own moved the value.
    /// </summary>
    public EdgeResults Evaluate(ControlValueStatus status)
    {
        if (!status.HasValue) return EdgeResults.None;

        var active = IsActive(status);
        if (!hasState)
        {
            hasState = true;
            IsTriggered = active;
            return EdgeResults.None;
        }

        var result = EdgeResults.None;
        // A status whose origins are all selfOrigin still updates IsTriggered, so the detector's
        // own writes move the baseline without reporting an edge. An empty origin list counts as
        // not foreign.
        if (status.HasOriginOtherThan(selfOrigin))
        {
            if (active && !IsTriggered) result = EdgeResults.Start;
            else if (!active && IsTriggered) result = EdgeResults.Stop;
        }

        IsTriggered = active;
        return result;
    }

    private bool IsActive(ControlValueStatus status)
    {
        switch (status.Kind?.ToUpperInvariant())
        {
            case "TOGGLE":
                return status.Value != 0;
            case "LEVEL":
            case "COUNTER":
                return status.Value >= threshold;
            case "SELECTOR":
                // A SELECTOR stays active after its start choice until the stop choice is seen,
                // and any other choice in between holds the current state. With no stop choice,
                // only the start choice counts as active.
                if (MatchesChoice(status, startChoice)) return true;
                return stopChoice != null && !MatchesChoice(status, stopChoice) && IsTriggered;
        }

        // An unknown or null Kind always counts as inactive.
        return false;
    }

    private static bool MatchesChoice(ControlValueStatus status, string? choice)
    {
        if (choice == null) return false;
        if (!string.IsNullOrEmpty(status.ChoiceName) && string.Equals(status.ChoiceName, choice, StringComparison.OrdinalIgnoreCase)) return true;
        // A choice written as a number also matches by index, so "2" matches ChoiceIndex 2 even
        // when the name differs.
        return status.ChoiceIndex.HasValue && int.TryParse(choice, out var index) && status.ChoiceIndex.Value == index;
    }

    private readonly double threshold;
    private readonly string? startChoice;
    private readonly string? stopChoice;
    private readonly string selfOrigin;
    private bool hasState;
}
