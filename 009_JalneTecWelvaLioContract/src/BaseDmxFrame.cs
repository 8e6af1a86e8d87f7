using System.Net;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// A DMX frame as it was received. Either protocol's frame derives from this.
/// Where a protocol carries a send order it is recorded verbatim.
/// </summary>
public class BaseDmxFrame
{
    /// <summary>Sync address, or the universe</summary>
    public int SyncAddress { get; set; }

    /// <summary>Destination as sent, e.g. a limited broadcast</summary>
    public IPAddress Destination { get; set; }

    /// <summary>Send order as the source numbered it</summary>
    public long Sequence { get; set; }

    /// <summary>Wire-level sender. For sACN this is the UDP source address.</summary>
    public IPAddress SourceAddress { get; set; }

    /// <summary>sACN source CID, when that protocol delivered the frame</summary>
    public Guid? AcnSourceId { get; set; }

    /// <summary>sACN source name, when that protocol delivered the frame</summary>
    public string AcnSourceName { get; set; }
}
