using Microsoft.Extensions.Logging;

namespace JalneTec.PluginSdk;

/// <summary>The entry point JalneTec loads from a plugin assembly.</summary>
public interface IPlugin
{
    /// <summary>
    /// Identity and version. Must agree with the manifest, which JalneTec reads
    /// first and uses to decide whether to load.
    /// </summary>
    PluginInfo Info { get; }

    /// <summary>
    /// Start the plugin. The host is complete before this returns: entities,
    /// triggers, settings, and mDNS are all reachable from it already.
    /// </summary>
    Task InitializeAsync(IPluginHost host, CancellationToken cancellationToken);

    /// <summary>
    /// Stop the plugin. The host retains publisher access while this runs, so
    /// the plugin itself is responsible for retracting what it announced.
    /// </summary>
    Task ShutdownAsync(CancellationToken cancellationToken);
}
