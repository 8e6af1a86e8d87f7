namespace JalneTec.PluginSdk;

/// <summary>
/// Publish a custom trigger declared in the manifest.
///
/// Home Assistant Device Triggers are stateless events. The subscriber identifies
/// the JalneTec device inside Home Assistant and selects the trigger from that
/// device's trigger list, so a firing carries no device or instance data and a
/// single descriptor serves every JalneTec deployment.
/// </summary>
public interface ITriggerPluginApi
{
    /// <summary>
    /// Publish the named trigger. An unknown code is refused rather than
    /// published, because an unadvertised trigger would be invisible in HA.
    /// </summary>
    /// <param name="triggerCode">
    /// Matching <see cref="PluginTriggerDescriptor.Code"/>.
    /// </param>
    Task FireAsync(string triggerCode, CancellationToken cancellationToken = default);
}
