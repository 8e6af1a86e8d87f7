using JalneTec.RalriTia.BusinessObject;
using System;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Immutable snapshot of a MIDI input port for safe Blazor data binding.
/// Contains no client-side references.
/// </summary>
public sealed record MidiPortSnapshot(
    string Id,
    string Name,
    string Manufacturer,
    string Version,
    int? BoundControlSurfaceId,
    string? BoundControlSurfaceName
);

/// <summary>
/// Result of a MIDI Learn operation, containing the received MIDI message details.
/// </summary>
public sealed record MidiLearnResult(
    MidiMessageType MessageType,
    byte Channel,
    byte Number,
    byte Value
);
