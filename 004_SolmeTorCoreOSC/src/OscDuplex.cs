using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SolmeTor.CoreOSC;

/// <summary>
/// Sends and receives OSC messages over one UDP socket bound to the local endpoint. Sends without
/// an endpoint go to the remote endpoint given at construction.
/// </summary>
public class OscDuplex : IOscSender, IDisposable
{
    private readonly UdpClient UdpClient;
    private readonly IPEndPoint remote;

    /// <summary>
    /// Binds the local endpoint at once, a port in use throws a <see cref="SocketException"/>.
    /// </summary>
    public OscDuplex(IPEndPoint local, IPEndPoint remote)
    {
        this.UdpClient = new UdpClient(local);
        this.remote = remote;
    }

    public Task SendAsync(byte[] message) => SendAsync(this.remote, message);

    public Task SendAsync(IOscPacket packet) => SendAsync(this.remote, packet);

    public Task SendAsync(IPEndPoint endPoint, byte[] message) => this.UdpClient.SendAsync(message, message.Length, endPoint);

    public Task SendAsync(IPEndPoint endPoint, IOscPacket packet) => SendAsync(endPoint, packet.ToBytes());

    /// <summary>
    /// Waits for the next datagram and returns it decoded with its sender. A malformed packet
    /// throws a <see cref="FormatException"/>, the next call receives the following datagram.
    /// </summary>
    public async Task<(OscMessage Message, IPEndPoint EndPoint)> ReceiveMessageExAsync()
    {
        var result = await this.UdpClient.ReceiveAsync().ConfigureAwait(false);
        return (OscMessage.Parse(result.Buffer), result.RemoteEndPoint);
    }

    public void Dispose() => this.UdpClient.Dispose();
}
