/*
 * Builds output packets that wrap either a DMX data frame or a sync frame together with a file
 * position and timestamp. Each factory creates the frame through that frame type's CreateFrame. It
 * then sets the optional source address and ACN source id on the frame before wrapping it in a new
 * packet.
 */
using System.Net;

namespace JalneTec.WelvaLio.Contract;

public class DmxDataOutputPacket : DmxDataPacket
{
    public DmxDataOutputPacket()
    {
    }

    /// <summary>
    /// Optional callback taking this packet; it stays null unless a caller assigns it.
    /// </summary>
    public Action<DmxDataOutputPacket>? PacketPoolReturn { get; set; }

    public static DmxDataOutputPacket CreateFullFrame(
        long filePosition,
        Milliseconds timestamp,
        long sequence,
        int universeId,
        IPAddress destination,
        byte[] data,
        int syncAddress,
        byte priority = 100,
        IPAddress? sourceAddress = null,
        Guid? acnSourceId = null,
        string? acnSourceName = null
    )
    {
        // Priority defaults to 100. Only this path sets an ACN source name, which stays null when
        // none is given.
        var d = DmxDataFrame.CreateFrame(universeId, syncAddress, data, destination, sequence, priority);
        d.SourceAddress = sourceAddress;
        d.AcnSourceId = acnSourceId;
        d.AcnSourceName = acnSourceName;

        return new DmxDataOutputPacket
        {
            FilePosition = filePosition,
            Content = d,
            TimestampMS = timestamp
        };
    }

    public static DmxDataOutputPacket CreateSync(
        long filePosition,
        Milliseconds timestamp,
        long sequence,
        int syncAddress,
        IPAddress destination,
        IPAddress? sourceAddress = null,
        Guid? acnSourceId = null)
    {
        // No priority or source name is passed or set for sync frames.
        var d = SyncFrame.CreateFrame(syncAddress, destination, sequence);
        d.SourceAddress = sourceAddress;
        d.AcnSourceId = acnSourceId;

        return new DmxDataOutputPacket
        {
            FilePosition = filePosition,
            Content = d,
            TimestampMS = timestamp
        };
    }
}
