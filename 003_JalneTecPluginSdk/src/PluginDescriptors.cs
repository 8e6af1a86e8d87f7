/*
 * Records holding a device's identity strings and a plugin's identity, version and optional
 * description, along with its setting and trigger descriptor lists.
 */
using System;
using System.Collections.Generic;

namespace JalneTec.PluginSdk;

public sealed record PluginDeviceInfo
{
    public required string Serial { get; init; }
    public required string ProductName { get; init; }
    public required string DeviceName { get; init; }
    public required string SoftwareVersion { get; init; }
}

public sealed record PluginInfo
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public required string Version { get; init; }
    public string? Description { get; init; }
    /// <summary>
    /// Both lists default to empty arrays, so a plugin that declares no settings or triggers still
    /// yields non-null lists.
    /// </summary>
    public IReadOnlyList<PluginSettingDescriptor> Settings { get; init; } = Array.Empty<PluginSettingDescriptor>();
    public IReadOnlyList<PluginTriggerDescriptor> Triggers { get; init; } = Array.Empty<PluginTriggerDescriptor>();
}
