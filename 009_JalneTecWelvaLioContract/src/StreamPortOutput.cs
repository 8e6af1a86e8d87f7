namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Port settings plus live send counters. The counters are fields, so unlike properties they can be
/// updated by ref, for example through Interlocked.
/// </summary>
public class StreamPortOutput : StreamOutputKeyParameters
{
    /// <summary>
    /// Counter of all DMX packets sent through this output.
    /// </summary>
    public long PacketsSent;

    public long LastSentTimestamp;

    /// <summary>
    /// Value of <see cref="PacketsSent"/> at the last report.
    /// </summary>
    public long PacketsSentAtLastReport;

    /// <summary>
    /// Number of DMX packets sent in last reporting window.
    /// </summary>
    public long PacketsSentLastWindow;

    /// <summary>
    /// The DMX output Id.
    /// </summary>
    public int? OutputId { get; set; }

    /// <summary>
    /// IO port Id, AKA Port address.
    /// </summary>
    public string? PortId { get; set; }

    /// <summary>
    /// Network interface Id. Only used for network protocols.
    /// </summary>
    public string? DeviceId { get; set; }

    /// <summary>
    /// The stream output instance this output belongs to
    /// </summary>
    public int OutputInstanceId { get; set; }

    /// <summary>
    /// The number of channels this output is supposed to offset. Generally, for a standard output, this is 0. 
    /// </summary>
    public int ChannelOffset { get; set; }

    /// <summary>
    /// Defaults to 1. Is the DMX Sync address a.k.a. E1.31 Synchronization Universe Number.
    /// </summary>
    public int SyncAddress { get; set; } = 1;

    public bool SendSync { get; set; }

    /// <summary>
    /// The priority override for the sACN output plugin.
    /// </summary>
    public byte? SendPriority { get; set; }

    /// <summary>
    /// Per-port key-value pairs. Each protocol interprets the entries it needs and ignores the rest.
    /// </summary>
    public IReadOnlyDictionary<string, string>? Options { get; set; }

    /// <summary>
    /// When true, routing for this output is blocked.
    /// </summary>
    public bool RoutingBlocked { get; set; }

    /// <summary>
    /// Max allowed DMX universe index based on the protocol.
    /// </summary>
    /// <param name="portType"></param>
    /// <returns></returns>
    public static int GetMaxUniverseId(StreamPortTypes portType)
    {
        // Highest universe index each protocol accepts. Any other port type returns 0. For ArtNet,
        // 32767 is 2^15 - 1.
        switch (portType)
        {
            case StreamPortTypes.ArtNet:
                return 32767; // Up to 15 bits (0-15 net, 0-15 subnet, 0-15 universe)
            case StreamPortTypes.sACN:
            case StreamPortTypes.SigNet:
                return 63999;
            case StreamPortTypes.KiNet:
            case StreamPortTypes.TPM2net:
                return 255;
            default:
                return 0;
        }
    }
}
