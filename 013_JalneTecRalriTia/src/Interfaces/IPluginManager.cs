using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>Central plugin lifecycle facade.</summary>
public interface IPluginManager
{
    /// <summary>
    /// Loads and starts installed plugins; call once before the other plugin operations.
    /// </summary>
    Task Initialize();
    Task Shutdown();
    /// <summary>Decorates the repository through the shared active-status + load-failure projection method.</summary>
    IReadOnlyList<PluginRuntimeStatus> GetStatuses();
    /// <summary>JalneTec host SDK version the host reports against `.dxpkg` compatibility checks. Sourced from the host's own product-version with a build suffix stripped.</summary>
    Version HostSdkVersion { get; }
    /// <summary>
    /// Stages an uploaded package without installing it; source records where the package came from
    /// and defaults to UPLOAD.
    /// </summary>
    Task<StagedPluginInfo> StageUploadAsync(Stream packageStream, string source = "UPLOAD");
    /// <summary>
    /// A null version asks the registry for its default version of the package.
    /// </summary>
    Task<PluginRuntimeStatus> InstallFromRegistryAsync(string packageId, string? version = null);
    Task<PluginRuntimeStatus> UpdateFromRegistryAsync(string code);
    Task<PluginRuntimeStatus> ReloadPluginAsync(string code);
    Task SetPluginEnabledAsync(string code, bool enabled);
    /// <summary>
    /// Returns false when nothing was deleted for the given code.
    /// </summary>
    Task<bool> DeletePluginAsync(string code);
}
