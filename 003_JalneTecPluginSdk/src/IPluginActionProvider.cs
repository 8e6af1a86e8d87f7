/*
 * Lists action targets, then executes one by target id with a string payload.
 */
namespace JalneTec.PluginSdk;
public interface IPluginActionProvider
{
    Task<IReadOnlyList<PluginActionTarget>> GetTargetsAsync(CancellationToken cancellationToken);
    Task ExecuteAsync(string targetId, string payload, CancellationToken cancellationToken);
}
