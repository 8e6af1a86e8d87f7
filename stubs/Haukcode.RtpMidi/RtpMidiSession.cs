// Stand-in for the Haukcode.RtpMidi library (not served by any registry): an RTP-MIDI
// (AppleMIDI) session with one remote peer. A plain stand-in: the session takes part in no
// invitation exchange, so no peer ever connects; listening and connecting wait until cancelled,
// and the state stays Disconnected.
using System.Net;
using System.Reactive.Linq;

namespace Haukcode.RtpMidi;

public enum SessionState
{
    Disconnected,
    Connecting,
    Connected,
}

public interface IRtpMidiSession : IAsyncDisposable
{
    SessionState State { get; }

    string? RemoteName { get; }

    /// <summary>MIDI bytes received from the peer.</summary>
    IObservable<ReadOnlyMemory<byte>> MidiReceived { get; }

    IObservable<SessionState> StateChanges { get; }

    Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task SendMidiAsync(byte[] data);
}

public sealed class RtpMidiSession : IRtpMidiSession
{
    public RtpMidiSession(string sessionName)
    {
        SessionName = sessionName;
    }

    public string SessionName { get; }

    public SessionState State => SessionState.Disconnected;

    public string? RemoteName => null;

    public IObservable<ReadOnlyMemory<byte>> MidiReceived => Observable.Never<ReadOnlyMemory<byte>>();

    public IObservable<SessionState> StateChanges => Observable.Never<SessionState>();

    public Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken) =>
        Task.Delay(Timeout.Infinite, cancellationToken);

    public Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken) =>
        Task.Delay(Timeout.Infinite, cancellationToken);

    public Task SendMidiAsync(byte[] data) =>
        throw new InvalidOperationException("RTP-MIDI session is not connected");

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
