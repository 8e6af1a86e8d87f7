using System.Net;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// Where a run of channels from a file goes on the network: the first <see cref="ChannelCount"/> channels,
/// as a group, starting at <see cref="StartChannel"/>, on universe <see cref="UniverseId"/>, first slot
/// <see cref="StartSlot"/>.
///
/// Segments are placements, not one per universe: an output bigger than 512 channels is several in a row.
/// Two segments can also share a universe ID; where channels overlap the later one wins.
/// </summary>
public sealed record FseqMapSegment( int StartChannel, int ChannelCount, int UniverseId, int StartSlot,
                                     IPAddress? Destination = null );
