/*
 * Lets a plugin read the entity catalog and each entity's state by code, and send it commands.
 */
namespace JalneTec.PluginSdk;

/// <summary>Publish and receive entities owned by this plugin.</summary>
public interface IEntityPluginApi
{
    Task<IReadOnlyList<PluginEntity>> GetCatalogAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Both change subscriptions take async handlers and return an IDisposable for the
    /// subscription.
    /// </summary>
    IDisposable OnCatalogChanged(Func<CancellationToken, Task> handler);
    IDisposable OnStateChanged(Func<PluginEntityState, CancellationToken, Task> handler);
    Task<PluginEntityState> GetStateAsync(string entityCode, CancellationToken cancellationToken = default);
    Task ExecuteAsync(string entityCode, PluginEntityCommand command, CancellationToken cancellationToken = default);
}
