using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.Discovery;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// The SignalR hub the Main Unit exposes for its Satellite Units: a linked unit connects
/// with its API key, receives a <b>Hello</b> (App version, data model hash, output and
/// license flags, main unit uuid/name) followed by the current state snapshots, and
/// pushes its own present/accessibility snapshots up through <see cref="PushState"/>.
/// </summary>
[Authorize(Policy = "LinkedUnitAccess")]
public class LinkedUnitHub : Hub
{
    private readonly ILogger<LinkedUnitHub> log;
    private readonly LinkedUnitRegistry registry;
    private readonly IStorageManager storageManager;
    private readonly IOutputManager outputManager;
    private readonly IConfigManager configManager;
    private readonly IServiceProvider serviceProvider;
    private readonly PortOperationManager portOperationManager;

    public LinkedUnitHub(ILogger<LinkedUnitHub> logger, LinkedUnitRegistry registry, IStorageManager storageManager, IOutputManager outputManager, IConfigManager configManager, IServiceProvider serviceProvider, PortOperationManager portOperationManager)
    {
        this.log = logger;
        this.registry = registry;
        this.storageManager = storageManager;
        this.outputManager = outputManager;
        this.configManager = configManager;
        this.serviceProvider = serviceProvider;
        this.portOperationManager = portOperationManager;
    }

    /// <summary>The API id the authenticated key resolved to, or null without an API-key claim.</summary>
    private int? ApiId => int.TryParse(this.Context.User?.FindFirst("api_id")?.Value, out int apiId) ? apiId : null;

    /// <summary>
    /// A connection that fails the key or licence check is aborted before it is recorded, so the
    /// registry only ever holds licensed units and OnDisconnectedAsync finds nothing to remove.
    /// </summary>
    public override async Task OnConnectedAsync()
    {
        int? apiId = this.ApiId;
        if (apiId is null || !LicenseTiers.IsLicensed(this.configManager, LicensedFeature.MultipleUnits))
        {
            // Not (or no longer) licensed for multiple units: refuse the connection.
            this.Context.Abort();
            return;
        }

        // The linked unit's instanceId and version ride in the hub URL query; empty values
        // are recorded as null.
        HttpContext? httpContext = this.Context.GetHttpContext();
        var version = httpContext?.Request.Query["version"].ToString();
        string? instanceId = httpContext?.Request.Query["instanceId"].ToString();
        // A reconnect under the same API id replaces the older entry here, so the older hub
        // connection's later disconnect no longer matches and leaves this entry in place.
        LinkedUnitConnection? replaced = this.registry.Add(new LinkedUnitConnection(
            apiId.Value,
            this.Context.ConnectionId,
            string.IsNullOrEmpty(instanceId) ? null : instanceId,
            string.IsNullOrEmpty(version) ? null : version,
            DateTime.UtcNow));
        this.log.LogInformation("Satellite Unit {ApiId} connected on hub connection {HubConnection} (version {Version}){Replaced}", apiId, this.Context.ConnectionId, version, replaced is null ? string.Empty : ", replacing " + replaced.ConnectionId);

        var discovery = this.serviceProvider.GetService<NetworkDiscoveryService>()?.Current;
        // Hello goes first so the linked unit can compare version and data model hash before it
        // reads any snapshot that follows.
        await this.Clients.Caller.SendAsync("Hello", new LinkedUnitHello
        {
            AppVersion = this.configManager.GetCurrentVersion(),
            DataModelHash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f",
            HasOutput = this.outputManager.HasAnyOutput,
            HasLightingLicense = this.configManager.HasLightingLicense,
            MainUnitUuid = discovery?.Uuid,
            MainUnitName = discovery?.FriendlyName,
        });
        // Current present/accessibility state.
        await this.Clients.Caller.SendAsync("CurrentServerState", LinkedUnitWire.Serialize(this.storageManager.CurrentServerState));
        // Current playback status.
        await this.Clients.Caller.SendAsync("PlaybackStatus", LinkedUnitWire.Serialize(LinkedUnitPlaybackStatus.From(this.portOperationManager.OperationStatus.Value)));
        // These services are resolved per call rather than injected, and GetRequiredService throws
        // if one is not registered, which ends the handshake after Hello and the earlier snapshots
        // were already sent.
        await this.Clients.Caller.SendAsync("PlaybackFaderStatus", LinkedUnitWire.Serialize(this.serviceProvider.GetRequiredService<IPlaybackFaderController>().CurrentStatus));
        await this.Clients.Caller.SendAsync("MusicModeStatus", LinkedUnitWire.Serialize(this.serviceProvider.GetRequiredService<IMusicModeManager>().GetStatus()));
        await this.Clients.Caller.SendAsync("FixtureControlStatus", LinkedUnitWire.Serialize(LinkedUnitFixtureControlStatus.From(this.serviceProvider.GetRequiredService<IFixtureManager>().GetAllFixtureControlDataWithInstances())));
        // The true flag is passed through to LinkedUnitControlValueStatuses.From for the full
        // connect-time snapshot.
        await this.Clients.Caller.SendAsync("ControlValueStatus", LinkedUnitWire.Serialize(LinkedUnitControlValueStatuses.From(this.serviceProvider.GetRequiredService<IControlValueManager>().GetStatuses(), true)));
        // Digital output port states for this satellite's API key.
        foreach ((int port, bool on) in this.serviceProvider.GetRequiredService<IExtConnManager>().GetSatelliteDigitalOutputPins(apiId.Value))
        {
            await this.Clients.Caller.SendAsync("DigitalOutput", LinkedUnitWire.Serialize(new LinkedUnitDigitalOutput { Port = port, On = on }));
        }
        await base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        // Removal is conditional on the hub connection id, so a stale connection closing after a
        // reconnect neither drops the newer link nor logs a disconnect.
        if (this.ApiId is int apiId && this.registry.Remove(apiId, this.Context.ConnectionId))
        {
            this.log.LogInformation("Satellite Unit {ApiId} disconnected ({Reason})", apiId, exception?.Message ?? "closed");
        }
        return base.OnDisconnectedAsync(exception);
    }

