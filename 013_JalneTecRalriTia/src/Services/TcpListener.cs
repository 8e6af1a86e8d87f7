/*
 * Listens for TCP clients on every local interface at one port and feeds each client's bytes into
 * this object's own pattern-receiving logic. Start binds the port and launches a background accept
 * loop; each accepted socket gets a ClientHandler with its own read task and 256-byte circular
 * buffer, registered under an increasing id and removed again when its read loop ends. Nothing is
 * accepted until Start succeeds. Dispose cancels the shared token, stops the listener, waits for
 * the accept loop and then disposes every handler still registered.
 */
using JalneTec.RalriTia.Extensions;

using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;

namespace JalneTec.RalriTia.Services;

public class TcpListener : StreamPatternReceiver, IDisposable
{

    private readonly System.Net.Sockets.TcpListener tcpListener;
    private readonly ILogger log;
    private Task acceptorTask;
    private readonly CancellationTokenSource cts;
    /// <summary>
    /// Live handlers keyed by client id; entries are added by the accept loop and removed by the
    /// handlers' own tasks, hence a concurrent dictionary.
    /// </summary>
    private readonly ConcurrentDictionary<Int32, ClientHandler> clients;
    private readonly int port;

    public Boolean IsRunning { get; private set; }

    public Int32 Port => port;

    public TcpListener(ILogger<TcpListener> logger, Int32 port, Int32 receiveTimeoutSeconds = 3, Action<Byte[]>? payloadDebugLogger = null) : base(logger, receiveTimeoutSeconds, payloadDebugLogger)
    {
        this.log = logger ?? throw new ArgumentNullException(nameof(logger));

        // Creating the listener does not bind the port yet; binding errors surface in Start.
        this.tcpListener = new System.Net.Sockets.TcpListener(IPAddress.Any, port);

        this.cts = new CancellationTokenSource();
        this.clients = new ConcurrentDictionary<Int32, ClientHandler>();
        this.port = port;
    }

    /// <summary>
    /// Attempts to start the listener. Returns false if the port could not be bound.
    /// </summary>
    public Boolean Start()
    {
        // Use AcceptClientsAsync in the background, without blocking the main thread.
        try
        {
            this.tcpListener.Start();
        }
        catch (SocketException ex)
        {
            this.log.LogWarning(ex, "Failed to bind TCP listener on port {TcpPort}: {Message}", this.port, ex.Message);
            // A failed Start leaves acceptorTask null, which Dispose tolerates through its
            // null-conditional calls.
            this.IsRunning = false;
            return false;
        }

        this.log.LogInformation("TCP Listener starting on port {TcpPort}", this.port);
        this.acceptorTask = Task.Run(async () => await this.AcceptClientsAsync(this.cts.Token));
        this.IsRunning = true;
        return true;
    }

