/*
 * Runs the OSC duplex endpoint over real loopback UDP sockets, with one instance sending a message
 * that another decodes while reporting the sender's endpoint. Malformed datagrams must fail with a
 * format exception without blocking the valid packet after them. Binding a port that is already
 * held must throw. Every receive is capped by a five-second timeout, so a lost datagram fails the
 * test rather than hanging it.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using SolmeTor.CoreOSC;

namespace RalriTia.Tests.CoreOSC;

public class OscDuplexTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Binding port 0 lets the operating system pick a free port, which is read back before the
    /// probe socket is disposed.
    /// </summary>
    private static IPEndPoint FreeLoopbackEndPoint()
    {
        using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        return (IPEndPoint)probe.Client.LocalEndPoint!;
    }

    [Fact]
    public async Task MessageWithEveryArgumentTypeArrivesDecoded()
    {
        var senderEndPoint = FreeLoopbackEndPoint();
        var receiverEndPoint = FreeLoopbackEndPoint();
        // The first endpoint is where an instance binds and the second is where it sends; this
        // receiver never sends, so its target of port 0 goes unused.
        using var receiver = new OscDuplex(receiverEndPoint, new IPEndPoint(IPAddress.Loopback, 0));
        using var sender = new OscDuplex(senderEndPoint, receiverEndPoint);
        // Covers int, float, string, blob, long, double and both booleans, so each type tag the
        // encoder writes is decoded once.
        object[] arguments = [42, 1.5f, "hello", new byte[] { 1, 2, 3 }, 1234567890123L, 2.25d, true, false];

        await sender.SendAsync(new OscMessage("/jalnetec/cue/intro", arguments));
        var (message, endPoint) = await receiver.ReceiveMessageExAsync().WaitAsync(Timeout);

        Assert.Equal("/jalnetec/cue/intro", message.Address);
        Assert.Equal(arguments, message.Arguments);
        // The reported endpoint equals the sender's first constructor endpoint, showing that an
        // instance sends from the address it binds.
        Assert.Equal(senderEndPoint, endPoint);
    }

    [Theory]
    [InlineData("/ab")]                           // not a multiple of 4 bytes
    [InlineData("#bundle\0\0\0\0\0\0\0\0\u0001")] // a bundle, no message
    [InlineData("/abc")]                          // address without its terminator
    [InlineData("/a\0\0x\0\0\0")]                 // type tags without ','
    [InlineData("/a\0\0,x\0\0")]                  // unknown type tag
    [InlineData("/a\0\0,i\0\0")]                  // int cut short
    [InlineData("/a\0\0,b\0\0\0\0\0d")]           // blob longer than the packet
    public async Task MalformedPacketIsRefusedAndTheNextOneArrives(string packet)
    {
        var receiverEndPoint = FreeLoopbackEndPoint();
        using var receiver = new OscDuplex(receiverEndPoint, new IPEndPoint(IPAddress.Loopback, 0));
        using var sender = new OscDuplex(FreeLoopbackEndPoint(), receiverEndPoint);

        // The raw bytes travel as a datagram of their own ahead of the valid message, so the
        // receiver meets the bad packet first.
        await sender.SendAsync(Encoding.Latin1.GetBytes(packet));
        await sender.SendAsync(new OscMessage("/ping"));

        // The first receive fails on the malformed packet, and the second must still return the
        // ping, so a bad datagram does not leave the receiver stuck.
        await Assert.ThrowsAsync<FormatException>(() => receiver.ReceiveMessageExAsync().WaitAsync(Timeout));
        var (message, _) = await receiver.ReceiveMessageExAsync().WaitAsync(Timeout);
        Assert.Equal("/ping", message.Address);
        Assert.Empty(message.Arguments);
    }

    [Fact]
    public void PortInUseThrowsSocketException()
    {
        var endPoint = FreeLoopbackEndPoint();
        // Giving one endpoint both roles is enough to hold the port, so a second instance cannot
        // bind it.
        using var first = new OscDuplex(endPoint, endPoint);

        Assert.Throws<SocketException>(() => new OscDuplex(endPoint, endPoint));
    }
}
