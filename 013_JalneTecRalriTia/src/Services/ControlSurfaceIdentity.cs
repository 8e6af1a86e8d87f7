using JalneTec.RalriTia.BusinessObject;
using Serilog;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Matches a MIDI control surface's input port to the output port of the same device, for LED
/// feedback. Systems name the two ports of one device differently (for example "APC mini mk2"
/// and "APC mini mk2 Out", or "MIDIIN2 (APC40)" and "MIDIOUT2 (APC40)"), so after an exact match
/// the names are compared with those direction words taken out.
/// </summary>
public static class ControlSurfaceIdentity
{
    private static readonly string[] DirectionWords = ["midiin", "midiout", "input", "output", "in", "out"];

    public static T? SelectBestMidiOutputInfo<T>(ControlSurface surface, IEnumerable<T> outputs, Func<T, string> name, string logContext) where T : class
    {
        if (string.IsNullOrWhiteSpace(surface.MidiPortName))
            return null;

        var candidates = outputs.ToList();
        var exact = candidates.FirstOrDefault(x => string.Equals(name(x), surface.MidiPortName, StringComparison.OrdinalIgnoreCase));
        if (exact != null)
            return exact;

        var key = Normalize(surface.MidiPortName);
        var matches = candidates.Where(x => Normalize(name(x)) == key).ToList();
        if (matches.Count > 1)
            Log.Debug("{Context}: {Count} output ports match '{PortName}', taking '{Chosen}'", logContext, matches.Count, surface.MidiPortName, name(matches[0]));
        return matches.FirstOrDefault();
    }

    /// <summary>Lower case, letters and digits only, with the direction words removed.</summary>
    private static string Normalize(string portName)
    {
        var words = new string(portName.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : ' ').ToArray())
            .Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(w => DirectionWords.Aggregate(w, (word, d) => word.StartsWith(d) && word.Length > d.Length && char.IsDigit(word[d.Length]) ? word[d.Length..] : word))
            .Where(w => !DirectionWords.Contains(w));
        return string.Join(' ', words);
    }
}
