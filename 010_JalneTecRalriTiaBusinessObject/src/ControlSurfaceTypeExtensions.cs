using System.Net.Sockets;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject;
// Transports whose wire format is right for each control surface type.
// Used to seed a sensible default and to drive the editor's wire-format
// dropdown.
public static class ControlSurfaceTypeExtensions
{
    /// <summary>
    /// The returned arrays are fresh per call; an empty list means the type takes no transport, so
    /// callers must handle a dropdown with no entries.
    /// </summary>
    public static IReadOnlyList<ControlSurfaceTransport> AllowedTransports(this ControlSurfaceType type)
    {
        // Each type's own transport also maps back to that type through FromTransport, so the two
        // switches must be kept in step.
        return type switch
        {
            ControlSurfaceType.MidiKeypad => new[]
            {
                ControlSurfaceTransport.Midi,
                ControlSurfaceTransport.RtpMidi,
                ControlSurfaceTransport.NetworkMidi2
            },
            ControlSurfaceType.StreamDeck => new[]
            {
                ControlSurfaceTransport.StreamDeck,
                ControlSurfaceTransport.StreamDeckNetwork
            },
            ControlSurfaceType.KeyDigital => new[]
            {
                ControlSurfaceTransport.KeyDigital
            },
            ControlSurfaceType.Osc => new[]
            {
                ControlSurfaceTransport.Osc
            },
            // Synthetic UIs have no transport at all.
            _ => Array.Empty<ControlSurfaceTransport>()
        };
    }

    // Seed the surface type from the transport chosen at creation, so the
    // editor can default to a matching wire format.
    public static ControlSurfaceType FromTransport(this ControlSurfaceTransport transport)
    {
        // Any transport not listed here, including every MIDI variant, maps to MidiKeypad, so a
        // newly added non-MIDI transport must be given its own arm or it will seed the wrong type.
        return transport switch
        {
            ControlSurfaceTransport.StreamDeck => ControlSurfaceType.StreamDeck,
            ControlSurfaceTransport.StreamDeckNetwork => ControlSurfaceType.StreamDeck,
            ControlSurfaceTransport.KeyDigital => ControlSurfaceType.KeyDigital,
            ControlSurfaceTransport.Osc => ControlSurfaceType.Osc,
            _ => ControlSurfaceType.MidiKeypad // every raw MIDI variant
        };
    }
}
