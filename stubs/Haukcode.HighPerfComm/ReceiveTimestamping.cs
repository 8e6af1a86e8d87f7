// Stand-in for the Haukcode.HighPerfComm library (not served by any registry): kernel receive
// timestamping of a UDP socket. Reading the kernel's timestamp needs recvmsg control messages that
// .NET does not expose, so this stand-in never offers it and callers use the user space clock.
using System.Net;
using System.Net.Sockets;

namespace Haukcode.HighPerfComm;

public interface IReceiveTimestamping
{
    /// <summary>Whether a kernel timestamp has come with a received datagram</summary>
    bool KernelTimestampsObserved { get; }

    /// <summary>Receives one datagram with its source, destination and kernel timestamp (ns, 0 when none)</summary>
    int Receive(ArraySegment<byte> buffer, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress, out long timestampNS);
}

public static class ReceiveTimestamping
{
    /// <summary>Kernel receive timestamping on the socket, or null where it is unavailable</summary>
    public static IReceiveTimestamping? TryCreate(Socket socket) => null;
}
