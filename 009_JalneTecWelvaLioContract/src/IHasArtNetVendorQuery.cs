using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// An output that can send a directed Art-Net packet to a node and wait for a specific reply — used
/// to read/write per-node, non-DMX data (e.g. an ELink node's analogue inputs) via a configured
/// Magnusic vendor OpCode.
/// </summary>
public interface IHasArtNetVendorQuery
{
    /// <summary>
    /// Sends <paramref name="requestOpCode"/> (with <paramref name="requestPayload"/>) as a unicast
    /// Art-Net packet to <paramref name="nodeIp"/> and waits (up to <paramref name="timeout"/>) for a
    /// packet with <paramref name="replyOpCode"/> from that node, returning the reply data (bytes
    /// after the OpCode, 0 padding trimmed) or null on timeout/send failure.
    /// </summary>
    Task<byte[]> ArtNetVendorRequestAsync(IPAddress nodeIp, ushort requestOpCode, byte[] requestPayload, ushort replyOpCode, TimeSpan timeout, CancellationToken cancellationToken = default);
}
