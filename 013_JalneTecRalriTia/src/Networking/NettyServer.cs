/*
 * Accepts remote control connections on DotNetty: one boss thread accepts sockets and a worker
 * group runs them, each with the NettyFrames codec and a NettyFrameHandler. Received maps the
 * instance id in each frame to the channel it arrived on, reports the client as connected when the
 * id is new or arrives on a different channel, and hands the frame to dataReceived on the thread
 * pool. SendToClientAsync uses that map, so replies go to the newest channel of an instance.
 */
using System.Collections.Concurrent;
using System.Net;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using JalneTec.RalriTia.RemoteCommunication;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Networking;

/// <summary>
/// The remote control server on DotNetty: listens on all addresses, knows each client by the
/// instance id its frames carry, and sends to the latest connection of an instance.
/// </summary>
public sealed class NettyServer : IServerCommunication
{
    private readonly ILogger log;
    private readonly int port;
    private readonly Func<string, string, string, Guid, byte[], Task> dataReceived;
    private readonly Action<string, string, EndPoint> clientConnected;
    /// <summary>
    /// Entries are removed only when StopAsync clears the map; a closed channel stays listed until
    /// its instance sends again, and SendToClientAsync skips it because it is no longer active.
    /// </summary>
    private readonly ConcurrentDictionary<string, IChannel> clients = new();
    private MultithreadEventLoopGroup? bossGroup;
    private MultithreadEventLoopGroup? workerGroup;
    private IChannel? listener;

    public NettyServer(ILogger log, int port, Func<string, string, string, Guid, byte[], Task> dataReceived, Action<string, string, EndPoint> clientConnected)
    {
        this.log = log;
        this.port = port;
        this.dataReceived = dataReceived;
        this.clientConnected = clientConnected;
    }

    public async Task StartAsync()
    {
        bossGroup = new MultithreadEventLoopGroup(1);
        workerGroup = new MultithreadEventLoopGroup();
        var bootstrap = new ServerBootstrap()
            .Group(bossGroup, workerGroup)
            .Channel<TcpServerSocketChannel>()
            .ChildOption(ChannelOption.TcpNodelay, true)
            .ChildHandler(new ActionChannelInitializer<ISocketChannel>(channel =>
            {
                NettyFrames.AddCodec(channel.Pipeline);
                // The activity callback does nothing: the server learns of a client only from its
                // first frame, not from the socket opening.
                channel.Pipeline.AddLast(new NettyFrameHandler(Received, (_, _) => { }, ex => log.LogDebug(ex, "Remote connection failed: {Message}", ex.Message)));
            }));
        // IPAddress.Any binds every IPv4 interface.
        listener = await bootstrap.BindAsync(IPAddress.Any, port);
        log.LogInformation("Remote control server listening on port {Port}", port);
    }

    public async Task StopAsync()
    {
        // The listener closes first so that no new connection arrives while the existing ones are
        // closing.
        if (listener != null)
            await listener.CloseAsync();
        foreach (var channel in clients.Values)
            await channel.CloseAsync();
        clients.Clear();
        await Task.WhenAll(
            bossGroup?.ShutdownGracefullyAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1)) ?? Task.CompletedTask,
            workerGroup?.ShutdownGracefullyAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1)) ?? Task.CompletedTask);
    }

    public async Task SendToClientAsync(string instanceId, string messageType, Guid messageId, byte[] data)
    {
        // An unknown or inactive instance drops the message without an error.
        if (!clients.TryGetValue(instanceId, out var channel) || !channel.Active)
            return;
        // Server frames carry an empty instance id.
        await channel.WriteAndFlushAsync(NettyFrames.Encode(channel.Allocator, string.Empty, messageType, messageId, data));
    }

    private void Received(IChannelHandlerContext context, (string InstanceId, string MessageType, Guid MessageId, byte[] Data) frame)
    {
        var connectionId = context.Channel.Id.AsShortText();
        // Compares channel references, so a reconnect from the same instance replaces the old
        // channel and is reported again.
        if (!clients.TryGetValue(frame.InstanceId, out var known) || known != context.Channel)
        {
            clients[frame.InstanceId] = context.Channel;
            clientConnected(frame.InstanceId, connectionId, context.Channel.RemoteAddress);
        }

        // Runs off the event loop so a slow handler does not stall the socket; frames from one
        // client can therefore be handled concurrently and out of order.
        _ = Task.Run(async () =>
        {
            try
            {
                await dataReceived(frame.InstanceId, connectionId, frame.MessageType, frame.MessageId, frame.Data);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to handle {MessageType} from {InstanceId}: {Message}", frame.MessageType, frame.InstanceId, ex.Message);
            }
        });
    }
}
