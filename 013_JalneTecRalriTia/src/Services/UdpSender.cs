using System;
using System.Net.Sockets;
using System.Net;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Sends UDP packets to a destination
/// </summary>
public class UdpSender : IDisposable
{
    private readonly UdpClient udpClient;

    private readonly ILogger log;

    /// <summary>
    /// Initializes a new instance of the UdpSender class
    /// </summary>
    public UdpSender(ILogger<UdpSender> logger)
    {
        // Unbound client: the OS picks the local port on the first send, and this one socket
        // serves every destination.
        this.udpClient = new UdpClient();
        this.log = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Sends data to a destination IP Address and Port.
    /// </summary>
    /// <param name="destination">The destination to send UDP packets to.</param>
    /// <param name="port">They port to send UDP packets to.</param>
    /// <param name="data">The data to send.</param>
    public void SendPacket(IPAddress destination, int port, byte[] data)
    {
        // Failures, including a null data array, are logged and swallowed. The caller gets no sign
        // that the packet was not sent.
        try
        {
            udpClient.Send(data, data.Length, new IPEndPoint(destination, port));
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to send UDP packet to {Destination}:{Port}", destination, port);
        }
    }

    public void Dispose()
    {
        this.udpClient.Dispose();
    }
}
