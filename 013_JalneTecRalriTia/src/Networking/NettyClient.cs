/*
 * Keeps one TCP connection from this unit to the remote control server on DotNetty, framed by
 * NettyFrames. StartAsync builds the bootstrap and starts a background connect loop that resolves
 * the server, connects, and waits five seconds between failed attempts until it connects or
 * StopAsync cancels. When the channel goes inactive, the frame handler calls OnActiveChanged,
 * which reports the change and starts the loop again, so callers never reconnect by hand. SendData
 * writes only on an active channel and reports failure as false instead of throwing.
 */
using System.Net;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using JalneTec.RalriTia.RemoteCommunication;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Networking;

/// <summary>
/// The remote control client on DotNetty: connects to the server, and reconnects every few
/// seconds while the connection is down, until stopped. Every frame carries this unit's instance id.
/// </summary>
public sealed class NettyClient : IClientCommunication
{
    private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(5);

    private readonly ILogger log;
    private readonly int port;
    private readonly string instanceId;
    private readonly Action<string, Guid, byte[]> dataReceived;
    private readonly Func<bool, Task> connectionChanged;
    /// <summary>
    /// Cancelled only once and never reset, so after StopAsync neither OnActiveChanged nor the
    /// connect loop opens a new connection.
    /// </summary>
    private readonly CancellationTokenSource stopping = new();
    private MultithreadEventLoopGroup? group;
    private Bootstrap? bootstrap;
    /// <summary>
    /// Volatile because the connect loop writes it while SendData and IsConnected read it on other
    /// threads.
    /// </summary>
    private volatile IChannel? channel;

    public NettyClient(ILoggerFactory loggerFactory, string server, int port, string instanceId, Action<string, Guid, byte[]> dataReceived, Func<bool, Task> connectionChanged)
    {
        log = loggerFactory.CreateLogger<NettyClient>();
        Server = server;
        this.port = port;
        this.instanceId = instanceId;
        this.dataReceived = dataReceived;
        this.connectionChanged = connectionChanged;
    }

    public string Server { get; }

    public bool IsConnected => channel?.Active == true;

    public Task StartAsync()
    {
        group = new MultithreadEventLoopGroup(1);
        bootstrap = new Bootstrap()
            .Group(group)
            .Channel<TcpSocketChannel>()
            .Option(ChannelOption.TcpNodelay, true)
            .Handler(new ActionChannelInitializer<ISocketChannel>(c =>
            {
                // The codec goes ahead of the handler so the handler receives whole frames with
                // the length prefix already removed.
                NettyFrames.AddCodec(c.Pipeline);
                c.Pipeline.AddLast(new NettyFrameHandler(
                    (_, frame) => dataReceived(frame.MessageType, frame.MessageId, frame.Data),
                    (_, active) => OnActiveChanged(active),
                    ex => log.LogDebug(ex, "Connection to {Server} failed: {Message}", Server, ex.Message)));
            }));
        // Not awaited: StartAsync returns before any connection exists, so IsConnected can still
        // be false right after it.
        _ = ConnectLoopAsync();
        return Task.CompletedTask;
    }

    public async Task StopAsync()
    {
        // Cancelling before closing matters: closing raises ChannelInactive, and OnActiveChanged
        // would otherwise start a new connect loop.
        stopping.Cancel();
        if (channel != null)
            await channel.CloseAsync();
        if (group != null)
            await group.ShutdownGracefullyAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1));
    }

    public async Task<bool> SendData(string messageType, byte[] data, Guid messageId)
    {
        // A local copy, because the connect loop can replace the field between the Active check
        // and the write.
        var current = channel;
        if (current is not { Active: true })
            return false;
        try
        {
            await current.WriteAndFlushAsync(NettyFrames.Encode(current.Allocator, instanceId, messageType, messageId, data));
            return true;
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Send to {Server} failed: {Message}", Server, ex.Message);
            return false;
        }
    }

    private void OnActiveChanged(bool active)
    {
        _ = connectionChanged(active);
        if (!active && !stopping.IsCancellationRequested)
            _ = ConnectLoopAsync();
    }

    private async Task ConnectLoopAsync()
    {
        while (!stopping.IsCancellationRequested && !IsConnected)
        {
            try
            {
                // An IP literal skips DNS; of the resolved addresses only the first is tried, and
                // a failure waits for the next round.
                var addresses = IPAddress.TryParse(Server, out var address) ? [address] : await Dns.GetHostAddressesAsync(Server, stopping.Token);
                channel = await bootstrap!.ConnectAsync(new IPEndPoint(addresses.First(), port));
                return;
            }
            catch (Exception ex) when (!stopping.IsCancellationRequested)
            {
                log.LogDebug("Cannot connect to {Server}:{Port}: {Message}", Server, port, ex.Message);
            }
            try
            {
                // The stop token ends the wait at once, so StopAsync does not wait out the delay.
                await Task.Delay(ReconnectDelay, stopping.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
    }
}
