/*
 * Keeps a client connection to one host and port alive from a background loop started in the
 * constructor, reconnecting after errors or remote closes with a backoff that starts at 5 seconds,
 * doubles and caps at 60. Bytes read from the socket are handed to the base class's ProcessData
 * together with one 256-byte circular buffer kept for the object's whole life. Sends go through
 * TrySend or SendData, serialized by a lock, and succeed only while the loop holds a stream.
 * Subclasses hook Connected and Disconnected; Dispose cancels the loop and waits for it.
 */
using JalneTec.RalriTia.Extensions;


using Microsoft.Extensions.Logging;

using System.Diagnostics;
using System.Net.Sockets;

namespace JalneTec.RalriTia.Services;

public class TcpConnector : StreamPatternReceiver, IDisposable
{
    private readonly Object lockObject = new Object();
    private readonly String hostname;
    private readonly Int32 port;
    private readonly Task receiverTask;
    protected TcpClient? tcpClient;
    private NetworkStream? networkStream;

    private Boolean disposedValue;
    private readonly ILogger log;
    private readonly CancellationTokenSource cts;
    protected readonly Stopwatch sinceLastSend = new Stopwatch();

    /// <summary>
    /// A field rather than a local, so its content carries over from one connection to the next.
    /// </summary>
    private readonly CircularBuffer<byte> receiveBuffer = new CircularBuffer<byte>(256);

    public TcpConnector(
        ILogger<TcpConnector> logger,
        String hostname,
        Int32 port,
        Int32 receiveTimeoutSeconds = 3,
        Action<byte[]>? payloadDebugLogger = null,
        Func<byte, Boolean>? delimiterPredicate = null
    ) : base(logger, receiveTimeoutSeconds, payloadDebugLogger, delimiterPredicate)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(hostname, nameof(hostname));
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(port, nameof(port));

