// Stand-in for the Haukcode.StreamDeck library (not served by any registry): a Stream Deck
// reached over the network. A plain stand-in: it speaks no device protocol, so the connection
// stays Closed, no input arrives, and image and brightness commands go nowhere.
using System.Reactive.Linq;
using Microsoft.Extensions.Logging;

namespace Haukcode.StreamDeck.Network;

public sealed class StreamDeckNetworkDevice : IStreamDeckDevice
{
    private readonly ILogger log;

    public StreamDeckNetworkDevice(ILogger log, string hostname, int port, byte brightness)
    {
        this.log = log;
        Hostname = hostname;
        Port = port;
    }

    public string Hostname { get; }

    public int Port { get; }

    public string Model => "Stream Deck (network)";

    public string? SerialNumber => null;

    public int KeyCount => 0;

    public int KeyImageWidth => 0;

    public int KeyImageHeight => 0;

    public bool HasEncoders => false;

    public int EncoderCount => 0;

    public bool HasTouchDisplay => false;

    public int LcdStripWidth => 0;

    public int LcdStripHeight => 0;

    public IObservable<ConnectionState> Connection => Observable.Return(ConnectionState.Closed);

    public IObservable<bool[]> ButtonStates => Observable.Never<bool[]>();

    public IObservable<sbyte[]> EncoderRotations => Observable.Never<sbyte[]>();

    public IObservable<bool[]> EncoderPresses => Observable.Never<bool[]>();

    public IObservable<LcdTouchEvent> TouchEvents => Observable.Never<LcdTouchEvent>();

    public void Start()
    {
        log.LogWarning("No Stream Deck network transport in this build: {Host}:{Port} stays unconnected", Hostname, Port);
    }

    public Task ResetAsync() => Task.CompletedTask;

    public Task SetBrightnessAsync(byte percent) => Task.CompletedTask;

    public Task SetKeyImageAsync(int keyIndex, byte[] jpeg) => Task.CompletedTask;

    public Task SetLcdImageAsync(byte[] jpeg) => Task.CompletedTask;

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
