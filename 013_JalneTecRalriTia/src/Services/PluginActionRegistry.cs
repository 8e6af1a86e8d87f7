using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The output-event action providers that running plugins registered, one per plugin code. A
/// provider leaves when its plugin stops and the host disposes the registration.
/// </summary>
public class PluginActionRegistry
{
    private readonly Dictionary<string, PluginActionProviderAdapter> providers = new(StringComparer.OrdinalIgnoreCase);
    private readonly object lockObject = new();

    public PluginActionProviderAdapter Register(string pluginCode, string displayName, IPluginActionProvider provider, PluginHost host)
    {
        var adapter = new PluginActionProviderAdapter(pluginCode, displayName, provider, host, this);
        lock (lockObject)
            providers[pluginCode] = adapter;
        return adapter;
    }

    public PluginActionProviderAdapter? Get(string pluginName)
    {
        lock (lockObject)
            return providers.GetValueOrDefault(pluginName);
    }

    public IReadOnlyList<PluginActionProviderAdapter> GetProviders()
    {
        lock (lockObject)
            return providers.Values.OrderBy(x => x.DisplayName, StringComparer.OrdinalIgnoreCase).ToList();
    }

    internal void Unregister(PluginActionProviderAdapter adapter)
    {
        lock (lockObject)
        {
            if (providers.TryGetValue(adapter.PluginName, out var current) && ReferenceEquals(current, adapter))
                providers.Remove(adapter.PluginName);
        }
    }
}
