using Microsoft.Extensions.Logging;

namespace JalneTec.PluginSdk;

/// <summary>
/// Everything a plugin is given to work with, and everything it may touch.
///
/// The host is complete when it is handed to the plugin, so
/// <see cref="IPlugin.InitializeAsync"/> may publish immediately. There is no
/// event to wait for first and no moment at which the host is partially built.
/// </summary>
public interface IPluginHost
{
    /// <summary>
    /// Logger scoped to the plugin. Writes flow into the host's log and live log
    /// stream, and appear in Console with the plugin's own source tag.
    /// </summary>
    ILogger Logger { get; }

    /// <summary>
    /// Identity of the JalneTec process the plugin is running inside: protocol,
    /// display name, and soft-discovery identity fields. Read once.
    /// </summary>
    PluginDeviceInfo DeviceInfo { get; }

    /// <summary>MQTT surface, already connected, at the time <c>InitializeAsync</c> runs.</summary>
    IMqttPluginApi Mqtt { get; }

    /// <summary>Entity publication and control surface.</summary>
    IEntityPluginApi Entities { get; }

    /// <summary>Custom-trigger publication surface.</summary>
    ITriggerPluginApi Triggers { get; }

    /// <summary>Request JalneTec playback and observe cue lifecycle events.</summary>
    IPlaybackPluginApi Playback { get; }

    /// <summary>Registration for named passive control-value backends.</summary>
    IControlValuePluginApi ControlValues { get; }

    /// <summary>Typed, stored configuration the plugin declared in its manifest.</summary>
    IPluginSettingsApi Settings { get; }

    /// <summary>Read-only access to JalneTec's mDNS service browser.</summary>
    IMdnsPluginApi Mdns { get; }

    /// <summary>Output protocol and fixture profile registration surface.</summary>
    IOutputPluginApi Outputs { get; }

    /// <summary>External action provider registration surface.</summary>
    IActionPluginApi Actions { get; }

    /// <summary>External cue importer registration surface.</summary>
    IImportPluginApi Imports { get; }

    /// <summary>OSC UDP receive and bounded send surface.</summary>
    IOscPluginApi Osc { get; }

    /// <summary>
    /// Report whether the plugin is connected to its integration. Drives the
    /// derived state only, per [SOFT-DISCOVERY-STATUS.md](SOFT-DISCOVERY-STATUS.md);
    /// it never withholds entities or triggers, which are gated on MQTT alone.
    /// </summary>
    void SetConnectionState(bool connected, string? detail = null);

    /// <summary>
    /// Plugin-owned durable state: the WebUI state blob when the profile's
    /// device class is <c>webui</c>, otherwise the plugin's own HaPluginState
    /// row. Empty until the plugin saves one.
    /// </summary>
    Task<string> GetStateJsonAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Replace the plugin-owned durable state. Writes for a WebUI device are
    /// delivered to connected browsers as they occur.
    /// </summary>
    Task SetStateJsonAsync(string stateJson, CancellationToken cancellationToken = default);

    /// <summary>
    /// Schedule a periodic, non-overlapping background callback owned by the
    /// host so cancellation is one place, not something every plugin
    /// reimplements: ticks are skipped (not stacked) while one is in progress,
    /// and an exception from an individual tick is logged rather than ending
    /// the schedule. Dispose the returned handle, or <see cref="IPlugin.ShutdownAsync"/>
    /// hosting it returns, to stop.
    /// </summary>
    IDisposable SchedulePeriodic(TimeSpan interval, Func<CancellationToken, Task> callback);
}
