namespace Haukcode.ArtNet.Rdm;

using Haukcode.Rdm;

/// <summary>
/// An <see cref="IRdmTransport"/> that carries RDM requests to an Art-Net node as ArtRdm packets.
/// </summary>
/// <remarks>
/// Discovery is refused, not attempted: Art-Net doesn't carry RDM discovery, the node discovers devices itself
/// and reports them with ArtTodData.
/// </remarks>
public sealed class ArtNetRdmTransport : IRdmTransport
{
    private readonly ArtNetRdmClient client;
    public System.Net.IPEndPoint Destination { get; }
    public ushort PortAddress { get; }
    public TimeSpan ResponseTimeout { get; }

    internal ArtNetRdmTransport(ArtNetRdmClient client, System.Net.IPEndPoint destination, ushort portAddress, TimeSpan responseTimeout)
    {
        // Port-Address is a 15-bit value, so 0 to 32767 is the full range and anything higher is
        // rejected before the transport exists.
        if (portAddress > 32767)
            throw new ArgumentOutOfRangeException(nameof(portAddress), portAddress, $"The Port-Address must be 0 to {(ushort)32767}.");
        this.client = client;
        this.Destination = destination;
        this.PortAddress = portAddress;
        this.ResponseTimeout = responseTimeout;
    }

    public async Task<RdmTransportResult> SendAsync(ReadOnlyMemory<byte> packet, bool discoveryUniqueBranch, CancellationToken cancellationToken)
    {
        byte[] data = RdmPacket.GetPacketData(packet.Span).ToArray();
        // Offsets count from the packet data returned by RdmPacket.GetPacketData, so byte 18 is
        // the command class and bytes 3 to 6 are the destination manufacturer and device IDs.
        RdmCommands command = (RdmCommands)data[18];
        if (discoveryUniqueBranch || command == RdmCommands.Discovery)
            return RdmTransportResult.NotSent("Art-Net doesn't carry RDM discovery; the node discovers devices and reports them with ArtTodData.");
        // Only the device ID is checked, so a manufacturer-wide broadcast counts as a broadcast
        // too and is never waited on.
        bool broadcast = data[3] == 0xFF && data[4] == 0xFF && data[5] == 0xFF && data[6] == 0xFF;
        if (!broadcast && (command == RdmCommands.Get || command == RdmCommands.Set))
        {
            byte[]? response = await this.client.ExchangeAsync(data, this.Destination, this.PortAddress,
                this.ResponseTimeout, cancellationToken).ConfigureAwait(false);
            // A null response means the node sent nothing back within ResponseTimeout.
            if (response is null)
                return RdmTransportResult.NoReply;
            // Prefix the start code and sub-start code.
            byte[] framed = new byte[2 + response.Length];
            framed[0] = 0xCC;
            framed[1] = 0x01;
            response.CopyTo(framed, 2);
            return RdmTransportResult.Reply(framed);
        }
        // Broadcasts and other commands are one-way: put them on the wire and report them sent.
        await this.client.SendRdmData(data, this.Destination, this.PortAddress).ConfigureAwait(false);
        return RdmTransportResult.Sent;
    }
}
