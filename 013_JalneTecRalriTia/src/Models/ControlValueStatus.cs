using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JalneTec.RalriTia.Models;

/// <summary>Public state record for a producer-side control value.</summary>
public class ControlValueStatus
{
    public string Code { get; set; } = default!;

    /// <summary>TOGGLE, LEVEL, COUNTER or SELECTOR.</summary>
    public string Kind { get; set; } = default!;

    /// <summary>Toggle 0/1, Level 0..1, Counter 0..1 across its range, Selector 0..1 across choice indexes.</summary>
    public double Value { get; set; }

    /// <summary>Selector choice index.</summary>
    public int? ChoiceIndex { get; set; }

    public string? ChoiceName { get; set; }

    public int? Number { get; set; }

    public bool? Muted { get; set; }

    public bool HasValue { get; set; }

    /// <summary>
    /// Identity of whatever produced the current value, in write order: a control surface, web page,
    /// OSC transport, integration, script, timeline, schedule or trigger.
    /// </summary>
    public IReadOnlyList<string> Origins { get; set; } = Array.Empty<string>();

    /// <summary>True when DSP is among the origins of this value.</summary>
    public bool External => Origins.Contains(ControlValueOrigins.Dsp);

    /// <summary>True when any origin differs from the given one.</summary>
    public bool HasOriginOtherThan(string self) => ControlValueOrigins.IsForeign(Origins, self);

    /// <summary>True when this value currently matches a prescription match expectation.</summary>
    public bool Matches(string expected)
    {
        // A value that was never set never matches, whatever is expected.
        if (!HasValue) return false;

        switch (Kind?.ToUpperInvariant())
        {
            // An empty expectation never matches a SELECTOR, even when ChoiceName is empty.
            case "SELECTOR":
                return !string.IsNullOrWhiteSpace(expected)
                    && string.Equals(ChoiceName, expected, StringComparison.OrdinalIgnoreCase);
            case "COUNTER":
                // Compares the whole Number, not Value, which is scaled to 0..1.
                return Number.HasValue
                    && int.TryParse(expected, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                    && Number.Value == number;
            case "TOGGLE":
                // An empty or whitespace expectation means "on" for a TOGGLE. Any text other than
                // on, true or 1 means "off".
                var on = string.IsNullOrWhiteSpace(expected)
                    || expected.Equals("on", StringComparison.OrdinalIgnoreCase)
                    || expected.Equals("true", StringComparison.OrdinalIgnoreCase)
                    || expected == "1";
                return (Value != 0) == on;
        }

        return false;
    }
}
