using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Control surfaces (MIDI, OSC, Stream Deck, Key Digital): scanning, banks, continuous controls,
/// MIDI/OSC learn, test mode and the SignalR notices about them.
/// </summary>
public interface IControlSurfaceManager : IAsyncDisposable
{
    IObservable<(int ControlSurfaceId, ContinuousAssignmentSnapshot Snapshot)> ContinuousValueChanged { get; }

    void EnableScanning();
    Task ScanDevices();

    Task SetActiveBank(int controlSurfaceId, int bankIndex);
    Task AdvanceToNextBank(int controlSurfaceId);
    Task AdvanceToPreviousBank(int controlSurfaceId);

    /// <summary>Applies a 0-255 value to a CC-bound assignment; false when the assignment is not CC-bound or not found.</summary>
    Task<bool> ApplyContinuousValue(int controlSurfaceId, int assignmentId, byte value);
    /// <summary>Moves a CC-bound assignment by a relative encoder step; false when it is not CC-bound or not found.</summary>
    Task<bool> ApplyContinuousDelta(int controlSurfaceId, int assignmentId, int delta);
    void ApplyContinuousActionValue(ContinuousAction action, double normalized, string origin);
    void ApplyContinuousColor(IReadOnlyList<(ContinuousAction Action, double Normalized)> channels, string origin);
    double ReadContinuousTargetNormalized(ContinuousAction action);
    IReadOnlyList<ContinuousAssignmentSnapshot> GetContinuousSnapshots(int controlSurfaceId, BusinessObject.ControlSurface? storedSurface = null);

    Task BroadcastSurfaceUpdated(int controlSurfaceId);
    Task BroadcastButtonPressed(int controlSurfaceId, int assignmentId, string? label, int? bankIndex);
    Task NotifyConnectionStateAsync(int controlSurfaceId, bool connected);

    IReadOnlyList<MidiPortSnapshot> ListMidiInputPorts();
    Task<MidiLearnResult> LearnNext(int controlSurfaceId, TimeSpan timeout, CancellationToken cancellationToken);
    Task<OscLearnResult?> LearnOscNext(int oscClientId, TimeSpan timeout, CancellationToken cancellationToken);
    IReadOnlyList<ControlSurfaceManager.OscDiscoveryEntry> GetOscDiscoveryEntries();
    void ClearOscDiscoveryEntries();

    bool StartTest(int controlSurfaceId);
    void StopTest(int controlSurfaceId);

    (bool Connected, string RemoteName)? GetRtpMidiStatus(int controlSurfaceId);
    (bool Connected, string RemoteName)? GetNetworkMidi2Status(int controlSurfaceId);
    bool IsKeyDigitalConnected(int controlSurfaceId);
    bool IsStreamDeckConnected(int controlSurfaceId);
    bool IsStreamDeckNetworkConnected(int controlSurfaceId);
    bool IsAnyStreamDeckConnected(string serialNumber);
    void OnUsbStreamDeckDropped(int controlSurfaceId);
}
