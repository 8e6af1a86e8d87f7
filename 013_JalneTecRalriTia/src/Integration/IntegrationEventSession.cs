using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.PluginSdk;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Integration;

/// <summary>
/// One API key's WebSocket event stream: a greeting, then the catalog and a full state snapshot,
/// then one <see cref="IntegrationStateFrame"/> per batch of entity state transitions, with
/// <see cref="IntegrationCatalogFrame"/> pushed when the catalog changes. A client that falls
/// behind the bounded outbound queue gets a full resync of the current state, never stale history.
/// </summary>
public sealed class IntegrationEventSession
{
    // Queue markers, meaningful only by reference identity.
    private static readonly object CatalogChangedMarker = new();
    /// <summary>
    /// Compared by reference in WriteLoop, so no serialized frame can be mistaken for a marker.
    /// </summary>
    private static readonly object ResyncMarker = new();
    private const int OutboundQueueLength = 512;

    /// <summary>Largest client frame accepted (control frames only; execute requests are tiny).</summary>
    private const int MaxInboundFrameBytes = 64 * 1024;

    private readonly WebSocket socket;
    private readonly int apiId;
    private readonly IntegrationApiState state;
    private readonly IEntityCatalogManager entityCatalog;
    private readonly IConfigManager configManager;
    private readonly ILogger log;
    private readonly IUserActivityLog? activityLog;
    private readonly Channel<object> outbound;
    private int resyncPending;

    public IntegrationEventSession(WebSocket socket, int apiId, IntegrationApiState state,
        IEntityCatalogManager entityCatalog, IConfigManager configManager, ILogger log, IUserActivityLog? activityLog = null)
    {
        this.socket = socket;
        this.apiId = apiId;
        this.state = state;
        this.entityCatalog = entityCatalog;
        this.configManager = configManager;
        this.log = log;
        this.activityLog = activityLog;
        // With DropOldest a full queue never blocks the catalog callbacks; the dropped item goes
        // to OnOutboundDropped, which queues a resync.
        outbound = Channel.CreateBounded<object>(new BoundedChannelOptions(OutboundQueueLength)
        {
            FullMode = BoundedChannelFullMode.DropOldest,
            SingleReader = true,
            SingleWriter = false,
        }, OnOutboundDropped);
    }

    /// <summary>Runs until the peer closes, the socket faults, or the host cancels.</summary>
    public async Task Run(CancellationToken requestAborted)
    {
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(requestAborted);
        var token = cts.Token;

        // Greeting first: a client reconnecting after a missed shutdown recognizes the
        // instance from Serial without a REST round trip.
        var info = IntegrationApi.BuildInfo(configManager);
        await SendFrame(new IntegrationHelloFrame
        {
            ProtocolVersion = info.ProtocolVersion,
            Serial = info.Serial,
            ProductName = info.ProductName,
            DeviceName = info.DeviceName,
            SoftwareVersion = info.SoftwareVersion,
        }, token);

        await SendCatalogAndSnapshot(token);

        // Subscribe only after the snapshot has been sent, so pushes can never precede it;
        // any transition racing the snapshot ships as its own state frame and applies as a
        // partial, which is idempotent.
        using var stateSubscription = entityCatalog.SubscribeStateChanged(OnStateChanged);
        using var catalogSubscription = entityCatalog.SubscribeCatalogChanged(OnCatalogChanged);

        var writer = WriteLoop(token);
        var reader = ReadLoop(token);
        // Either loop ending ends the session: a client close stops the reader, a send failure
        // stops the writer.
        await Task.WhenAny(writer, reader);
        // Cancelling unblocks whichever loop is still waiting on a receive or a read.
        await cts.CancelAsync();
        outbound.Writer.TryComplete();
        try { await Task.WhenAll(writer, reader); }
        catch (OperationCanceledException) { }
        catch (WebSocketException) { }

        // A close handshake is attempted only while the socket can still send, and is bounded at
        // two seconds so a silent peer cannot hold the session.
        if (socket.State is WebSocketState.Open or WebSocketState.CloseReceived)
        {
            using var closeTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(2));
            try { await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", closeTimeout.Token); }
            catch (Exception) { }
        }
    }

    private void OnStateChanged(PluginEntityState changed)
    {
        outbound.Writer.TryWrite(IntegrationWire.ToState(changed));
    }

    private void OnCatalogChanged()
    {
        outbound.Writer.TryWrite(CatalogChangedMarker);
    }

    /// <summary>
    /// The bounded channel is full and DropOldest discarded the oldest item. The client's
    /// view is no longer authoritative, so queue one full resync.
    /// </summary>
    private void OnOutboundDropped(object dropped)
    {
        // Only the first drop since the last resync queues a marker, so an overflow burst produces
        // one full snapshot, not one per dropped item. A dropped marker clears the flag so it is queued again.
        if (ReferenceEquals(dropped, ResyncMarker)) { Interlocked.Exchange(ref resyncPending, 0); }
        if (Interlocked.Exchange(ref resyncPending, 1) == 0)
        {
            log.LogDebug("Integration event stream for key {ApiId} overflowed its outbound queue; full state resync queued", apiId);
            // Writing the marker into a full queue can itself push out the oldest item, which
            // re-enters this handler; the flag being already set stops that from looping.
            outbound.Writer.TryWrite(ResyncMarker);
        }
    }