        this.hostname = hostname;
        this.port = port;
        this.log = logger ?? throw new ArgumentNullException(nameof(logger));
        this.cts = new CancellationTokenSource();
        // Connecting starts here, so there is no separate start call and the object begins working
        // as soon as it is built.
        this.receiverTask = Task.Run(() => RunClientAsync(this.cts.Token));
    }

    private async Task RunClientAsync(CancellationToken cancellationToken)
    {
        Int32 backoffSeconds = 5;
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                log.LogInformation("Attempting to connect to {Host}:{Port}", hostname, port);
                tcpClient = new TcpClient();

                // The token lets Dispose abort a pending connect; the resulting cancellation
                // returns from the loop.
                await tcpClient.ConnectAsync(hostname, port, cancellationToken);
                networkStream = tcpClient.GetStream();
                log.LogInformation("Connected to {Host}:{Port}", hostname, port);
                sinceLastSend.Restart();

                Connected();
                // Reset backoff on successful connection
                backoffSeconds = 5;
                // ReceiveLoopAsync returns when the peer closes or a read fails; the continue
                // still passes through the finally, so even after a good session the next attempt
                // waits 5 seconds.
                await ReceiveLoopAsync(networkStream, cancellationToken);
                continue;

            }
            catch (ObjectDisposedException)
            {
                log.LogInformation("TCP client disposed");
                continue;
            }
            catch (OperationCanceledException)
            {
                log.LogInformation("TCP client canceled");
                // Returning still runs the finally, whose delay then throws on the cancelled
                // token, so the task ends as cancelled; Dispose expects exactly that.
                return;
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "TCP client error for {Host}:{Port}, will retry in {BackoffSeconds} seconds", hostname, port, backoffSeconds);
            }
            finally
            {
                // Clearing both fields makes IsConnected false and makes TrySend refuse until the
                // next connection.
                networkStream?.Dispose();
                tcpClient?.Dispose();
                networkStream = null;
                tcpClient = null;
                this.SetNewState(States.Disconnected, nameof(RunClientAsync));
                Disconnected();

                // The doubling happens after the wait, so consecutive failures wait 5, 10, 20, 40,
                // 60, 60 seconds and so on.
                await Task.Delay(TimeSpan.FromSeconds(backoffSeconds), cancellationToken);
                backoffSeconds = Math.Min(backoffSeconds * 2, 60); // Cap backoff at 60 seconds
            }
        }
    }

    protected virtual void Connected() { }
    protected virtual void Disconnected() { }

    private async Task ReceiveLoopAsync(NetworkStream stream, CancellationToken cancellationToken)
    {
        Byte[] buffer = new Byte[1024];

        while (!cancellationToken.IsCancellationRequested)
        {

            Int32 bytesRead;
            try
            {
                // A cancellation thrown here is not caught by the filter and propagates to
                // RunClientAsync, which stops reconnecting; other read errors end only this
                // session.
                bytesRead = await stream.ReadAsync(buffer, cancellationToken);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                log.LogError(ex, "Error reading from TCP stream for {Host}:{Port}", hostname, port);
                break;
            }

            if (bytesRead == 0)
            {
                log.LogInformation("Server {Host}:{Port} closed connection", hostname, port);
                break;
            }

            try
            {
                // Processing errors are logged and the connection is kept, so one bad payload does
                // not drop the socket.
                await ProcessData(receiveBuffer, buffer, bytesRead);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Error when processing data: {Message}", ex.Message);
            }
        }
    }

    /// <summary>
    /// True if there is currently a connection; false if the background loop is still connecting or has lost the socket.
    /// </summary>
    public Boolean IsConnected => this.networkStream != null;

    /// <summary>
    /// Returns null on success or an error reason; if not yet connected the background loop will establish the connection.
    /// </summary>
    public String? TrySend(Byte[] data)
    {
        // Local copy, so the loop nulling the field during the send cannot cause a null
        // dereference here.
        NetworkStream? stream = this.networkStream;
        if (stream == null)
            return $"Not connected to {hostname}:{port} (connecting in the background)";
        try
        {
            lock (this.lockObject)
            {
                this.SetNewState(States.CommandSent, nameof(TrySend));
                stream.Write(data, 0, data.Length);
                this.sinceLastSend.Restart();
            }
            return null;
        }
        catch (Exception ex)
        {
            // Failures are reported as text and never thrown to the caller.
            return $"Send to {hostname}:{port} failed: {ex.Message}";
        }
    }

    /// <summary>
    /// Unlike TrySend, throws when no stream exists; write failures are logged, except
    /// ObjectDisposedException, which is ignored silently.
    /// </summary>
    public void SendData(Byte[] data)
    {
        if (this.networkStream == null)
        {
            throw new InvalidOperationException("Network stream is not initialized. Ensure the client is connected.");
        }

        try
        {
            lock (this.lockObject)
            {
                this.SetNewState(States.CommandSent, nameof(SendData));
                this.networkStream.Write(data, 0, data.Length);
                // Update timestamp when data is sent.
                this.sinceLastSend.Restart();
            }
        }
        catch (Exception ex)
        {
            if (ex is not ObjectDisposedException)
                this.log.LogError(ex, "Error sending data to {Address}: {Message}", this.hostname, ex.Message);
        }
    }

    protected virtual void Dispose(Boolean disposing)
    {
        if (!this.disposedValue)
        {
            if (disposing)
            {
                // Cancelling first makes the connect, read or backoff delay in the loop stop, so
                // Wait can return.
                this.cts.Cancel();
                try
                {
                    this.receiverTask?.Wait();
                }
                catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
                {
                    // Swallow cancellation exceptions.
                }
                finally
                {
                    this.receiverTask?.Dispose();
                }
                // The null-conditional calls cover fields the loop's finally has already cleared.
                this.networkStream?.Dispose();
                this.tcpClient?.Dispose();
                this.cts.Dispose();
                this.log.LogInformation("TCP client disposed");
            }
            this.disposedValue = true;
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Received commands are ignored here; subclasses can override this.
    /// </summary>
    protected override Task CommandReceived(Byte[] command)
    {
        return Task.CompletedTask;
    }
}
