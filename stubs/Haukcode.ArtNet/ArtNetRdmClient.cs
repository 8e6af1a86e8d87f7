// Stand-in for the Haukcode.ArtNet library (not served by any registry): RDM over Art-Net. Requests
// go to a node as ArtRdm packets; a reply is the ArtRdm that the node sends back from the same
// Port-Address with the request's transaction number.
using System.Collections.Concurrent;
using System.Net;
using Haukcode.ArtNet.Packets;

namespace Haukcode.ArtNet;

public sealed class ArtNetRdmClient : IDisposable
{
    private readonly ArtNetClient client;
    private readonly IDisposable subscription;
    private readonly ConcurrentDictionary<(IPAddress Node, ushort PortAddress, byte Transaction), TaskCompletionSource<byte[]>> pending = new();

    public ArtNetRdmClient(ArtNetClient client)
    {
        this.client = client;
        subscription = client.OnPacket.Subscribe(OnPacket);
    }

    private void OnPacket(ArtNetReceiveData data)
    {
        // Offset 13 of the RDM data is the transaction number
        if (data.Packet is ArtRdmPacket { RdmData.Length: > 13 } rdm
            && pending.TryRemove((data.Source.Address, rdm.PortAddress, rdm.RdmData[13]), out var reply))
        {
            reply.TrySetResult(rdm.RdmData);
        }
    }

    /// <summary>
    /// Sends an RDM request and waits for its reply. Both are the RDM packet without the start code
    /// and sub-start code; null when no reply came within <paramref name="timeout"/>.
    /// </summary>
    public async Task<byte[]?> ExchangeAsync(byte[] data, IPEndPoint destination, ushort portAddress, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var key = (destination.Address, portAddress, data[13]);
        var reply = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        pending[key] = reply;

        try
        {
            await SendRdmData(data, destination, portAddress).ConfigureAwait(false);
            return await reply.Task.WaitAsync(timeout, cancellationToken).ConfigureAwait(false);
        }
        catch (TimeoutException)
        {
            return null;
        }
        finally
        {
            pending.TryRemove(new KeyValuePair<(IPAddress, ushort, byte), TaskCompletionSource<byte[]>>(key, reply));
        }
    }

    /// <summary>Sends an RDM packet (without start code and sub-start code) to a node's Port-Address</summary>
    public Task SendRdmData(byte[] data, IPEndPoint destination, ushort portAddress)
        => client.SendPacket(new ArtRdmPacket { PortAddress = portAddress, RdmData = data }, destination.Address);

    public void Dispose() => subscription.Dispose();
}
