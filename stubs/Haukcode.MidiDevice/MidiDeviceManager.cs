// Stand-in for the Haukcode.MidiDevice library (not served by any registry). MIDI ports are
// devices on the host's MIDI stack, which this build does not drive: the stand-in lists no port,
// and opening one fails.
namespace Haukcode.MidiDevice;

public sealed record MidiInputDeviceInfo(string Id, string Name);

public sealed record MidiOutputDeviceInfo(string Id, string Name);

public static class MidiDeviceManager
{
    public static IList<MidiInputDeviceInfo> GetInputDevices() => new List<MidiInputDeviceInfo>();

    public static IList<MidiOutputDeviceInfo> GetOutputDevices() => new List<MidiOutputDeviceInfo>();
}

/// <summary>Signals changes of the MIDI port list; with no MIDI stack the list never changes.</summary>
public sealed class MidiDeviceWatcher : IDisposable
{
    public MidiDeviceWatcher(TimeSpan? pollInterval)
    {
    }

    public event EventHandler? DeviceListChanged;

    public void Start()
    {
    }

    public void Dispose()
    {
        DeviceListChanged = null;
    }
}