    /// <summary>
    /// Coalesces bursts: drains everything queued into one state frame before reaching for the
    /// next marker, so a fade tick storm arrives as batched frames instead of one send each.
    /// </summary>
    private async Task WriteLoop(CancellationToken token)
    {
        var reader = outbound.Reader;
        while (await reader.WaitToReadAsync(token))
        {
            var pendingStates = new List<IntegrationStateModel>();
            while (reader.TryRead(out var item))
            {
                if (item is IntegrationStateModel stateModel) { pendingStates.Add(stateModel); continue; }
                // Pending states are sent before any marker or other frame, so frames keep the
                // order in which they were queued.
                await FlushStates(pendingStates, token);
                if (ReferenceEquals(item, CatalogChangedMarker)) { await SendCatalogAndSnapshot(token); }
                else if (ReferenceEquals(item, ResyncMarker))
                {
                    // The flag is cleared before the snapshot is sent, so an overflow during the
                    // send queues another resync rather than being lost.
                    Interlocked.Exchange(ref resyncPending, 0);
                    await SendSnapshot(token);
                }
                else { await SendFrame(item, token); }
            }
            // States left over when the queue drains are sent as one frame before waiting again.
            await FlushStates(pendingStates, token);
        }
    }

    private Task FlushStates(List<IntegrationStateModel> pending, CancellationToken token)
    {
        if (pending.Count == 0) { return Task.CompletedTask; }
        // A copy is sent because the list is cleared and reused for the next batch.
        var frame = new IntegrationStateFrame { States = pending.ToList() };
        pending.Clear();
        return SendFrame(frame, token);
    }

    private async Task SendCatalogAndSnapshot(CancellationToken token)
    {
        var byCode = await state.GetEntitiesByCode();
        await SendFrame(new IntegrationCatalogFrame { Entities = byCode.Values.Select(IntegrationWire.ToEntity).ToList() }, token);
        await SendSnapshot(byCode, token);
    }

    private async Task SendSnapshot(CancellationToken token)
    {
        var byCode = await state.GetEntitiesByCode();
        await SendSnapshot(byCode, token);
    }

    private Task SendSnapshot(IReadOnlyDictionary<string, PluginEntity> byCode, CancellationToken token)
    {
        return SendFrame(new IntegrationStateFrame { States = IntegrationApi.SnapshotStates(byCode.Values.Select(x => x.Code), entityCatalog) }, token);
    }

    private Task SendFrame(object frame, CancellationToken token)
    {
        // Serialized by runtime type so properties of the concrete frame class are written, not
        // only those of object.
        var payload = JsonSerializer.SerializeToUtf8Bytes(frame, frame.GetType(), IntegrationWire.JsonOptions);
        return socket.SendAsync(new ArraySegment<byte>(payload), WebSocketMessageType.Text, true, token);
    }

    /// <summary>Handles client frames: <c>execute</c> (same protocol as REST) and <c>ping</c>.</summary>
    private async Task ReadLoop(CancellationToken token)
    {
        var buffer = new byte[8 * 1024];
        using var message = new MemoryStream();
        while (!token.IsCancellationRequested && socket.State == WebSocketState.Open)
        {
            // The stream is reused across messages; resetting its length discards the previous
            // message.
            message.SetLength(0);
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                if (result.MessageType == WebSocketMessageType.Close) { return; }
                await message.WriteAsync(buffer.AsMemory(0, result.Count), token);
                // Checked after each fragment, so a message of many small fragments is cut off
                // once its total passes 64 KiB.
                if (message.Length > MaxInboundFrameBytes)
                {
                    log.LogWarning("Integration event stream for key {ApiId} sent a frame over {Max} bytes; closing", apiId, MaxInboundFrameBytes);
                    await socket.CloseAsync(WebSocketCloseStatus.MessageTooBig, "frame too large", token);
                    return;
                }
            }
            while (!result.EndOfMessage);
            // Binary messages are read in full and then ignored.
            if (result.MessageType != WebSocketMessageType.Text) { continue; }
            // GetBuffer may be longer than the written data, so only Length bytes are decoded.
            await HandleClientFrame(Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length));
        }
    }

    private async Task HandleClientFrame(string json)
    {
        IntegrationClientFrame? frame;
        try { frame = JsonSerializer.Deserialize<IntegrationClientFrame>(json, IntegrationWire.JsonOptions); }
        catch (JsonException ex)
        {
            outbound.Writer.TryWrite(new IntegrationErrorFrame { Error = "Malformed JSON frame: " + ex.Message });
            return;
        }
        // Frame types are matched case-insensitively; a null frame or missing type falls to the
        // default error.
        switch (frame?.Type?.ToLowerInvariant())
        {
            case "ping":
                // Replies go through the outbound queue rather than the socket, keeping the write
                // loop as the single sender.
                outbound.Writer.TryWrite(new IntegrationPongFrame());
                break;
            case "execute":
                var outcome = await IntegrationApi.ExecuteCore(apiId,
                    new IntegrationExecuteRequest
                    {
                        Code = frame.Code, Command = frame.Command, Level = frame.Level, Choice = frame.Choice,
                        Number = frame.Number, Loop = frame.Loop, FadeInMs = frame.FadeInMs, FadeOutMs = frame.FadeOutMs,
                    }, state, entityCatalog, log, activityLog);
                if (outcome.Error != null)
                {
                    outbound.Writer.TryWrite(new IntegrationErrorFrame { Error = outcome.Error, Code = frame.Code });
                }
                break;
            default:
                outbound.Writer.TryWrite(new IntegrationErrorFrame { Error = $"Unknown frame type '{frame?.Type}'; expected execute or ping." });
                break;
        }
    }
}
