using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// Everything one host's shareable configuration consists of, already loaded. A host collects
/// this from its own configuration stores and hands it to the snapshot writer.
/// </summary>
public class ConfigSnapshotSource
{
    /// <summary>
    /// The host's own configuration object. Written to host-config.json through an allowlist of
    /// its shareable properties, so a local path or a plaintext secret the object happens to
    /// carry can never reach the snapshot.
    /// </summary>
    public required HostConfig HostConfig { get; init; }

    /// <summary>
    /// Written as its own snapshot section rather than merged into host-config.json, so the serial
    /// output settings stay separate from the allowlisted host settings.
    /// </summary>
    public required OutputConfig OutputConfig { get; init; }

    /// <summary>
    /// Every list defaults to empty rather than null, so a host that leaves a collection unset gets
    /// no section for it: WriteList skips empty collections.
    /// </summary>
    public IList<Output> Outputs { get; init; } = [];
    public IList<InputMapping> InputMappings { get; init; } = [];
    public IList<Zone> Zones { get; init; } = [];
    public IList<FixtureInstance> FixtureInstances { get; init; } = [];
    public IList<FixtureProfile> FixtureProfiles { get; init; } = [];
    public IList<Cue> Cues { get; init; } = [];
    public IList<Preset> Presets { get; init; } = [];
    public IList<Sound> Sounds { get; init; } = [];
    public IList<Timeline> Timelines { get; init; } = [];
    public IList<Schedule> Schedules { get; init; } = [];
    public IList<InputTrigger> InputTriggers { get; init; } = [];
    public IList<InstalledPlugin> InstalledPlugins { get; init; } = [];
    public IList<ControlSurface> ControlSurfaces { get; init; } = [];

    /// <summary>
    /// Device identity facts, so the capturing unit is recognizable when the file is later
    /// offered for import on another.
    /// </summary>
    public string? DeviceName { get; init; }
    /// <summary>
    /// Identity facts only; none of these reach host-config.json, which is built from HostConfig
    /// through the allowlist alone.
    /// </summary>
    public string? HardwareId { get; init; }
    public string? AppVersion { get; init; }
    public string? Platform { get; init; }
    public string? Deployment { get; init; }
    /// <summary>
    /// Optional like the rest of the identity facts: a null value is simply left out, since the
    /// section writer ignores nulls.
    /// </summary>
    public string? LocalIpAddress { get; init; }
}