    /// <summary>A present/accessibility snapshot pushed up by the linked unit (JSON string).</summary>
    public Task PushState(string stateJson)
    {
        // A missing API id or JSON that does not deserialize is dropped silently rather than
        // failing the hub call.
        int? apiId = this.ApiId;
        CurrentServerState? state = LinkedUnitWire.Deserialize<CurrentServerState>(stateJson);
        if (apiId is null || state is null)
        {
            return Task.CompletedTask;
        }
        // The unit's instanceId as its key — falling back to the API id for a unit that
        // hasn't delivered its instanceId.
        string instanceId = this.registry.Get(apiId.Value)?.InstanceId ?? apiId.Value.ToString();
        this.serviceProvider.GetRequiredService<MessageServer>().ReceiveSatelliteState(instanceId, state);
        return Task.CompletedTask;
    }
}

/// <summary>
/// Wire form of OperationStatus — the status, the PlayingFixture and *Active flags,
/// the playing rows and the two preset-code sets.
/// </summary>
public sealed class LinkedUnitPlaybackStatus
{
    public sealed class Item
    {
        public PlayingDataTypes Type { get; set; }
        public int InternalId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool HasLightOutput { get; set; }
        public bool HasSoundOutput { get; set; }
        public bool Child { get; set; }

        /// <summary>The Satellite instance the row runs on.</summary>
        public string InstanceId { get; set; } = string.Empty;
    }

    public OperationStatuses Status { get; set; }
    public bool PlayingFixture { get; set; }
    public bool LightActive { get; set; }
    public bool SoundActive { get; set; }
    public List<Item> Playing { get; set; } = [];
    public List<string> ActiveTempPresetCodes { get; set; } = [];
    public List<string> ActiveAmbientPresetCodes { get; set; } = [];

    /// <summary>
    /// Copies the rows and preset codes into new lists so the wire object holds its own collections
    /// rather than the live ones.
    /// </summary>
    public static LinkedUnitPlaybackStatus From(OperationStatus status) => new()
    {
        Status = status.Status,
        PlayingFixture = status.PlayingFixture,
        LightActive = status.LightActive,
        SoundActive = status.SoundActive,
        Playing = [.. status.Playing.Values.Select(p => new Item { Type = p.Type, InternalId = p.InternalId, Code = p.Code, Name = p.Name, HasLightOutput = p.HasLightOutput, HasSoundOutput = p.HasSoundOutput, Child = p.Child, InstanceId = p.InstanceId })],
        ActiveTempPresetCodes = [.. status.ActiveTempPresetCodes],
        ActiveAmbientPresetCodes = [.. status.ActiveAmbientPresetCodes],
    };

    /// <summary>
    /// Diff the wire snapshot into a local OperationStatus: rows not in the snapshot are
    /// ended first, then rows not yet playing are started; the preset codes and the
    /// remaining scalars are set afterwards.
    /// </summary>
    public void ApplyTo(OperationStatus target)
    {
        // Rows are matched on (Type, InternalId) only; ToDictionary throws on a duplicate pair in
        // the snapshot, and a row already playing with changed Code, Name or flags is kept as it
        // is.
        Dictionary<(PlayingDataTypes, int), Item> wanted = this.Playing.ToDictionary(x => (x.Type, x.InternalId));
        // The keys are copied with ToList before ending rows, because EndPlaying changes
        // target.Playing while it is enumerated.
        foreach ((PlayingDataTypes type, int internalId) in target.Playing.Keys.Where(k => !wanted.ContainsKey(k)).ToList())
        {
            target.EndPlaying(type, internalId);
        }
        // Ending runs before starting, so a snapshot that replaces rows never leaves both old and
        // new playing together.
        foreach (Item p in this.Playing)
        {
            if (!target.Playing.ContainsKey((p.Type, p.InternalId)))
            {
                target.StartPlaying(p.Type, p.InternalId, p.Code, p.Name, durationMS: null, hasLightOutput: p.HasLightOutput, hasSoundOutput: p.HasSoundOutput, child: p.Child, instanceId: p.InstanceId);
            }
        }
        // Preset codes and scalars are set last, after the playing rows already match the
        // snapshot.
        target.UpdateActiveTempPresetCodes(this.ActiveTempPresetCodes);
        target.UpdateActiveAmbientPresetCodes(this.ActiveAmbientPresetCodes);
        target.Status = this.Status;
        target.PlayingFixture = this.PlayingFixture;
        target.LightActive = this.LightActive;
        target.SoundActive = this.SoundActive;
    }
}
