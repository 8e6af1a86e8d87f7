using System.Collections.Concurrent;
using System.Net.Sockets;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Listens for a UDP command and notifies a subscriber of it. Payload patterns and
/// trigger action/values are registered per trigger (<see cref="AddTrigger"/>) and built not-running;
/// the listener is turned on via <see cref="Start"/>.
/// </summary>
public class UdpListener : IDisposable
{
    private UdpClient udpClient = null;
    private readonly CancellationTokenSource cts;
    private Task listeningTask = null;
    private readonly ILogger log;
    /// <summary>
    /// Each key is a raw pattern. Its list holds the trigger/value pairs fired when a received
    /// packet begins with those bytes.
    /// </summary>
    private readonly ConcurrentDictionary<byte[], List<(ITriggerInstance, bool)>> triggers = new();
    private readonly int port;

    /// <summary>
    /// A value indicating whether the listener is currently listening for packets.
    /// </summary>
    public bool IsRunning { get; private set; }

    /// <summary>
    /// The UDP listen port.
    /// </summary>
    public int Port => port;

    /// <summary>
    /// Initializes a new instance of the UDP Listener class
    /// </summary>
    /// <param name="logger">The logger for this class.</param>
    public UdpListener(ILogger<UdpListener> logger, int port)
    {
        log = logger ?? throw new ArgumentNullException(nameof(logger));
        cts = new CancellationTokenSource();
        this.port = port;
    }

    /// <summary>
    /// Turns the listener on.
    /// </summary>
    /// <returns>
    /// False when the UDP port could not be bound. The socket is left closed.
    /// </returns>
    public bool Start()
    {
        try
        {
            // The socket is bound here rather than in the constructor, so a port clash shows up as
            // a logged warning and a false return instead of an exception.
            udpClient = new UdpClient(port);
        }
        catch (SocketException ex)
        {
            log.LogWarning(ex, "Failed to bind UDP listener on port {UdpPort}: {Message}", port, ex.Message);
            IsRunning = false;
            return false;
        }

        log.LogInformation("UDP Listener starting on port {UdpPort}", port);
        // LongRunning keeps the receive loop off a pool thread. Unwrap makes listeningTask track
        // ListenAsync to its end, not just its first await.
        listeningTask = Task.Factory.StartNew(async () =>
        {
            await ListenAsync(cts.Token);
        }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        // Set only after the socket is bound and the loop has started.
        IsRunning = true;
        return true;
    }

    private async Task ListenAsync(CancellationToken cancellationToken)
    {
        // Continue listening until asked to stop
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Get a packet - await the packet.
                var result = await udpClient.ReceiveAsync(cancellationToken);
                log.LogTrace("Received {Length} bytes from {RemoteEndPoint}", result.Buffer.Length, result.RemoteEndPoint);

                // Every pattern is tested and matching is prefix-only: bytes after the pattern are
                // ignored, and one packet can fire several triggers whose patterns share a head.
                foreach (var trigger in triggers)
                {
                    // Test it against our patterns - a quick length check, then compare the head of the received buffer.
                    if (trigger.Key.Length <= result.Buffer.Length &&
                        trigger.Key.AsSpan().SequenceEqual(result.Buffer.AsSpan(0, trigger.Key.Length)))
                    {
                        log.LogDebug("Pattern match on {Data}", string.Join(",", trigger.Key.Select(x => x.ToString("x2"))));

                        // Let all subscribers know
                        foreach (var (instance, value) in trigger.Value)
                        {
                            // Actions are awaited in turn on the receive loop, so a slow action
                            // delays reading the next packet.
                            await instance.Action(instance.Id, value);

                            instance.InjectReceivedData.OnNext((value, value));
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                log.LogInformation("UDP Listener canceled");
                break;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and receiving continues; only cancellation ends the
                // loop.
                log.LogError(ex, "Error receiving UDP packet");
            }
        }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        // Cancel, wait for the listening task, then dispose everything
        cts.Cancel();
        try
        {
            // Blocks until the loop exits. The cancel above makes ReceiveAsync throw
            // OperationCanceledException, which the loop catches before it breaks.
            listeningTask?.Wait();
        }
        catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
        {
            // Ok, this was a cancellation exception...
        }
        finally
        {
            listeningTask?.Dispose();
            // Disposed only after the loop has been waited on, so the socket is not torn down
            // under a pending receive.
            udpClient?.Dispose();
            cts.Dispose();

            log.LogInformation("UDP Listener disposed");
        }
    }

    /// <summary>
    /// Removes all currently-registered triggers.
    /// </summary>
    internal void ClearTriggers() => triggers.Clear();

    /// <summary>
    /// Registers a trigger to fire when an incoming UDP payload matches <paramref name="pattern"/>.
    /// The pattern is encoded with <see cref="TriggerInstance.GetPayloadBytes"/>.
    /// </summary>
    internal void AddTrigger(string pattern, ITriggerInstance instance, bool value)
    {
        var patternBytes = TriggerInstance.GetPayloadBytes(pattern, false);
        // An empty pattern is dropped because it would prefix-match every packet.
        if (patternBytes.Length == 0)
            return;

        if (!triggers.TryGetValue(patternBytes, out var actions))
        {
            actions = new List<(ITriggerInstance, bool)>();
            triggers.TryAdd(patternBytes, actions);
        }

        // This value is what the action and InjectReceivedData receive when the pattern matches.
        actions.Add((instance, value));
    }
}