    private async Task AcceptClientsAsync(CancellationToken cancellationToken)
    {
        // Ids start at 1 and only grow while this loop runs, so two clients never share a key.
        Int32 clientId = 0;
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                TcpClient client = await this.tcpListener.AcceptTcpClientAsync(cancellationToken);
                Int32 actualClientId = ++clientId;
                this.log.LogInformation("Accepted new client from {RemoteEndPoint} as client id {ClientId}", client.Client.RemoteEndPoint, actualClientId);

                // Handle each client concurrently
                ClientHandler handler = new ClientHandler(actualClientId, client, this.log,this, cancellationToken, this);

                // Keep track of the client handler
                clients.TryAdd(handler.ClientId, handler);
            }
            catch (OperationCanceledException)
            {
                this.log.LogInformation("TCP Listener canceled");
                break;
            }
            catch (Exception ex)
            {
                // Any other accept error is logged and the loop keeps accepting.
                this.log.LogError(ex, "Error accepting client");
            }
        }
    }

    public void Dispose()
    {
        this.cts.Cancel();
        // Stop is called only if Start bound the port.
        if (this.IsRunning)
        {
            try
            {
                this.tcpListener.Stop();
            }
            catch (Exception ex)
            {
                this.log.LogWarning(ex, "Error stopping TCP listener: {Message}", ex.Message);
            }
        }
        try
        {
            this.acceptorTask?.Wait();
        }
        catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
        {
            // Swallow cancellation exceptions.
        }
        finally
        {
            this.acceptorTask?.Dispose();
        }

        // Enumerating a ConcurrentDictionary is allowed while handlers remove themselves during
        // their own shutdown.
        foreach (ClientHandler handler in this.clients.Values)
        {
            handler.Dispose();
        }

        this.cts.Dispose();
        this.log.LogInformation("TCP Listener disposed");
    }

    /// <summary>
    /// Called from each handler's task when its read loop finishes.
    /// </summary>
    protected void ClientDisconnected(Int32 clientId)
    {
        this.clients.TryRemove(clientId, out _);
        this.log.LogInformation("Client {ClientId} disconnected", clientId);
    }

    protected override Task CommandReceived(Byte[] command)
    {
        return Task.CompletedTask;
    }

    private class ClientHandler : IDisposable
    {
        private readonly TcpClient tcpClient;
        private readonly Int32 clientId;
        /// <summary>
        /// One buffer per client, so partial data from different clients is never mixed, even
        /// though all of them feed the same receiver.
        /// </summary>
        private readonly CircularBuffer<Byte> circularBuffer;
        private readonly ILogger log;
        private readonly TcpListener parent;
        private Task receiverTask;
        private readonly StreamPatternReceiver streamReceiver;

        public Int32 ClientId => this.clientId;

        public ClientHandler(Int32 clientId, TcpClient client, ILogger logger,
            TcpListener parent, CancellationToken cancellationToken,
            StreamPatternReceiver streamReceiver, Int32 bufferSize = 256)
        {
            this.clientId = clientId;
            this.tcpClient = client;
            this.log = logger;
            this.parent = parent;
            this.circularBuffer = new CircularBuffer<Byte>(bufferSize);
            this.streamReceiver = streamReceiver ?? throw new ArgumentNullException(nameof(streamReceiver));
            // Start handling client communication on a background task
            this.receiverTask = Task.Run(async () => await this.StartHandlingAsync(cancellationToken));
        }

        /// <summary>
        /// Reads until the client closes, a read fails or the token is cancelled. After a close or
        /// a logged error the handler unregisters itself; cancellation is not caught by the filter,
        /// so in that case the task ends cancelled without calling ClientDisconnected.
        /// </summary>
        private async Task StartHandlingAsync(CancellationToken cancellationToken)
        {
            try
            {
                using NetworkStream networkStream = this.tcpClient.GetStream();
                Byte[] buffer = new byte[1024];

                while (!cancellationToken.IsCancellationRequested)
                {
                    Int32 bytesRead = await networkStream.ReadAsync(buffer, cancellationToken);
                    if (bytesRead == 0)
                    {
                        this.log.LogInformation("Client {ClientId} closed connection", this.clientId);
                        break;
                    }

                    // The queue size is read before this chunk is processed.
                    this.log.LogTrace("Received {BytesRead} bytes from client {ClientId}, current queue size {QueueSize}", bytesRead, this.clientId, this.circularBuffer.Count);

                    await this.streamReceiver.ProcessData(this.circularBuffer, buffer, bytesRead);
                }
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                this.log.LogError(ex, "Error handling client {ClientId}", this.clientId);
            }
            // Notify parent that this client has been disconnected.
            this.parent.ClientDisconnected(this.clientId);
        }

        public void Dispose()
        {
            // Disposing the socket first makes a pending read fail, so the handling task can
            // finish before the Wait below.
            this.tcpClient.Dispose();
            try
            {
                // A null task gives true and the ?. skips Wait; an already cancelled task is not
                // waited on.
                if(!this.receiverTask?.IsCanceled??true)
                {
                    this.receiverTask?.Wait();
                }
                
                this.receiverTask?.Dispose();
            }
            catch (Exception ex)
            {
                // Only inner exceptions other than TaskCanceledException are logged; any exception
                // that is not an AggregateException is swallowed.
                if (ex is AggregateException aggEx)
                {
                    foreach (Exception innerEx in aggEx.InnerExceptions)
                    {
                        if (innerEx is not TaskCanceledException)
                        {
                            this.log.LogError(innerEx, "Error disposing TCP Listener: {Message}", innerEx.Message);
                        }
                    }
                }
            }
        }
    }
}
