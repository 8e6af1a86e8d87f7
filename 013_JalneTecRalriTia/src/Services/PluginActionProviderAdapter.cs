using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// One plugin's action provider as the output events see it. A provider failure reaches the
/// caller, which reports it with the output event; it is also counted against the plugin.
/// Disposing removes the provider from the registry.
/// </summary>
public sealed class PluginActionProviderAdapter : IDisposable
{
    private readonly IPluginActionProvider provider;
    private readonly PluginHost host;
    private readonly PluginActionRegistry registry;
    private bool disposed;

    public PluginActionProviderAdapter(string pluginName, string displayName, IPluginActionProvider provider, PluginHost host, PluginActionRegistry registry)
    {
        PluginName = pluginName;
        DisplayName = displayName;
        this.provider = provider;
        this.host = host;
        this.registry = registry;
    }

    public string PluginName { get; }

    public string DisplayName { get; }

    public async Task<IReadOnlyList<PluginActionTarget>> GetTargetsAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            return await provider.GetTargetsAsync(cancellationToken);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            host.RegisterBackendFault(exception, "GetTargetsAsync");
            throw;
        }
    }

    public async Task ExecuteAsync(string targetId, string payload, CancellationToken cancellationToken = default)
    {
        try
        {
            await provider.ExecuteAsync(targetId, payload, cancellationToken);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            host.RegisterBackendFault(exception, $"ExecuteAsync({targetId})");
            throw;
        }
    }

    public void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        registry.Unregister(this);
    }
}
