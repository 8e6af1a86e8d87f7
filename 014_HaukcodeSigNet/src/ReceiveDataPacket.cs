/*
 * Carries the fields of one received Sig-Net data packet together with its receive time and
 * endpoints.
 */
using System;
using System.Net;

namespace Haukcode.SigNet;

public class ReceiveDataPacket
{
    public ReceiveDataKind Kind { get; set; }

    public double TimestampMS { get; set; }

    public IPEndPoint Source { get; set; } = default!;
    public IPEndPoint Destination { get; set; } = default!;
    public SenderId SenderId { get; set; }
    public uint SessionId { get; set; }
    public uint SequenceNumber { get; set; }
    public ushort Universe { get; set; }
    public ReadOnlyMemory<byte> Levels { get; set; }
    public byte Priority { get; set; }
    public bool HasPriority { get; set; }
    public bool Synchronized { get; set; }
    public SubscribeModes SubscribeMode { get; set; }

    /// <summary>
    /// Returns a copy of this packet that holds its own copy of the levels.
    /// </summary>
    public ReceiveDataPacket Clone()
    {
        // MemberwiseClone is shallow, so Source, Destination and Levels would stay shared. Levels
        // is then replaced with a fresh array, so later writes to the original's backing memory
        // don't show in the clone.
        ReceiveDataPacket clone = (ReceiveDataPacket)this.MemberwiseClone();
        clone.Levels = this.Levels.ToArray();
        return clone;
    }
}
