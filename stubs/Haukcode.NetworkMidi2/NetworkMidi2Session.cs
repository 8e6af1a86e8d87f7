// Stand-in for the Haukcode.NetworkMidi2 library (not served by any registry): a Network MIDI 2.0
// (UDP) session carrying Universal MIDI Packets. A plain stand-in: the session takes part in no
// invitation exchange, so no peer ever connects; listening and connecting wait until cancelled,
// and the state stays Disconnected.
using System.Net;
using System.Reactive.Linq;

namespace Haukcode.NetworkMidi2;

public enum SessionState
{
    Disconnected,
    Connecting,
    Connected,
}

public interface INetworkMidi2Session : IAsyncDisposable
{
    SessionState State { get; }

    string? RemoteName { get; }

    /// <summary>UMP words received from the peer.</summary>
    IObservable<ReadOnlyMemory<uint>> UmpReceived { get; }

    IObservable<SessionState> StateChanges { get; }

    Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task SendUmpAsync(uint[] words);
}

public sealed class NetworkMidi2Session : INetworkMidi2Session
{
    public NetworkMidi2Session(string sessionName)
    {
        SessionName = sessionName;
    }

    public string SessionName { get; }

    public SessionState State => SessionState.Disconnected;

    public string? RemoteName => null;

    public IObservable<ReadOnlyMemory<uint>> UmpReceived => Observable.Never<ReadOnlyMemory<uint>>();

    public IObservable<SessionState> StateChanges => Observable.Never<SessionState>();

    public Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken) =>
        Task.Delay(Timeout.Infinite, cancellationToken);

    public Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken) =>
        Task.Delay(Timeout.Infinite, cancellationToken);

    public Task SendUmpAsync(uint[] words) =>
        throw new InvalidOperationException("Network MIDI 2.0 session is not connected");

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
