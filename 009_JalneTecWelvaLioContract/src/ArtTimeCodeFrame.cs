using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>One Art-TimeCode frame as received.</summary>
/// <param name="StreamId">Timecode stream the frame belongs to</param>
/// <param name="Source">Address of the sender</param>
public readonly record struct ArtTimeCodeFrame(
    byte Hours,
    byte Minutes,
    byte Seconds,
    byte Frames,
    ArtTimeCodeTypes Type,
    byte StreamId,
    IPAddress Source);
