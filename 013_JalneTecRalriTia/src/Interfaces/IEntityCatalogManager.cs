using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// The catalog of entities (cues, presets, timelines, control values, plugin entities, ...) that
/// integrations and plugins list, watch and command.
/// </summary>
public interface IEntityCatalogManager
{
    Task<IReadOnlyList<PluginEntity>> GetCatalog();
    PluginEntityState GetState(string entityCode);
    Task Execute(string entityCode, PluginEntityCommand command, EntityPlaybackOptions playback = null);
    IDisposable SubscribeStateChanged(Action<PluginEntityState> handler);
    IDisposable SubscribeCatalogChanged(Action handler);
}
