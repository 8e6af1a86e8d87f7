/*
 * SyncFrame is a BaseDmxFrame whose CreateFrame hides the base factory and sets only sync address,
 * destination and sequence.
 */
using System.Net;

namespace JalneTec.WelvaLio.Contract;

public class SyncFrame : BaseDmxFrame
{
    public static new SyncFrame CreateFrame(int syncAddress, IPAddress destination, long sequence)
    {
        var frame = new SyncFrame();
        frame.SyncAddress = syncAddress;
        frame.Destination = destination;
        frame.Sequence = sequence;
        return frame;
    }
}
