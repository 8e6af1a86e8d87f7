using System.Globalization;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Identity of whatever last moved a control value. The set is open - any surface, script, timeline,
/// schedule or outside integration can move a value - so these are formats producers use to tag
/// their writes, not an enum. DSP is the server's own processing.
/// </summary>
public static class ControlValueOrigins
{
    /// <summary>The server's own processing output.</summary>
    public const string Dsp = "DSP";

    /// <summary>A browser page writing a value.</summary>
    public const string Web = "WEB";

    /// <summary>An OSC control surface or transport.</summary>
    public const string Osc = "OSC";

    /// <summary>A running script.</summary>
    public const string Script = "SCRIPT";

    /// <summary>A timeline playing, recalling or stopping.</summary>
    public const string Timeline = "TIMELINE";

    /// <summary>The scheduler.</summary>
    public const string Schedule = "SCHEDULE";

    /// <summary>An external control integration calling in, such as the BMD ATEM buttons.</summary>
    public const string Integration = "INTEGRATION";

    /// <summary>A press or fader on a specific control surface pad.</summary>
    public static string Surface(int controlSurfaceId) => "SURFACE:" + controlSurfaceId.ToString(CultureInfo.InvariantCulture);

    /// <summary>A configured input trigger firing.</summary>
    public static string Trigger(int inputTriggerId) => "TRIGGER:" + inputTriggerId.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The DSP driving a control-value toggle. Distinct from bare Dsp; the code is the toggle
    /// producing the write.
    /// </summary>
    public static string Drive(string controlValueCode) => "DRIVE:" + controlValueCode.ToUpperInvariant();

    /// <summary>True when any origin differs from the given origin.</summary>
    public static bool IsForeign(IReadOnlyList<string> origins, string self)
    {
        // True as soon as one entry differs. An empty list returns false, so a value with no
        // recorded origin is never foreign.
        for (var i = 0; i < origins.Count; i++)
            if (!string.Equals(origins[i], self, StringComparison.Ordinal))
                return true;

        return false;
    }
}
