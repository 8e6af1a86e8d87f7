// Stand-in for the Haukcode.MidiDevice library (not served by any registry): open MIDI ports.
// No port is ever listed here, so Open always fails the way a vanished port does.
namespace Haukcode.MidiDevice;

public sealed class MidiInputDevice : IDisposable
{
    private MidiInputDevice(string name)
    {
        Name = name;
    }

    public static MidiInputDevice Open(MidiInputDeviceInfo info) =>
        throw new InvalidOperationException($"MIDI input port '{info.Name}' is not available");

    public string Name { get; }

    public bool IsDisconnected => true;

    public IObservable<MidiMessage> Messages => System.Reactive.Linq.Observable.Empty<MidiMessage>();

    public IObservable<System.Reactive.Unit> Disconnected => System.Reactive.Linq.Observable.Empty<System.Reactive.Unit>();

    public void Dispose()
    {
    }
}

public sealed class MidiOutputDevice : IDisposable
{
    private MidiOutputDevice(string name)
    {
        Name = name;
    }

    public static MidiOutputDevice Open(MidiOutputDeviceInfo info) =>
        throw new InvalidOperationException($"MIDI output port '{info.Name}' is not available");

    public string Name { get; }

    public bool IsDisconnected => true;

    public IObservable<System.Reactive.Unit> Disconnected => System.Reactive.Linq.Observable.Empty<System.Reactive.Unit>();

    public void SendRaw(byte[] data) => throw new ObjectDisposedException(Name);

    public void Dispose()
    {
    }
}
