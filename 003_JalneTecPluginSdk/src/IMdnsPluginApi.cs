namespace JalneTec.PluginSdk;

/// <summary>Read JalneTec's cached mDNS discovery results.</summary>
public interface IMdnsPluginApi
{
    /// <summary>Return the most recent cached results for one service type.</summary>
    Task<IReadOnlyList<MdnsServiceInfo>> GetServicesAsync(string serviceType, CancellationToken cancellationToken = default);

    /// <summary>Run a short foreground discovery pass, then return that service type's results.</summary>
    Task<IReadOnlyList<MdnsServiceInfo>> RefreshServicesAsync(string serviceType, CancellationToken cancellationToken = default);
}
